using UnityEngine;

/// <summary>
/// Play and Stop just toggle this object's active state.
/// </summary>
public class PreCoin : MonoBehaviour {
    // Use this for initialization
    void Start() {
    }

    // Update is called once per frame
    void Update() {
    }

    public void Stop() {
        gameObject.SetActive(false);

    }

    public void Play() {
        gameObject.SetActive(true);
    }

    public void HideGameWinCredits() {
    }
}
