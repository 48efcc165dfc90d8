// Stand-in for NGUI's UITweener and the tweens src uses: each runs once over frames from its start to its end, then disables itself.
using System;
using UnityEngine;

[StandInComponent]
public class UITweener : MonoBehaviour
{
    public float duration = 1f;
    public int tweenGroup;

    float mFactor;
    float mDirection = 1f;

    public void ResetToBeginning()
    {
        mFactor = mDirection < 0 ? 1f : 0f;
        OnUpdate(mFactor);
    }

    public void PlayForward()
    {
        Play(1f);
    }

    public void PlayReverse()
    {
        Play(-1f);
    }

    void Play(float direction)
    {
        mDirection = direction;
        enabled = true;
    }

    /// <summary>
    /// Each call simply moves the tween one frame step toward its end. Unlike NGUI's UITweener,
    /// there is no delay, looping, ping-pong, animation curve or onFinished callback.
    /// </summary>
    void Update()
    {
        mFactor += duration > 0f ? mDirection * RealTime.deltaTime / duration : mDirection;
        mFactor = Math.Clamp(mFactor, 0f, 1f);
        OnUpdate(mFactor);
        if ((mDirection > 0 && mFactor >= 1f) || (mDirection < 0 && mFactor <= 0f))
        {
            enabled = false;
        }
    }

    // A bare UITweener (as a blank object gets) moves nothing.
    protected virtual void OnUpdate(float factor)
    {
    }
}

[StandInComponent]
public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor)
    {
        transform.localPosition = from + (to - from) * factor;
    }
}

[StandInComponent]
public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void OnUpdate(float factor)
    {
        transform.localScale = from + (to - from) * factor;
    }
}

[StandInComponent]
public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    /// <summary>
    /// Only a UIWidget's alpha changes here, while NGUI's TweenAlpha also fades a panel or any
    /// other UIRect.
    /// </summary>
    protected override void OnUpdate(float factor)
    {
        var widget = GetComponent<UIWidget>();
        if (widget != null)
        {
            widget.alpha = from + (to - from) * factor;
        }
    }
}

[StandInComponent]
public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;

    protected override void OnUpdate(float factor)
    {
        var widget = GetComponent<UIWidget>();
        if (widget != null)
        {
            widget.color = new Color(from.r + (to.r - from.r) * factor, from.g + (to.g - from.g) * factor,
                from.b + (to.b - from.b) * factor, from.a + (to.a - from.a) * factor);
        }
    }
}
