// Stand-in for NGUI's UIButtonColor and UIButton: state and sprite names as plain values.
using UnityEngine;

[StandInComponent]
public class UIButtonColor : MonoBehaviour
{
    public enum State
    {
        Normal,
        Hover,
        Pressed,
        Disabled,
    }

    public State state = State.Normal;
    public Color defaultColor = Color.white;

    public void SetState(State state, bool instant)
    {
        this.state = state;
    }
}

[StandInComponent]
public class UIButton : UIButtonColor
{
    public string normalSprite = "";

    // As in NGUI: a button takes clicks while it is enabled and its collider (if any) is enabled.
    public bool isEnabled
    {
        get
        {
            if (!enabled)
            {
                return false;
            }
            foreach (var collider in GetComponents<Collider>())
            {
                if (!collider.enabled)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
