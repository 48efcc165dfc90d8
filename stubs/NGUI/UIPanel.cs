// Stand-in for NGUI's panels and containers (UIRoot, UIPanel, UIDrawCall, UIScrollView, UITable, UIInput, UIProgressBar, UISlider) and RealTime.
using System.Collections.Generic;
using UnityEngine;

[StandInComponent]
public class UIRoot : MonoBehaviour
{
    public enum Scaling
    {
        Flexible,
        Constrained,
        ConstrainedOnMobiles,
    }

    public static List<UIRoot> list = new List<UIRoot>();

    public Scaling scalingStyle = Scaling.Flexible;
    public int manualWidth = 1280;
    public int manualHeight = 720;
    public bool fitWidth;
    public bool fitHeight = true;

    void OnEnable()
    {
        list.Add(this);
    }

    void OnDisable()
    {
        list.Remove(this);
    }

    // Nothing is drawn, so the root keeps its scale.
    public void UpdateScale(bool updateAnchors)
    {
    }
}

public class UIDrawCall
{
    public enum Clipping
    {
        None,
        SoftClip,
    }
}

[StandInComponent]
public class UIPanel : UIRect
{
    public UIDrawCall.Clipping clipping = UIDrawCall.Clipping.None;
    public Vector2 clipSoftness = new Vector2(4f, 4f);
    public Vector4 baseClipRegion;
    public int sortingOrder;
}

[StandInComponent]
public class UIScrollView : MonoBehaviour
{
}

[StandInComponent]
public class UITable : MonoBehaviour
{
    // Nothing is drawn, so the rows keep the positions they were given.
    public void Reposition()
    {
    }
}

[StandInComponent]
public class UIInput : MonoBehaviour
{
    public string value = "";
}

[StandInComponent]
public class UIProgressBar : MonoBehaviour
{
    public float value;
}

[StandInComponent]
public class UISlider : UIProgressBar
{
}

// Stand-in for NGUI's RealTime: the frame step of the engine stand-in's clock.
public static class RealTime
{
    public static float deltaTime
    {
        get { return Time.deltaTime; }
    }
}
