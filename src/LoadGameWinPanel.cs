/*
 * On Start, calls LoadPrefabByResources when the chosen load method is Resources, the enum's only
 * option.
 */
using UnityEngine;

public class LoadGameWinPanel : MonoBehaviour {
    public LoadMethod method;

    void LoadPrefabByResources() {
    }

    void Start() {
        if (method == LoadMethod.Resources) {
            LoadPrefabByResources();
        }
    }

    void Update() {
    }

    public enum LoadMethod {
        Resources
    }
}
