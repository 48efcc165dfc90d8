// Stand-in for NGUI's UIAtlas: a blank atlas; only its material (and the texture on it) is kept.
using UnityEngine;

[StandInComponent]
public class UIAtlas : MonoBehaviour
{
    public Material spriteMaterial = new Material((Shader)null);
}
