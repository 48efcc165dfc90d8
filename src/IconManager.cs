/*
 * Drives the highlight effects for reel icons by starting NGUI scale, position and colour tweens
 * and tracking them in lists, so later Stop or Destroy calls can undo them as a batch. A win is
 * highlighted by copying an icon's atlas and sprite into its child named scaleObject, hiding the
 * base sprite and showing that overlay, then reversing the swap on stop. Icons that belong to a
 * large multi-cell symbol are first mapped by GetIconToHighlight to the cell that carries the
 * frame. The free spin collection coroutine waits on the returned scale duration, moves clones
 * here, then destroys them.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System.Collections.Generic;
using System.Linq;

public class IconManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; the last IconManager to wake is the one every static caller reaches.
    /// </summary>
    public static IconManager Instance;
    /// <summary>
    /// Scale tweens started by PlayIconScale, kept so StopAllScalingIcons can reset them; the
    /// Contains checks keep each tween listed once.
    /// </summary>
    private List<TweenScale> scalingIcons = new List<TweenScale>();
    /// <summary>
    /// Position tweens started by PlayIconMove; StopAllMovingIcons only disables them,
    /// DestroyAllMovingIcons also destroys their GameObjects.
    /// </summary>
    private List<TweenPosition> movingIcons = new List<TweenPosition>();
    /// <summary>
    /// Holds the icons passed to ShowIconFrames, not the large-icon cells that actually received
    /// the frame; HideAllIconFrames works from this list.
    /// </summary>
    private List<UISprite> framedIcons = new List<UISprite>();

    private IconManager() {}
    
    void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start()
    {        
    }
    
    /// <summary>
    /// Loads the icon frame. alternating color by episode
    /// </summary>
    /// <param name="iconFrames">Icon frames.</param>
    public void LoadIconFrame(UISprite[] iconFrames)
    {
		// Without a LevelManager the frames keep whatever sprite they already had.
		if (LevelManager.Instance == null) {
			return;
		}

        var framePath = string.Empty;
        // Odd level indexes 1 to 9 pick the green frame and even indexes 2 to 10 the blue; any
        // other index leaves framePath empty, and that is still written to every icon below.
        switch (LevelManager.Instance.CurrentLevel.Index)
        {
            case 1:
                framePath = "IconWinFrame_Green";
                break;
            case 2:
                framePath = "IconWinFrame_Blue";
                break;
            case 3:
                framePath = "IconWinFrame_Green";
                break;
            case 4:
                framePath = "IconWinFrame_Blue";
                break;
            case 5:
                framePath = "IconWinFrame_Green";
                break;
            case 6:
                framePath = "IconWinFrame_Blue";
                break;
            case 7:
                framePath = "IconWinFrame_Green";
                break;
            case 8:
                framePath = "IconWinFrame_Blue";
                break;
            case 9:
                framePath = "IconWinFrame_Green";
                break;
            case 10:
                framePath = "IconWinFrame_Blue";
                break;
            default:
                break;
        }
        foreach(UISprite icon in iconFrames)
        {
            icon.spriteName = framePath;
        }
    }

    //let the icon to be translated
    public void PlayIconMove(UISprite wheelIcon, Vector3 targetPosition, float duration = 0)
    {
        if (null != wheelIcon)
        {
            var tposition = wheelIcon.GetComponent<TweenPosition>();
            // Icons without a TweenPosition are ignored and not tracked.
            if (null != tposition)
            {
                // A duration of 0 keeps the tween's own configured duration.
                if (0 != duration)
                {
                    tposition.duration = duration;
                }
                // The start point is the icon's world position divided by the first UIRoot's x
                // scale, and targetPosition must be in the same space, which is why the collection
                // coroutine divides its target the same way; e.g. a world x of 0.5 under a root
                // scale of 0.0025 becomes 200.
                tposition.from = wheelIcon.transform.position / UIRoot.list.First().transform.localScale.x;
                tposition.to = targetPosition;
                tposition.enabled = true;

                if (!movingIcons.Contains(tposition))
                {
                    movingIcons.Add(tposition);
                }
            }
        }
    }

    //stop the animation of the translation to let the icon move back to the origianl position
    public void StopAllMovingIcons()
    {
        foreach (var tween in movingIcons)
        {
            // Only disables each tween without resetting it, then empties the list so the tweens
            // are no longer tracked.
            tween.enabled = false;
        }
        movingIcons.Clear();
    }

    public List<TweenPosition> GetAllMovingIcons()
    {
        // Returns the live tracking list itself, so changes a caller makes to it alter what the
        // Stop and Destroy methods act on.
        return movingIcons;
    }

    public void DestroyAllMovingIcons()
    {
        foreach (var tween in movingIcons)
        {
            tween.enabled = false;
            // DestroyImmediate removes the whole GameObject carrying the tween, so any icon moved
            // through PlayIconMove is destroyed here, not just stopped; the collection coroutine
            // moves throwaway clones for this reason.
            GameObject.DestroyImmediate(tween.gameObject);
        }
        movingIcons.Clear();
    }

    //let the icon to scale
    public float PlayIconScale(UISprite wheelIcon, int tweenGroup, float duration = 0)
    {
        float animSeconds = 0;
        if (wheelIcon != null)
        {
            // Picks the first TweenScale on the icon whose tweenGroup matches, since an icon can
            // carry several scale tweens in different groups.
            var pst = wheelIcon.GetComponents<TweenScale>().FirstOrDefault(st => st.tweenGroup == tweenGroup);
            if (null != pst)
            {
                // The duration is read before any override, so the return value is the tween's
                // configured length, not the argument; e.g. a 0.5 s tween called with duration 0.8
                // returns 0.5 and then runs for 0.8.
                animSeconds = pst.duration;
                pst.enabled = true;
                if (0 != duration)
                {
                    pst.duration = duration;
                }

                if (!scalingIcons.Contains(pst))
                {
                    scalingIcons.Add(pst);
                }
            }
        }
        
        return animSeconds;
    }

// Register icon to be animate
    public float PlayIconScale(UISprite[] wheelIcons, int tweenGroup = 0)
    {
        float animSeconds = 0;
        if (wheelIcons != null)
        {
            foreach (UISprite icon in wheelIcons)
            {
                // Each call overwrites animSeconds, so the result is the duration from the last
                // icon in the array, or 0 if that icon has no matching tween or the array is null
                // or empty; the collection coroutine waits exactly this long.
                animSeconds = PlayIconScale(icon, tweenGroup);
            }
        }
        return animSeconds;
    }

    //play animation for highlighting the winline icons
    public float PlayIconWheelColor(UISprite[] wheelIcons, int tweenGroup = 0)
    {
        float animSeconds = 0;
        if (wheelIcons != null)
        {
            foreach (UISprite icon in wheelIcons)
            {                
                // Each icon needs a child named scaleObject with a UISprite and a TweenColor; the
                // overlay takes the icon's atlas and sprite so it looks identical before the
                // colour tween runs.
                var go = icon.transform.FindChild("scaleObject").gameObject;
                go.GetComponent<UISprite>().atlas = icon.GetComponent<UISprite>().atlas;
                go.GetComponent<UISprite>().spriteName = icon.GetComponent<UISprite>().spriteName;
                            
                icon.GetComponent<UISprite>().enabled = false;
                go.GetComponent<UISprite>().enabled = true;
                // Sprites whose name starts with WILD get the overlay but no colour tween;
                // ResetToBeginning restarts the tween from its start colour even if it ran before.
                if(!go.GetComponent<UISprite>().spriteName.StartsWith("WILD"))
                {
                    go.GetComponent<TweenColor>().enabled = true;
                    go.GetComponent<TweenColor>().ResetToBeginning();
                }
            }
        }
        // animSeconds is never assigned in this method, so callers receive 0.
        return animSeconds;
    }

    //batch set icon to wild pic
    public void ChangedToWildIcons(GameObject[] obj, UISprite[] wheelIcons)
    {
        // Nothing is changed unless the current spin won the bonus.
        if (SpinResult.Instance.WinBonus)
        {            
            int bounusCount = SpinResult.Instance.bonusSymbolsPosition.Length;
            
            UIAtlas symbolAtlas = null;
            // Takes the atlas of the first wheel icon only; the loop breaks after one element.
            foreach (UISprite icon in wheelIcons)
            {
                symbolAtlas = icon.GetComponent<UISprite>().atlas;
                break;
            }
            
            for (int iterator = 0; iterator < bounusCount; iterator += 1)
            {
                // Each position pairs an index into obj with a zero-based row that maps to a
                // one-based child name; e.g. {2, 0} selects obj[2]'s child icon1 and gives it the
                // WILD_BG sprite.
                var pos = SpinResult.Instance.bonusSymbolsPosition[iterator];
                int bg = pos[0];
                string iconName = string.Format("icon{0}", pos[1] + 1);
                var go = obj[bg].transform.FindChild(iconName).GetComponent<UISprite>().gameObject;
                go.GetComponent<UISprite>().atlas = symbolAtlas;
                go.GetComponent<UISprite>().spriteName = "WILD_BG";
            }
            
            if (wheelIcons != null)
            {
                // Every passed win icon then shows a WILD overlay over its hidden base sprite, the
                // same overlay swap the highlight methods use.
                foreach (UISprite icon in wheelIcons)
                {                    
                    var go = icon.transform.FindChild("scaleObject").gameObject;
                    go.GetComponent<UISprite>().atlas = icon.GetComponent<UISprite>().atlas;
                    go.GetComponent<UISprite>().spriteName = "WILD";
                    
                    icon.GetComponent<UISprite>().enabled = false;
                    go.GetComponent<UISprite>().enabled = true;                
                }
            }
            WheelController.ShouldShowWild = true;
        }
    }

    public float PlayIconWheelScale(UISprite[] wheelIcons, int tweenGroup = 0)
    {
        float animSeconds = 0;
        if (wheelIcons != null)
        {
            foreach (UISprite icon in wheelIcons)
            {
                // The wheel number is parsed from the parent's name after its first five
                // characters; e.g. a five-character prefix followed by 3 gives 3, and subtracting
                // 1 gives the zero-based index 2 that GetIconToHighlight expects.
                int wheelIndex = System.Convert.ToInt32(icon.transform.parent.gameObject.name.Substring(5, icon.transform.parent.gameObject.name.Length - 5));
                UISprite improvedIcon = GetIconToHighlight(icon, wheelIndex - 1);//set to reel origianl pos by wheelIndex [0,5)

                improvedIcon.transform.FindChild("winFrame").gameObject.SetActive(true);
                improvedIcon.transform.FindChild("winBg").gameObject.SetActive(true);
                // The overlay belongs to the target cell but takes the passed icon's atlas and the
                // target's sprite name, so a large symbol is shown from its anchor cell.
                var go = improvedIcon.transform.FindChild("scaleObject").gameObject;

                go.GetComponent<UISprite>().atlas = icon.GetComponent<UISprite>().atlas;
                go.GetComponent<UISprite>().spriteName = improvedIcon.GetComponent<UISprite>().spriteName;
                
                // The passed icon's base sprite is hidden, which for a large symbol is a different
                // cell from the one whose overlay is shown.
                icon.GetComponent<UISprite>().enabled = false;
                go.GetComponent<UISprite>().enabled = true;
                if(!go.GetComponent<UISprite>().spriteName.StartsWith("WILD"))
                {
                    go.GetComponent<TweenScale>().enabled = true;
                    go.GetComponent<TweenScale>().ResetToBeginning();
                }
            }
        }
        // animSeconds stays 0 here as well.
        return animSeconds;
    }

    //stop the icon scaling animation
    public void StopIconWheelAnimation(UISprite[] wheelIcons)
    {
        if (wheelIcons != null)
        {
            foreach (UISprite icon in wheelIcons)
            {
                int wheelIndex = System.Convert.ToInt32(icon.transform.parent.gameObject.name.Substring(5, icon.transform.parent.gameObject.name.Length - 5));
                UISprite improvedIcon = GetIconToHighlight(icon, wheelIndex - 1);
                
                var go = improvedIcon.transform.FindChild("scaleObject").gameObject;
                improvedIcon.GetComponent<UISprite>().enabled = true;
                // Reverses the highlight: the base sprite is shown again and the overlay hidden.
                // PlayIconWheelScale hid the passed icon's sprite, which is another cell's for a
                // large icon.
                icon.GetComponent<UISprite>().enabled = true;
                go.GetComponent<UISprite>().enabled = false;
            }
        }
    }

    //stop all icon animations for scaling
    public void StopAllScalingIcons()
    {
        foreach (var scale in scalingIcons)
        {
            // ResetToBeginning is applied before disabling so each icon returns to the tween's
            // start scale instead of stopping mid-animation.
            scale.ResetToBeginning();
            scale.enabled = false;
        }
        scalingIcons.Clear();
    }
    
    //according to river we need to get the real winline icon
    public UISprite GetIconToHighlight(UISprite myIcon, int wheelIndex)
    {
        UISprite improvedIcon = myIcon;
        
        // Only definitions for the current level index are considered; if there are none, the
        // passed icon is returned unchanged and its frame sprite is left as it was.
        foreach (LargeIconDefinition largeDef in SlotsConstants.LARGE_ICON_DEFINITION)
        {
            if (LevelManager.Instance.CurrentLevel.Index != largeDef.EpisodeNumber)
            {
                continue;
            }
            
            WheelController.LargeIconInfo largeIconInfo = null;
            switch (largeDef.Type)
            {
            case IconTypes.IconType2x2:
                // The wheel methods take a one-based wheel number, hence wheelIndex + 1, while
                // myAllWheels is indexed from zero.
                largeIconInfo = TableController.Instance.myAllWheels[wheelIndex].GetLargeIconInfo2x2(myIcon, wheelIndex + 1, largeDef.Symbol);
                break;
            case IconTypes.IconType2x1:
                largeIconInfo = TableController.Instance.myAllWheels[wheelIndex].GetLargeIconInfo2x1(myIcon, wheelIndex + 1, largeDef.Symbol);
                break;
            case IconTypes.IconType1x2:
                largeIconInfo = TableController.Instance.myAllWheels[wheelIndex].GetLargeIconInfo1x2(myIcon, wheelIndex + 1, largeDef.Symbol);
                break;
            case IconTypes.IconType1x3:
                largeIconInfo = TableController.Instance.myAllWheels[wheelIndex].GetLargeIconInfo1x3(myIcon, wheelIndex + 1, largeDef.Symbol);
                break;
            default:                
                break;
            }

            if (largeIconInfo != null)
            {
                // A negative row means the symbol matched but no cell is redirected; either way
                // the first non-null match ends the search.
                if(largeIconInfo.rowIndexBase0 >= 0)
                {
                    improvedIcon = TableController.Instance.myAllWheels[largeIconInfo.wheelIndexBase0].myIcons[largeIconInfo.rowIndexBase0];
                    improvedIcon.transform.FindChild("winFrame").gameObject.GetComponent<UISprite>().spriteName = largeDef.IconWinFrameName;
                }
                break;
            }
            else
            {
                // A definition that does not match sets the default frame on the passed icon and
                // the search goes on, so a later definition can still redirect and override it.
                improvedIcon.transform.FindChild("winFrame").gameObject.GetComponent<UISprite>().spriteName = largeDef.IconWinFrameName_Default;
            }
        }
        
        return improvedIcon;
    }

    //show the winline icon frames pic, low high etc
    public void ShowIconFrames(UISprite[] wheelIcons)
    {        
        foreach (UISprite icon in wheelIcons)
        {
            //for every wheel.
            int wheelIndex = System.Convert.ToInt32(icon.transform.parent.gameObject.name.Substring(5, icon.transform.parent.gameObject.name.Length - 5));
            UISprite improvedIcon = GetIconToHighlight(icon, wheelIndex - 1);
            
            improvedIcon.transform.FindChild("winFrame").gameObject.SetActive(true);
            if(EpisodeConfiguration.Instance.ShowWinLineMaskEnable)
                improvedIcon.transform.FindChild("winBg").gameObject.SetActive(true);

            // The passed icon, not the redirected target, is recorded, so HideAllIconFrames
            // reaches large-symbol anchor cells only through its fixed sweep.
            if (!framedIcons.Contains(icon))
            {
                framedIcons.Add(icon);
            }
        }        
    }

    //hide all ion frames
    public void HideAllIconFrames()
    {
        foreach (UISprite frameIcon in framedIcons)
        {
            frameIcon.transform.FindChild("winFrame").gameObject.SetActive(false);
            frameIcon.transform.FindChild("winBg").gameObject.SetActive(false);
        }
        framedIcons.Clear();

        // After hiding the recorded icons, sweeps all 5 wheels and rows 2 to 4 of each myIcons
        // array to hide frames on cells that were framed through a large-icon redirect and never
        // recorded.
        for (int iter = 0; iter < 5; iter++) 
        {
            for (int iter2 = 0; iter2 < 3; iter2++) 
            {
                TableController.Instance.myAllWheels[iter].myIcons[iter2 + 2].transform.FindChild("winFrame").gameObject.SetActive(false);
                TableController.Instance.myAllWheels[iter].myIcons[iter2 + 2].transform.FindChild("winBg").gameObject.SetActive(false);
            }
        }
    }

    //hide some ion frames
    public void HideIconFrames(UISprite[] wheelIcons)
    {
        foreach (UISprite icon in wheelIcons)
        {                        
            int wheelIndex = System.Convert.ToInt32(icon.transform.parent.gameObject.name.Substring(5, icon.transform.parent.gameObject.name.Length - 5));            
            UISprite improvedIcon = GetIconToHighlight(icon, wheelIndex - 1);
            
            improvedIcon.transform.FindChild("winFrame").gameObject.SetActive(false);
            improvedIcon.transform.FindChild("winBg").gameObject.SetActive(false);
            // Removing the passed icon matches what ShowIconFrames recorded; Remove does nothing
            // if it was not listed.
            framedIcons.Remove(icon);
        }
    }
	
    //batch set the scaleObject of icons to be visable or invisable
    public void HideScaleObjectIncons(UISprite[,] wheelIcons)
    {
        if (wheelIcons != null)
        {
            // Needs a grid of at least 5 wheels by 3 rows; restores every base sprite and hides
            // its scaleObject overlay, undoing the highlight swap for the whole board.
            for (int wheelIndex = 0; wheelIndex < 5; wheelIndex += 1)
            {
                for (int rowIndex = 0; rowIndex < 3; rowIndex += 1)
                {                
                    wheelIcons[wheelIndex, rowIndex].transform.FindChild("scaleObject").GetComponent<UISprite>().enabled = false;
                    wheelIcons[wheelIndex, rowIndex].GetComponent<UISprite>().enabled = true;
                }
            }
        }
    }
}
