// Stand-in for NGUI's UIButtonMessage: an editor-set click that sends functionName to target (SpinnerGame's SpinButton → StartSpin).
using UnityEngine;

public class UIButtonMessage : MonoBehaviour
{
    public GameObject target;
    public string functionName;

    void OnClick()
    {
        (target ?? gameObject).SendMessage(functionName);
    }
}
