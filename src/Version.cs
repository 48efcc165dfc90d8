/*
 * Keeps its GameObject alive across scene loads and copies the inspector-set version string into
 * Global.GA_Version during Awake.
 */
using UnityEngine;

public class Version : MonoBehaviour
{
    [SerializeField]
    private string VersionNum = string.Empty;

    private void Awake()
    {
        DontDestroyOnLoad(this.gameObject);

        Global.GA_Version = this.VersionNum;
    }

    private void Start()
    {
    }

    private void Update()
    {
    }
}
