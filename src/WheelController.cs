/*
 * Drives one reel column of a slot machine display. Move scrolls the column down at a capped,
 * frame-based speed and, after each cell height of travel, shifts sprite names one slot down and
 * refills slot 0 from the reel strip in User.Slots.AllReel5x32Locations. Begin and BeginSlowly
 * start Move; End swaps Move for Stop, which eases the column back to rest and may lay wild
 * sprites over set cells. SetIcon uses the current level's large-icon definitions to choose a
 * multi-cell image, its blank placeholder, or a plain symbol. LevelManager is a persistent
 * singleton that holds the level table, switches levels, queues asset bundles and loads scenes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class WheelController : MonoBehaviour
{
    /// <summary>
    /// Static, so every reel shares it: while true, Stop lays the wild overlay and counts it, and
    /// Move clears the overlay once the count has passed five.
    /// </summary>
    public static bool ShouldShowWild = false;

    // Constants
    const float WheelAcc = 120;
    /// <summary>
    /// Velocity grows by WheelAcc every frame, not every second, so a spin first drifts up for six
    /// frames (-720 + 6*120 = 0) and reaches 6000 after (6000 + 720) / 120 = 56 frames.
    /// </summary>
    const float WheelBeginVelocity = -720;
    const float WheelMaxVelocity = 6000;
    /// <summary>
    /// Cap used by BeginSlowly in place of WheelMaxVelocity.
    /// </summary>
    const float WheelSlowlyMaxVelocity = 300;
    const float WheelStopBeginY = -100;
    /// <summary>
    /// Equals CELL_HEIGHT, so one cell of travel triggers each shift of sprites in Move.
    /// </summary>
    const int WheelResetY = -268;
    float WheelVelocity = 0;
    /// <summary>
    /// Index into this reel's strip for the symbol that next enters slot 0; Move wraps it to 0 at
    /// the strip length.
    /// </summary>
    int reelPositionStart = 0;

    /// <summary>
    /// Slot 0 is the one refilled as the reel turns; InitIcons and the wild overlay in Stop write
    /// slots 3 to 5.
    /// </summary>
    public UISprite[] myIcons;
    public int WheelNumber;
    /// <summary>
    /// The position of each name must match the value of the same SlotsConstants.Symbols member,
    /// because InitIcons, SetIcon and GeSymbol convert between the two by index.
    /// </summary>
    private string[] IconSpriteName = new[] { "WILD", "OBJECT1", "OBJECT2", "OBJECT3", "OBJECT4", "OBJECT5", "OBJECT6", "OBJECT7", "OBJECT8", "BONUS", "SCATTER" };

    /// <summary>
    /// Counted separately by each reel, so every reel tracks its own number of wild overlays.
    /// </summary>
    private int wildCount = 0;

    private WheelController()
    {
    }
    
	/// <summary>
	/// Stop is halted first so it does not keep writing localPosition while Move runs; both are
	/// started by name so that StopCoroutine by name can end them.
	/// </summary>
	public void Begin()
	{
		StopCoroutine("Stop");
		StartCoroutine("Move", WheelMaxVelocity);
	}

	/// <summary>
	/// Stopping Move ends its endless loop; Stop then snaps and settles the column.
	/// </summary>
	public void End()
	{
        StopCoroutine("Move");
		StartCoroutine("Stop");
	}

    public void BeginSlowly()
    {
        StopCoroutine("Stop");
        StartCoroutine("Move", WheelSlowlyMaxVelocity);
    }

    /// <summary>
    /// Copies the three given symbols into slots 3 to 5: i = 1 writes icons[0] to myIcons[3], and i
    /// = 3 writes icons[2] to myIcons[5]. This needs at least three symbols and six slots.
    /// </summary>
    public void InitIcons(SlotsConstants.Symbols[] icons)
    {
        for (int i = 1; i < 4; i++)
        {
            myIcons[i + 2].spriteName = IconSpriteName[(int)icons[i - 1]];
        }
        
    }

    /// <summary>
    /// An exact match only counts for "WILD" at i = 0, because the prefix checks after it run in
    /// that first pass too. So "OBJECT3" or any name starting with it maps to OBJECT3 on the first
    /// pass, while "BONUS" falls through to its exact match at index 9. Any other name returns
    /// WILD, and a null name throws at the first StartsWith.
    /// </summary>
    public SlotsConstants.Symbols GeSymbol(string symbolName)
    {
        SlotsConstants.Symbols symbol = SlotsConstants.Symbols.WILD;
        for (var i = 0; i < IconSpriteName.Length; i++)
        {
            if(IconSpriteName[i].Equals(symbolName))
            {
                symbol = (SlotsConstants.Symbols)i;
                break;
            }
            if (symbolName.StartsWith("OBJECT8"))
            {
                symbol = SlotsConstants.Symbols.OBJECT8;
                break;
            }
            if (symbolName.StartsWith("OBJECT7"))
            {
                symbol = SlotsConstants.Symbols.OBJECT7;
                break;
            }
            if (symbolName.StartsWith("OBJECT6"))
            {
                symbol = SlotsConstants.Symbols.OBJECT6;
                break;
            }
            if (symbolName.StartsWith("OBJECT5"))
            {
                symbol = SlotsConstants.Symbols.OBJECT5;
                break;
            }
            if (symbolName.StartsWith("OBJECT4"))
            {
                symbol = SlotsConstants.Symbols.OBJECT4;
                break;
            }
            if (symbolName.StartsWith("OBJECT3"))
            {
                symbol = SlotsConstants.Symbols.OBJECT3;
                break;
            }
            if (symbolName.StartsWith("OBJECT2"))
            {
                symbol = SlotsConstants.Symbols.OBJECT2;
                break;
            }
            if (symbolName.StartsWith("OBJECT1"))
            {
                symbol = SlotsConstants.Symbols.OBJECT1;
                break;
            }
        }
        return symbol;
    }

    System.Collections.IEnumerator Move(float maxVelocity)
    {
        // The wild overlay is cleared only after Stop has counted more than five showings; below
        // that the next spin keeps the wild sprites in place. The first reel clears it; the other
        // reels, finding it cleared, reset their own counts for the next wild feature.
        if (WheelController.ShouldShowWild && wildCount > 5)
        {
            // Resetting the flag here means the reels that run Move after this one skip this
            // branch and only zero their counts.
            wildCount = 0;
            WheelController.ShouldShowWild = false;
            // Each entry is {reel index from 0, row index from 0}. For example, {2, 0} blanks the
            // child "icon1" of WildWheels[2].
            var count = SpinResult.Instance.bonusSymbolsPosition.Length;
            for (int i = 0; i < count; i++)
            {
                int[] po = SpinResult.Instance.bonusSymbolsPosition[i];
                int wheelIndex = po[0];
                string iconName = string.Format("icon{0}", po[1] + 1);
                GameObject iconObject = TableController.Instance.WildWheels[wheelIndex].transform.FindChild(iconName).GetComponent<UISprite>().gameObject;
                iconObject.GetComponent<UISprite>().spriteName = string.Empty;
            }
        }
        else if (!WheelController.ShouldShowWild)
        {
            // With no wild feature active, the count restarts so the next feature gets its full
            // six showings.
            wildCount = 0;
        }

        // Strip length for this reel, used to wrap reelPositionStart.
        int iconLength = User.Slots.AllReel5x32Locations[WheelNumber - 1].Length;
        // Every spin starts again from the same negative velocity, whatever speed the last spin
        // reached.
        WheelVelocity = WheelBeginVelocity;
        SetIcon(myIcons[0], WheelNumber);
		while (true)
        {
			// Speed Up, Accelerate.
			if(WheelVelocity < maxVelocity)
				WheelVelocity += WheelAcc;
            // Subtracting makes a positive velocity move the column down the screen; the negative
            // start moves it up briefly.
            transform.localPosition -= new Vector3(0,WheelVelocity * Time.deltaTime,0);
            // The column has dropped one full cell, so the sprites shift one slot and the position
            // jumps back up by one cell.
            if (transform.localPosition.y <= WheelResetY)
            {
                reelPositionStart++;
                // Wraps the strip position, so with 32 entries, 31 becomes 0 and not 32.
                reelPositionStart = reelPositionStart > iconLength - 1 ? 0 : reelPositionStart;
                // Keeps the overshoot past one cell. At y = -280 this gives deltaY = -12, and the
                // column is placed at -12 so the motion has no visible jump.
                float deltaY = transform.localPosition.y - WheelResetY;
                // Walks from the bottom up so each slot copies the one above it before that one is
                // overwritten; slot 0 is refilled afterwards by SetIcon.
                for (int i = myIcons.Length - 1; i > 0; i--)
                {
                    var width = myIcons[i - 1].GetComponent<UIWidget>().width;
                    var height = myIcons[i - 1].GetComponent<UIWidget>().height;
                    UISprite scaleIcon = myIcons[i].transform.FindChild("scaleObject").gameObject.GetComponent<UISprite>();
                    myIcons[i].spriteName = myIcons[i - 1].spriteName;
                    myIcons[i].GetComponent<UIWidget>().width = width;
                    myIcons[i].GetComponent<UIWidget>().height = height;
                    scaleIcon.GetComponent<UIWidget>().width = width;
                    scaleIcon.GetComponent<UIWidget>().height = height;                    
                    // Places the scaleObject child half a width right and half a height down, the
                    // same offset SetIconSize uses.
                    scaleIcon.transform.localPosition = new Vector3(width / 2, -height / 2);
                }
                SetIcon(myIcons[0], WheelNumber);
                transform.localPosition = new Vector3(transform.localPosition.x, 0 + deltaY, 0);
            }
            // One step per frame; the loop never exits by itself and ends only when End stops it
            // by name.
            yield return null;
		}
	}

	System.Collections.IEnumerator Stop()
	{
        
        // Counts 0 to 5 let this run six times; after that Move sees a count above five and clears
        // the overlay.
        if (WheelController.ShouldShowWild && wildCount <= 5)
        {
            wildCount++;
            var count = SpinResult.Instance.bonusSymbolsPosition.Length;
            for (int i = 0; i < count; i++)
            {
                int[] po = SpinResult.Instance.bonusSymbolsPosition[i];
                int wheelIndex = po[0];
                // Entries store the reel from 0, so they are compared with WheelNumber - 1. The
                // row is offset by 3 to land on the same slots that InitIcons fills.
                if (WheelNumber ==  (wheelIndex + 1))
                {
                    myIcons[po[1] + 3].spriteName = IconSpriteName[0];
                }
            }
        }
        // Stop WheelMoving Sound 
        if(WheelNumber == 1)
            SoundManager.Instance.StopSound(Sound.WheelMoving);
        // Only reel 1 stops the moving sound, so it is stopped once per spin, but every reel plays
        // its own stop sound.
        SoundManager.Instance.PlaySound(Sound.SpinStop, false);
	    // Uses wall-clock time so the settle has a fixed time cap whatever the frame rate.
	    DateTime startTime = DateTime.Now;
        // Each stop starts from a fixed offset below rest, whatever position Move left.
        transform.localPosition = new Vector3(transform.localPosition.x, -250, 0);
        Vector3 v = transform.localPosition;
		while(true)
		{
            // Each frame keeps 82% of the distance left. From 250, reaching 1 or less takes 28
            // frames, about 0.47 s at 60 fps, so the 0.3 s cap usually ends it first at about 7
            // units, and the snap below removes the rest.
            v.y = Mathf.Lerp(v.y, 0, 0.18f);
			transform.localPosition = v;
            TimeSpan ts = DateTime.Now - startTime;
			if(Mathf.Abs(v.y) <= 1 || ts.TotalSeconds >= 0.3f)
            {
                // Exact zero leaves no residue from the easing, so cells line up on the grid.
                transform.localPosition = new Vector3(transform.localPosition.x, 0, 0);
                break;
			}
			yield return null;
		}
	}

    /// <summary>
    /// Marks the reel and row of a large block's top-left cell. The constructor also stores each
    /// new object in the static Instance, so it always holds the last one created.
    /// </summary>
    public class LargeIconInfo
    {
        public static LargeIconInfo Instance;
        public LargeIconInfo(int wheelIndexBase0_val, int rowIndexBase0_val)
        {
            rowIndexBase0 = rowIndexBase0_val;
            wheelIndexBase0 = wheelIndexBase0_val;
            Instance = this;
        }
        public int rowIndexBase0;
        public int wheelIndexBase0;
    }

    /// <summary>
    /// Pixel size of one cell; CELL_HEIGHT matches the distance in WheelResetY.
    /// </summary>
    int CELL_WIDTH = 264;
    int CELL_HEIGHT = 268;

    /// <summary>
    /// Sizes the sprite to span the block's cells, so a 2x2 block becomes 528 by 536 and any other
    /// type falls back to one cell. The scaleObject child is resized to match and moved so its
    /// offset follows the new size.
    /// </summary>
    public void SetIconSize(UISprite myIcon, IconTypes largeIconType)
    {
        UISprite scaleIcon = myIcon.transform.FindChild("scaleObject").gameObject.GetComponent<UISprite>();
        var width = 0; var height = 0;
        switch (largeIconType)
        {
            case IconTypes.IconType2x2:
                 width = CELL_WIDTH * 2;
                 height = CELL_HEIGHT * 2;
                break;
            case IconTypes.IconType1x3:
                 width = CELL_WIDTH * 1;
                 height = CELL_HEIGHT * 3;
                break;
            case IconTypes.IconType1x2:
                 width = CELL_WIDTH * 1;
                 height = CELL_HEIGHT * 2;
                break;
            case IconTypes.IconType2x1:
                 width = CELL_WIDTH * 2;
                 height = CELL_HEIGHT * 1;
                break;
            default:
                 width = CELL_WIDTH;
                height = CELL_HEIGHT ;
                break;
        }
        myIcon.GetComponent<UIWidget>().width = width;
        myIcon.GetComponent<UIWidget>().height = height;
        scaleIcon.GetComponent<UIWidget>().width = width;
        scaleIcon.GetComponent<UIWidget>().height = height;
        scaleIcon.transform.localPosition = new Vector3(width / 2, -height / 2);

    }
    /// <summary>
    /// Checks only the definitions whose EpisodeNumber equals the current level index, and the
    /// first one whose detector finds a block decides the sprite. The anchor cell, on this reel at
    /// row 0, gets the large image sized to the whole block. Any other cell in the block gets the
    /// placeholder at normal size. With no match, the plain strip symbol at reelPositionStart is
    /// used.
    /// </summary>
    void SetIcon(UISprite myIcon, int wheelNumber)
    {
        LargeIconInfo largeIconInfo = null;

        foreach (LargeIconDefinition largeIconDefinition in SlotsConstants.LARGE_ICON_DEFINITION)
        {
            if (LevelManager.Instance.CurrentLevel.Index != largeIconDefinition.EpisodeNumber)
            {
                continue;
            }

            switch (largeIconDefinition.Type)
            {
                case IconTypes.IconType2x2:
                    largeIconInfo = GetLargeIconInfo2x2(myIcon, wheelNumber, largeIconDefinition.Symbol);
                    break;
                case IconTypes.IconType2x1:
                    largeIconInfo = GetLargeIconInfo2x1(myIcon, wheelNumber, largeIconDefinition.Symbol);
                    break;
                case IconTypes.IconType1x2:                    
                    largeIconInfo = GetLargeIconInfo1x2(myIcon, wheelNumber, largeIconDefinition.Symbol);
                    break;
                case IconTypes.IconType1x3:
                    largeIconInfo = GetLargeIconInfo1x3(myIcon, wheelNumber, largeIconDefinition.Symbol);
                    break;
                default:
                    break;
            }
            if (largeIconInfo != null)
            {
                // Row 0 is the slot that Move refills, so the large image is set and sized just as
                // the block's top row enters the column.
                if (largeIconInfo.wheelIndexBase0 == (WheelNumber - 1) && largeIconInfo.rowIndexBase0 == 0)
                {
                    myIcon.spriteName = largeIconDefinition.ImageName_Large;
                    SetIconSize(myIcon, largeIconDefinition.Type);
                }
                else
                {
                    myIcon.spriteName = largeIconDefinition.ImageName_Large_Null;
                    SetIconSize(myIcon, IconTypes.IconTypeNormal);
                }
                return;
            }
        }
        myIcon.spriteName = IconSpriteName[(int)User.Slots.AllReel5x32Locations[WheelNumber - 1][reelPositionStart]];
        SetIconSize(myIcon, IconTypes.IconTypeNormal);

        return;
    }

    int GetIconRowIndexBase0(UISprite myIcon)
    {
        // The characters after the first four are parsed as an integer and offset by 2, so a tail
        // of "1" gives row 3. A tail that is not a number throws.
        return Convert.ToInt32(myIcon.name.Substring(4, myIcon.name.Length - 4)) + 2;
    }

    /// <summary>
    /// Tests the two 2x2 placements that hold this cell: with this row as the block's lower half,
    /// then as its upper half. When both fit, the higher anchor wins. The row for cell r reads
    /// strip entry (reelPositionStart - r + 32) % 32; with reelPositionStart 1 and r 3, that is
    /// entry 30. Adding 32 keeps the result non-negative.
    /// </summary>
    public LargeIconInfo GetLargeIconInfo2x2(UISprite myIcon, int wheelNumber, SlotsConstants.Symbols lookforObjectSymbol)
    {
        int wheelIndexBase0 = wheelNumber - 1;
        int rowIndexBase0 = GetIconRowIndexBase0(myIcon);
        int RowAboveIndexBase0 = (reelPositionStart - (rowIndexBase0 - 1) + 32) % 32;
        int RowIndexBase0 = (reelPositionStart - (rowIndexBase0) + 32) % 32;
        int RowBelowIndexBase0 = (reelPositionStart - (rowIndexBase0 + 1) + 32) % 32;

        SlotsConstants.Symbols symbol_wheelIndex_rowAbove;
        SlotsConstants.Symbols symbol_wheelIndex_row;
        SlotsConstants.Symbols symbol_wheelIndexPlusOne_rowAbove;
        SlotsConstants.Symbols symbol_wheelIndexPlusOne_row;

        int reel_symbols_wheelIndex, reel_symbols_wheelIndexPlusOne;
        switch (WheelNumber)
        {
            // On reel 3 the block's left column is this reel itself, and any other reel cannot
            // hold a 2x2 block, so it returns null.
            case 3: reel_symbols_wheelIndex = wheelIndexBase0; reel_symbols_wheelIndexPlusOne = reel_symbols_wheelIndex + 1; break;
            // On reel 4 the block's left column is reel 3, so both strips are read here too.
            case 4: reel_symbols_wheelIndex = wheelIndexBase0 - 1; reel_symbols_wheelIndexPlusOne = reel_symbols_wheelIndex + 1; break;
            default: return null;
        }
        symbol_wheelIndex_rowAbove = User.Slots.AllReel5x32Locations[reel_symbols_wheelIndex][RowAboveIndexBase0];
        symbol_wheelIndex_row = User.Slots.AllReel5x32Locations[reel_symbols_wheelIndex][RowIndexBase0];
        symbol_wheelIndexPlusOne_rowAbove = User.Slots.AllReel5x32Locations[reel_symbols_wheelIndexPlusOne][RowAboveIndexBase0];
        symbol_wheelIndexPlusOne_row = User.Slots.AllReel5x32Locations[reel_symbols_wheelIndexPlusOne][RowIndexBase0];
        if (symbol_wheelIndex_rowAbove == lookforObjectSymbol && symbol_wheelIndex_row == lookforObjectSymbol && symbol_wheelIndexPlusOne_rowAbove == lookforObjectSymbol && symbol_wheelIndexPlusOne_row == lookforObjectSymbol)
        {
            return new LargeIconInfo(reel_symbols_wheelIndex, rowIndexBase0 - 1);
        }
        symbol_wheelIndex_rowAbove = User.Slots.AllReel5x32Locations[reel_symbols_wheelIndex][RowIndexBase0];
        symbol_wheelIndex_row = User.Slots.AllReel5x32Locations[reel_symbols_wheelIndex][RowBelowIndexBase0];
        symbol_wheelIndexPlusOne_rowAbove = User.Slots.AllReel5x32Locations[reel_symbols_wheelIndexPlusOne][RowIndexBase0];
        symbol_wheelIndexPlusOne_row = User.Slots.AllReel5x32Locations[reel_symbols_wheelIndexPlusOne][RowBelowIndexBase0];
        if (symbol_wheelIndex_rowAbove == lookforObjectSymbol && symbol_wheelIndex_row == lookforObjectSymbol && symbol_wheelIndexPlusOne_rowAbove == lookforObjectSymbol && symbol_wheelIndexPlusOne_row == lookforObjectSymbol)
        {
            return new LargeIconInfo(reel_symbols_wheelIndex, rowIndexBase0);
        }

        return null;
    }

    /// <summary>
    /// One row spanning reels 3 and 4, using the same reel choice as GetLargeIconInfo2x2; both
    /// strips must show the symbol at this row.
    /// </summary>
    public LargeIconInfo GetLargeIconInfo2x1(UISprite myIcon, int wheelNumber, SlotsConstants.Symbols lookforObjectSymbol)
    {
        int wheelIndexBase0 = wheelNumber - 1;
        int rowIndexBase0 = GetIconRowIndexBase0(myIcon);
        int RowIndexBase0 = (reelPositionStart - (rowIndexBase0) + 32) % 32;
        
        SlotsConstants.Symbols symbol_wheelIndex_row;
        SlotsConstants.Symbols symbol_wheelIndexPlusOne_row;
        
        int reel_symbols_wheelIndex, reel_symbols_wheelIndexPlusOne;
        switch (WheelNumber)
        {
            case 3: reel_symbols_wheelIndex = wheelIndexBase0; reel_symbols_wheelIndexPlusOne = reel_symbols_wheelIndex + 1; break;
            case 4: reel_symbols_wheelIndex = wheelIndexBase0 - 1; reel_symbols_wheelIndexPlusOne = reel_symbols_wheelIndex + 1; break;
            default: return null;
        }
        symbol_wheelIndex_row = User.Slots.AllReel5x32Locations[reel_symbols_wheelIndex][RowIndexBase0];
        symbol_wheelIndexPlusOne_row = User.Slots.AllReel5x32Locations[reel_symbols_wheelIndexPlusOne][RowIndexBase0];
        if (symbol_wheelIndex_row == lookforObjectSymbol && symbol_wheelIndexPlusOne_row == lookforObjectSymbol)
        {
            return new LargeIconInfo(reel_symbols_wheelIndex, rowIndexBase0);
        }
          return null;
    }

    /// <summary>
    /// Two cells stacked in this reel, tried first with this cell as the lower one (anchor r - 1),
    /// then as the upper one (anchor r).
    /// </summary>
    public LargeIconInfo GetLargeIconInfo1x2(UISprite myIcon, int wheelNumber, SlotsConstants.Symbols lookforObjectSymbol)
    {
        int wheelIndexBase0 = wheelNumber - 1;
        int rowIndexBase0 = GetIconRowIndexBase0(myIcon);
        int RowAboveIndexBase0 = (reelPositionStart - (rowIndexBase0 - 1) + 32) % 32;
        int RowIndexBase0 = (reelPositionStart - (rowIndexBase0) + 32) % 32;
        int RowBelowIndexBase0 = (reelPositionStart - (rowIndexBase0 + 1) + 32) % 32;

        SlotsConstants.Symbols symbol_wheelIndex_rowAbove = User.Slots.AllReel5x32Locations[wheelIndexBase0][RowAboveIndexBase0];
        SlotsConstants.Symbols symbol_wheelIndex_row = User.Slots.AllReel5x32Locations[wheelIndexBase0][RowIndexBase0];
        if (symbol_wheelIndex_rowAbove == lookforObjectSymbol && symbol_wheelIndex_row == lookforObjectSymbol)
        {
            return new LargeIconInfo(wheelIndexBase0, rowIndexBase0 - 1);
        }
        symbol_wheelIndex_rowAbove = User.Slots.AllReel5x32Locations[wheelIndexBase0][RowIndexBase0];
        symbol_wheelIndex_row = User.Slots.AllReel5x32Locations[wheelIndexBase0][RowBelowIndexBase0];
        if (symbol_wheelIndex_rowAbove == lookforObjectSymbol && symbol_wheelIndex_row == lookforObjectSymbol)
        {
            return new LargeIconInfo(wheelIndexBase0, rowIndexBase0);
        }
        return null;
    }

    /// <summary>
    /// Three stacked cells in this reel, tried with this cell at the bottom, the middle and then
    /// the top, giving anchors r - 2, r - 1 and r. On a run longer than three, the earliest check
    /// that fits wins.
    /// </summary>
    public LargeIconInfo GetLargeIconInfo1x3(UISprite myIcon, int wheelNumber, SlotsConstants.Symbols lookforObjectSymbol)
    {
        int wheelIndexBase0 = wheelNumber - 1;
        int rowIndexBase0 = GetIconRowIndexBase0(myIcon);
        int RowIndexTopBase0 = (reelPositionStart - (rowIndexBase0 - 2) + 32) % 32;
        int RowIndexAboveBase0 = (reelPositionStart - (rowIndexBase0 - 1) + 32) % 32;
        int RowIndexBase0 = (reelPositionStart - (rowIndexBase0) + 32) % 32;
        int RowIndexBelowBase0 = (reelPositionStart - (rowIndexBase0 + 1) + 32) % 32;
        int RowIndexBottomBase0 = (reelPositionStart - (rowIndexBase0 + 2) + 32) % 32;

        SlotsConstants.Symbols symbol1;
        SlotsConstants.Symbols symbol2;
        SlotsConstants.Symbols symbol3;

        symbol1 = User.Slots.AllReel5x32Locations[wheelIndexBase0][RowIndexTopBase0];
        symbol2 = User.Slots.AllReel5x32Locations[wheelIndexBase0][RowIndexAboveBase0];
        symbol3 = User.Slots.AllReel5x32Locations[wheelIndexBase0][RowIndexBase0];
        if (symbol1 == lookforObjectSymbol && symbol2 == lookforObjectSymbol && symbol3 == lookforObjectSymbol)
        {
            return new LargeIconInfo(wheelIndexBase0, rowIndexBase0 - 2);
        }
        symbol1 = User.Slots.AllReel5x32Locations[wheelIndexBase0][RowIndexAboveBase0];
        symbol2 = User.Slots.AllReel5x32Locations[wheelIndexBase0][RowIndexBase0];
        symbol3 = User.Slots.AllReel5x32Locations[wheelIndexBase0][RowIndexBelowBase0];
        if (symbol1 == lookforObjectSymbol && symbol2 == lookforObjectSymbol && symbol3 == lookforObjectSymbol)
        {
            return new LargeIconInfo(wheelIndexBase0, rowIndexBase0 - 1);
        }
        symbol1 = User.Slots.AllReel5x32Locations[wheelIndexBase0][RowIndexBase0];
        symbol2 = User.Slots.AllReel5x32Locations[wheelIndexBase0][RowIndexBelowBase0];
        symbol3 = User.Slots.AllReel5x32Locations[wheelIndexBase0][RowIndexBottomBase0];
        if (symbol1 == lookforObjectSymbol && symbol2 == lookforObjectSymbol && symbol3 == lookforObjectSymbol)
        {
            return new LargeIconInfo(wheelIndexBase0, rowIndexBase0);
        }
        return null;
    }
}
/// <summary>
/// Holds a line's index, its win amount and the sprites to highlight; all are set once in the
/// constructor. Color picks the bundle names in LevelManager.LoadLevelResources.
/// </summary>
public class WinningLine
{
    public enum Color
    {
        Orange, Blue, Gold, Green
    }

    public WinningLine(int lineIndex, int lineWin, UISprite[] winningIcons)
    {
        LineIndex = lineIndex;
        LineWin = lineWin;
        WinningIcons = winningIcons;
    }

    public int LineIndex { get; private set; }
    public int LineWin { get; private set; }
    public UISprite[] WinningIcons { get; private set; }
}
/// <summary>
/// Awake stores each new instance in the static Instance, so a later one replaces an earlier one.
/// </summary>
public class iconsScript : MonoBehaviour
{
    public string SpinResultName;
    public static iconsScript Instance;
    // Use this for initialization    
    void Awake()
    {
    	Instance = this;
    }
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
public class Level
{
    /// <summary>
    /// Leaves Index at 0, Online false and WinningLineColor at its first member, Orange.
    /// </summary>
    public Level() { }

    public Level(int index, bool online = false)
    {
        Index = index;
        Online = online;
    }

    public int Index { get; private set; }
    public WinningLine.Color WinningLineColor;
    public bool Online { get; private set; }
}
public class LevelManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to wake. That object survives scene loads, and any later copy
    /// destroys its own game object.
    /// </summary>
    public static LevelManager Instance { get; private set; }
    public Level CurrentLevel { get; private set; }

    Level[] levels;
    Scene mainScene = new Scene("MainGame");

    /// <summary>
    /// Frame rate and the Global values are written before the singleton check, so a duplicate that
    /// is about to be destroyed still sets them.
    /// </summary>
    void Awake()
    {
        Application.targetFrameRate = 60;
        Global.PersistentDataPath = Application.persistentDataPath;
        Global.DeviceUniqueIdentifier = SystemInfo.deviceUniqueIdentifier;

        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(transform.gameObject);
        }
    }

    void Start()
    {
        // Each entry's Index equals its position, so GetLevel and LoadLevel can index the array
        // directly. Level 0 keeps the default color, Orange.
        levels = new Level[] {
            new Level(0),
            new Level(1) { WinningLineColor = WinningLine.Color.Green},
            new Level(2, true) { WinningLineColor = WinningLine.Color.Blue},
            new Level(3, true) { WinningLineColor = WinningLine.Color.Green},
            new Level(4, true) { WinningLineColor = WinningLine.Color.Blue},
            new Level(5, true) { WinningLineColor = WinningLine.Color.Green},
            new Level(6, true) { WinningLineColor = WinningLine.Color.Blue},
            new Level(7, true) { WinningLineColor = WinningLine.Color.Green},
            new Level(8, true) { WinningLineColor = WinningLine.Color.Blue},
            new Level(9, true) { WinningLineColor = WinningLine.Color.Green},
            new Level(10, true) { WinningLineColor = WinningLine.Color.Blue}
        };

        CurrentLevel = levels[0];
    }

    /// <summary>
    /// No bounds check: an index outside 0 to 10 throws, and calling this before Start has built
    /// the table fails.
    /// </summary>
    public Level GetLevel(int levelIndex)
    {
        return levels[levelIndex];
    }

    /// <summary>
    /// The log and collection run before the range check, but level 0 and any index past the table
    /// are rejected silently. On a valid index, the main scene is loaded and downloads are stopped
    /// before CurrentLevel changes, so the log line still shows the old index.
    /// </summary>
    public void LoadLevel(int levelIndex)
    {
        Logger.Log("Start to load level: " + levelIndex);
        GC.Collect();
        if (levelIndex >= levels.Length || levelIndex <= 0)
        {
            return;
        }

        PlayMainGame();
        ResourcesManager.Instance.StopAllRemoteDownloadingTask();
        if (levelIndex != CurrentLevel.Index)
        {
            Logger.Log(string.Format("Switch from level {0} to level {1}.", CurrentLevel.Index, levelIndex));
        }
        CurrentLevel = levels[levelIndex];
    }

    public void LoadCurrentLevelResources()
    {
        LoadLevelResources(CurrentLevel.Index);
    }

    /// <summary>
    /// Queues two mandatory bundles and one optional bundle per winning line. For level 3 these are
    /// "Level3Bg", "Level3WheelIcons" and "GreenWinningLinesGroup1" onward, each with the platform
    /// prefix and ".assetbundle" added.
    /// </summary>
    void LoadLevelResources(int levelIndex)
    {
        List<Resource> loadingList = new List<Resource>();

        string fileName = string.Format("Level{0}Bg", levelIndex);
        string url = Constants.GetPlatformPrefix() + fileName + ".assetbundle";
        // Background and wheel icons come over WWW on the web player and always for level 1;
        // otherwise they load locally.
        Resource.Type type = Global.IsWebPlayer || levelIndex == 1 ? Resource.Type.WWW : Resource.Type.Local;
        Resource resource = ResourcesManager.Instance.AddOrGetResource(url, type, levelIndex, isMandatoryResourceWhenLoadingLevel: true);
        loadingList.Add(resource);

        fileName = string.Format("Level{0}WheelIcons", levelIndex);
        url = Constants.GetPlatformPrefix() + fileName + ".assetbundle";
        type = Global.IsWebPlayer || levelIndex == 1 ? Resource.Type.WWW : Resource.Type.Local;
        resource = ResourcesManager.Instance.AddOrGetResource(url, type, levelIndex, isMandatoryResourceWhenLoadingLevel: true);
        loadingList.Add(resource);

        for (int i = 0; i < Constants.WinningLineMatrix.Length; i++)
        {
            int lineIndex = i + 1;
            // The color comes from CurrentLevel, not from levelIndex; this is the same level when
            // called through LoadCurrentLevelResources.
            fileName = string.Format("{0}WinningLinesGroup", CurrentLevel.WinningLineColor) + lineIndex;
            url = Constants.GetPlatformPrefix() + fileName + ".assetbundle";
            resource = ResourcesManager.Instance.AddOrGetResource(url, Resource.Type.Local, levelIndex, isMandatoryResourceWhenLoadingLevel: false);
            loadingList.Add(resource);
        }

        ResourcesManager.Instance.LoadAtlasInQueue(loadingList);
    }

    /// <summary>
    /// Creates a new Scene for each call and stores it in mainScene.
    /// </summary>
    public void PlayMainGame()
    {
        mainScene = new Scene("MainGame");
        SceneManager.LoadScene(mainScene);
    }

    /// <summary>
    /// Loads the "Pre" scene; CurrentLevel is left unchanged.
    /// </summary>
    public void BackHome()
    {
        SceneManager.LoadScene(new Scene("Pre"));
    }
}
