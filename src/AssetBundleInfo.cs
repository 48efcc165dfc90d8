using UnityEngine;

/// <summary>
/// Manifest on each asset bundle's main object: the names of the objects in the bundle to load.
/// </summary>
public class AssetBundleInfo : MonoBehaviour
{
    public string[] ResourcesName;
}
