// Stand-in for NGUI's rects and widgets (UIRect, UIWidget, UISprite, UILabel, UITexture): plain values, nothing is drawn.
using UnityEngine;

[StandInComponent]
public class UIRect : MonoBehaviour
{
    public class AnchorPoint
    {
        public int absolute;
    }

    public AnchorPoint leftAnchor = new AnchorPoint();
    public AnchorPoint rightAnchor = new AnchorPoint();
    public AnchorPoint topAnchor = new AnchorPoint();
    public AnchorPoint bottomAnchor = new AnchorPoint();

    public UIRect parent
    {
        get { return transform.parent == null ? null : transform.parent.GetComponent<UIRect>(); }
    }
}

[StandInComponent]
public class UIWidget : UIRect
{
    public int width = 100;
    public int height = 100;
    public int depth;
    public Color color = Color.white;

    public float alpha
    {
        get { return color.a; }
        set { color.a = value; }
    }
}

// What an atlas knows about one sprite: here only its name and size.
public class UISpriteData
{
    public string name;
    public int width;
    public int height;
}

[StandInComponent]
public class UISprite : UIWidget
{
    public UIAtlas atlas;
    public string spriteName = "";

    // Atlases are blank placeholders: every name is held, at the widget's own size.
    public UISpriteData GetAtlasSprite()
    {
        return new UISpriteData { name = spriteName, width = width, height = height };
    }
}

[StandInComponent]
public class UILabel : UIWidget
{
    public enum Effect
    {
        None,
        Shadow,
        Outline,
    }

    public string text = "";
    public Effect effectStyle = Effect.None;
}

[StandInComponent]
public class UITexture : UIWidget
{
    public Texture mainTexture;
}
