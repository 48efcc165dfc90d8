/*
 * Highlights the winning paylines of the current spin. Start gives each child line sprite an atlas
 * that is loaded per group of lines. PlayWinningLineAnimation restarts the ShowWinningLine
 * coroutine, which shows all winning lines at once for a set time. If asked, it then cycles
 * through the lines one by one without end: it shows each line, raises and frames its icons, plays
 * fireworks, reports the line through OnUpdateWinMsg and may run a level-specific king or icon
 * animation. preHighlightIcons carries the previous step's icons so that only the difference
 * changes; StopWinningLineAnimation ends the coroutine and undoes the highlighting.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using Prime31;

public class LineManager : MonoBehaviour
{
    #region Declaration of variables
    /// <summary>
    /// When true, ShowWinningLine goes on from the all-lines phase into the endless
    /// one-line-at-a-time loop.
    /// </summary>
    private bool mDisplaySingleLine;
    /// <summary>
    /// Icons highlighted for the previously shown line; each step diffs against it so icons shared
    /// by consecutive lines are not lowered and raised again.
    /// </summary>
    private List<UISprite> preHighlightIcons = new List<UISprite>();
    private WinType winType;
    private bool isWinningLineAtlasLoaded = false;

	/// <summary>
	/// Raised per line step only while Global.CanShowNoticeInMessageBox is false; ShowWinningLine
	/// sets that flag true at the end of every pass, so later passes skip the call while it stays
	/// true.
	/// </summary>
	public Action<WinningLine> OnUpdateWinMsg;

    /// <summary>
    /// Hold time of the all-lines phase for ordinary wins; big and huge wins use
    /// BigHugeWinAllLinesSwitchTime, and DisplayInterval is how long a line without a special
    /// animation stays up in the single-line loop.
    /// </summary>
    public float AllLinesSwitchTime = 1.0f;
    public float BigHugeWinAllLinesSwitchTime = 4.0f;
    public float DisplayInterval = 2.4f;

    public FireworkManager FireworkManager;
    public UISprite WinningMask;
    /// <summary>
    /// Icons leaving the highlight go back to this depth in the single-line loop, and
    /// StopWinningLineAnimation restores it for every winning icon.
    /// </summary>
    public int DefaultIconDepth;
    public int HighlightIconDepth = 5;

    public UISprite[] ScaleAnimationGroup;

    /// <summary>
    /// Written by ShouldPlayIconsAnimation with the matched sprite name and cleared by the level-1
    /// branch of ShowWinningLine after playing.
    /// </summary>
    private string animationSpriteName = String.Empty;
    /// <summary>
    /// Set false as the single-line loop begins and true when its first full pass ends; nothing
    /// here resets it afterwards.
    /// </summary>
    public bool LineAnimationFinished;
    #endregion

    #region Public function
    /// <summary>
    /// A NoWin call returns before touching anything, so a running animation keeps going. Otherwise
    /// the coroutine is stopped by name before being started by name again, so at most one copy
    /// runs.
    /// </summary>
    public void PlayWinningLineAnimation(bool displaySingleLine, WinType winType)
    {
        if (winType == WinType.NoWin)
        {
            return;    
        }
        
        mDisplaySingleLine = displaySingleLine;
        this.winType = winType;
        StopCoroutine("ShowWinningLine");
        StartCoroutine("ShowWinningLine");
    }

    /// <summary>
    /// The coroutine is stopped first so it cannot re-highlight while the state is undone. Depths
    /// are reset from SpinResult's current winning lines, which must still hold the raised icons.
    /// </summary>
    public void StopWinningLineAnimation()
    {
        StopCoroutine("ShowWinningLine");
        HideAllLines();
        preHighlightIcons.Clear();
        FireworkManager.StopAllFireworks();
        IconManager.Instance.StopAllScalingIcons();
        IconManager.Instance.HideAllIconFrames();

        if (EpisodeConfiguration.Instance.ShowWinLineMaskEnable)
        {
            WinningMask.gameObject.SetActive(false);
        }

        // reset all winning icon's depth
        if (SpinResult.Instance.WinningLines != null)
        {
            foreach (WinningLine winningLine in SpinResult.Instance.WinningLines)
            {
                SetDepth(winningLine.WinningIcons, DefaultIconDepth);
            }
        }
    }
    #endregion

    #region Private function


	/// <summary>
	/// True if any icon's sprite name starts with a prefix listed for the current level index; only
	/// indices 2, 3, 4, 5, 7 and 9 have lists, so other levels and a null array give false. Prefix
	/// matching lets "OBJECT1" match any longer name that begins with it.
	/// </summary>
	bool ShouldPlayShadowAnimation(UISprite[] wheelIcons)
    {
		bool shouldPlay = false;
		
		if(wheelIcons != null)
		{
			foreach (UISprite wheelIcon in wheelIcons)
	        {
	            string spriteName = wheelIcon.GetComponent<UISprite>().spriteName;
				switch(LevelManager.Instance.CurrentLevel.Index)
				{
					case 2:
					{
						if(spriteName.StartsWith("OBJECT1") || spriteName.StartsWith("OBJECT2") 
					   || spriteName.StartsWith("OBJECT4") || spriteName.StartsWith("OBJECT5"))
						{
						   shouldPlay = true; 
						}
						break;
					}
					case 3:
					{
						if(spriteName.StartsWith("OBJECT3") || spriteName.StartsWith("OBJECT5") 
					   || spriteName.StartsWith("OBJECT6"))
						{
						   shouldPlay = true; 
						}
						break;
					}
					case 4:
					{
						if(spriteName.StartsWith("OBJECT1") || spriteName.StartsWith("OBJECT6") 
					   || spriteName.StartsWith("OBJECT8"))
						{
						   shouldPlay = true; 
						}
						break;
					}
					case 5:
					{
						if(spriteName.StartsWith("OBJECT6") || spriteName.StartsWith("OBJECT7"))
						{
						   shouldPlay = true; 
						}
						break;
					}
					case 7:
					{
						if(spriteName.StartsWith("OBJECT2") || spriteName.StartsWith("OBJECT5")
					   || spriteName.StartsWith("OBJECT8"))
						{
						   shouldPlay = true; 
						}
						break;
					}
					case 9:
					{
						if(spriteName.StartsWith("OBJECT3") || spriteName.StartsWith("OBJECT4")
					   || spriteName.StartsWith("OBJECT5"))
						{
						   shouldPlay = true; 
						}
						break;
					}
					default : break;
				}
	        }
		}
		return shouldPlay;
	}

	/// <summary>
	/// Starts true and turns false if any icon starts with an excluded prefix: six on level index
	/// 1, only "OBJECT7" elsewhere. Because true is the default, the later branches in
	/// ShowWinningLine are reached only when an excluded icon is present.
	/// </summary>
	bool ShouldPlayScaleAnimation(UISprite[] wheelIcons)
    {
		bool shouldPlay = true;

		if(wheelIcons != null)
		{
			foreach (UISprite wheelIcon in wheelIcons)
	        {
	            string spriteName = wheelIcon.GetComponent<UISprite>().spriteName;
				switch(LevelManager.Instance.CurrentLevel.Index)
				{
					case 1:
					{
						if(spriteName.StartsWith("OBJECT5") || spriteName.StartsWith("OBJECT6")
						|| spriteName.StartsWith("OBJECT8") || spriteName.StartsWith("OBJECT2")
						|| spriteName.StartsWith("OBJECT3") || spriteName.StartsWith("OBJECT4"))
						{
							shouldPlay =  false;
						}
						break;
					}
					default :
					{
						if(spriteName.StartsWith("OBJECT7"))
						{
							shouldPlay =  false;
						}
						break;
					}
				}
	        }
		}
        return shouldPlay;
    }

    /// <summary>
    /// Requests one atlas per row of Constants.WinningLineMatrix; rows are numbered from 1 in the
    /// name, so row index 1 loads the level's WinningLineColor followed by "WinningLinesGroup2".
    /// </summary>
    private void Start()
    {
        string winningLineGroupName = string.Format("{0}WinningLinesGroup", LevelManager.Instance.CurrentLevel.WinningLineColor);
        for (int i = 0; i < Constants.WinningLineMatrix.Length; i ++)
        {
            // Declared inside the loop body so each continuation captures its own copy; capturing
            // i would hand every continuation the loop's final value.
            int groupIndex = i + 1;
            // The atlas is applied when the load finishes, so lines can be shown before it
            // arrives; ShowLine logs that case.
            ResourcesManager.Instance.GetUIAtlasWhenLoaded(winningLineGroupName + groupIndex).ContinueWith(
                (t) =>
                {
                    SetWinningLineAtlas(t.Result, groupIndex);
                }
            );
        }
    }

    private void Update()
    {
    }

    /// <summary>
    /// Maps the 1-based group back to its row and gives the atlas to each child named "Line" plus a
    /// line number from that row; a child without a UISprite is skipped.
    /// </summary>
    private void SetWinningLineAtlas(UIAtlas atlas, int groupIndex)
    {
        int index = groupIndex - 1;
        if (index >= 0 && index <= Constants.WinningLineMatrix.Length)
        {
            int[] group = Constants.WinningLineMatrix[index];
            foreach (int lineIndex in group)
            {
                UISprite sprite = transform.FindChild("Line" + lineIndex).gameObject.GetComponent<UISprite>();
                if (sprite != null)
                {
                    sprite.atlas = atlas;
                }
            }
        }
    }

    void ShowLine(int lineIndex)
    {
        for (int i = 0; i < transform.childCount; i ++)
        {
            GameObject winninigLine = transform.GetChild(i).gameObject;
            winninigLine.SetActive(i == lineIndex - 1);
            var trailSprite = winninigLine.GetComponent<UISprite>();
            if (trailSprite != null && trailSprite.atlas == null)
            {
                Logger.Log("The UIAtlas of Winning line " + lineIndex + " should not be empty!");
            }    
        }    
    }

    /// <summary>
    /// Child i is visible when i + 1 is in linesIndex; lines {2, 5} turn on children 1 and 4.
    /// </summary>
    private void ShowLines(int[] linesIndex)
    {
        for (int i = 0; i < transform.childCount; i ++)
        {
            bool visible = Enumerable.Contains(linesIndex, i + 1);
            transform.GetChild(i).gameObject.SetActive(visible);
        }
    }

    private void HideAllLines()
    {
        for (int i = 0; i < transform.childCount; i ++)
        {
            transform.GetChild(i).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The array must be non-null; callers pass set differences from ToArray or a line's
    /// WinningIcons.
    /// </summary>
    private void SetDepth(UISprite[] wheelIcons, int depth)
    {
        foreach (UISprite wheelIcon in wheelIcons)
        {
            wheelIcon.depth = depth;
        }
    }

    /// <summary>
    /// On level index 1 this hands the icons to AnimationManager and starts the matching Level1Icon
    /// animation for each icon named exactly OBJECT2, OBJECT3 or OBJECT4; other levels do nothing.
    /// </summary>
    private void ShouldPlayLevelIconsAnimation(UISprite[] wheelIcons)
    {
         if (wheelIcons != null)
        {
            foreach (UISprite wheelIcon in wheelIcons)
            {
                string spriteName = wheelIcon.GetComponent<UISprite>().spriteName;
                switch (LevelManager.Instance.CurrentLevel.Index)
                {
                    case 1:
                        {
                          AnimationManager.Instance.winningSpriteGroup = wheelIcons;
                          if (spriteName == "OBJECT2")
                          {
                              AnimationManager.Instance.Level1IconBarAnimation();
                          }
                          else if (spriteName == "OBJECT3")
                          {
                              AnimationManager.Instance.Level1IconCasinoAnimation();
                          }
                          else if (spriteName == "OBJECT4")
                          {
                              AnimationManager.Instance.Level1IconStrickAnimation();
                          }
                          break;
                        }
                    default: break;
                }
            }
        }
    }


	/// <summary>
	/// Only level index 1 can return true: the first icon named exactly OBJECT5, OBJECT6 or OBJECT8
	/// is stored in animationSpriteName and ends the search. On that level winningSpriteGroup is
	/// set even when false is returned. Whole names are compared here, not prefixes.
	/// </summary>
	bool ShouldPlayIconsAnimation(UISprite[] WinningIcons)
    {
		// check the icon is special or not. We will change special icon to animation
		if(WinningIcons != null)
		{
			foreach (UISprite WinningIcon in WinningIcons)
	        {
	            string spriteName = WinningIcon.GetComponent<UISprite>().spriteName;
				switch(LevelManager.Instance.CurrentLevel.Index)
				{
					case 1:
					{
						AnimationManager.Instance.winningSpriteGroup = WinningIcons;
						if(spriteName == "OBJECT5")
						{
						   animationSpriteName = spriteName;
						   return true; 
						}
						else if(spriteName == "OBJECT6")
						{
							animationSpriteName = spriteName;
						   	return true; 
						}
						else if(spriteName == "OBJECT8")
						{
							animationSpriteName = spriteName;
						   	return true; 
						}
						break;
					}
					default : break;
				}
	        }
		}
		return false;
    }

    private IEnumerator ShowWinningLine()
    {
        // Line numbers are taken once for the all-lines display; the single-line loop rereads
        // WinningLines on every pass.
        int[] linesIndex = SpinResult.Instance.WinningLines.Select(line => line.LineIndex).ToArray();
        if (EpisodeConfiguration.Instance.ShowWinLineMaskEnable)
        {
            ShowLines(linesIndex);
        }

        if (winType == WinType.BigWin ||  winType == WinType.HugeWin)
        {
            yield return new WaitForSeconds(BigHugeWinAllLinesSwitchTime);    
        }
        else
        {
	        // With auto or free spin running and its animation turned off, every line is
	        // highlighted within one frame. Nothing here lowers the previous line's icons, so all
	        // winning icons end up raised and framed while preHighlightIcons holds only the last
	        // line's.
	        if((!AutoSpinManager.Instance.GetPlayAnimation() && AutoSpinManager.Instance.IsInAutoSpin())
		        || (!FreeSpinManager.Instance.GetPlayAnimation() && FreeSpinManager.Instance.IsInFreeSpin()))
	        {
		        foreach (WinningLine winningLine in SpinResult.Instance.WinningLines)
		        {
			        UISprite[] normalIcons = preHighlightIcons.Except(winningLine.WinningIcons).ToArray();
			        UISprite[] highlightIcons = winningLine.WinningIcons.Except(preHighlightIcons).ToArray();

			        FireworkManager.PlayFireworks(winningLine.WinningIcons);
			        SetDepth(highlightIcons, HighlightIconDepth);
			        IconManager.Instance.ShowIconFrames(highlightIcons);

			        preHighlightIcons = winningLine.WinningIcons.ToList();

			        if (OnUpdateWinMsg != null && !Global.CanShowNoticeInMessageBox)
			        {
				        OnUpdateWinMsg(winningLine);
			        }
		        }
	        }
	        yield return new WaitForSeconds(AllLinesSwitchTime);
        }

        // The loop below never ends by itself; only StopCoroutine from PlayWinningLineAnimation or
        // StopWinningLineAnimation ends it.
        if (mDisplaySingleLine)
        {
	        LineAnimationFinished = false;
            if (EpisodeConfiguration.Instance.ShowWinLineMaskEnable)
            {
                WinningMask.gameObject.SetActive(true);
            }

            WinningLine previousLine = null;
            DateTime breakWinningLineTime = DateTime.Now;
            while (true)
            {
                foreach (WinningLine winningLine in SpinResult.Instance.WinningLines)
                {
                    TimeSpan ts = DateTime.Now - breakWinningLineTime;

                    if (EpisodeConfiguration.Instance.ShowWinLineMaskEnable)
                    {
                        ShowLine(winningLine.LineIndex);
                    }

                    // Example: previous icons {A, B, C}, this line {B, C, D}: normalIcons {A} is
                    // lowered and unframed, highlightIcons {D} is raised and framed, and B and C
                    // are left as they are.
                    UISprite[] normalIcons = preHighlightIcons.Except(winningLine.WinningIcons).ToArray();
                    UISprite[] highlightIcons = winningLine.WinningIcons.Except(preHighlightIcons).ToArray();

                    // With a single winning line, previousLine matches from the second pass on, so
                    // its fireworks are not stopped before PlayFireworks runs again.
                    if (previousLine != winningLine)
                    {
                        FireworkManager.StopAllFireworks();
                    }

                    SetDepth(normalIcons, DefaultIconDepth);
                    IconManager.Instance.HideIconFrames(normalIcons);

                FireworkManager.PlayFireworks(winningLine.WinningIcons);
                    SetDepth(highlightIcons, HighlightIconDepth);
                    IconManager.Instance.ShowIconFrames(highlightIcons);

                    preHighlightIcons = winningLine.WinningIcons.ToList();

                    if (OnUpdateWinMsg != null && !Global.CanShowNoticeInMessageBox)
                    {
                        OnUpdateWinMsg(winningLine);
                    }

                    // play special icon animation
                    if (SpinResult.Instance.NeedPlayKingAnim(winningLine.LineIndex))
                    {
                        AnimClip kingAnimClip = AnimClip.None;
                        switch (LevelManager.Instance.CurrentLevel.Index)
                        {
                            case 1:
                                kingAnimClip = AnimClip.FeatherDust;
                                break;
                            case 9:
                                kingAnimClip = AnimClip.Level2Coin;
                                break;
                            case 2:
                                kingAnimClip = AnimClip.Level3Puppy;
                                break;
                            case 3:
                                kingAnimClip = AnimClip.Level4Banana;
                                break;
                            case 4:
                                kingAnimClip = AnimClip.Level5Lobster;
                                break;
                            case 5:
                                kingAnimClip = AnimClip.Level6Pirate;
                                break;
                            case 6:
                                kingAnimClip = AnimClip.Level7TurkeyLeg;
                                break;
                            case 7:
                                kingAnimClip = AnimClip.Level8Trophy;
                                break;
                            case 8:
                                kingAnimClip = AnimClip.Level9Ball;
                                break;
                            case 10:
                                kingAnimClip = AnimClip.Level10Poster;
                                break;
                                default : break;
                        }
                        bool isPause = true;
                        AnimationManager.Instance.PlayAnimation(kingAnimClip);
                        // Polls once per frame until AnimationManager reports no clip, then starts
                        // the idle clip; the line stays up for the whole king clip.
                        while (isPause)
                        {
                            if (AnimationManager.Instance.mAnimationClip == AnimClip.None)
                            {
                                AnimationManager.Instance.PlayAnimation(AnimClip.KingPuppyIdle);
                                isPause = false;
                            }
                            yield return null;
                        }
                    }
                    else if (ShouldPlayShadowAnimation(winningLine.WinningIcons))
                    {
                        // Two colour pulses one second apart, so this line stays up about two
                        // seconds instead of DisplayInterval.
                        for (int i = 0; i < 2; i++)
                        {
                            IconManager.Instance.PlayIconWheelColor(winningLine.WinningIcons, 0);
                            yield return new WaitForSeconds(1.0f);
                        }
                        ScaleAnimationGroup = winningLine.WinningIcons; 
				        IconManager.Instance.StopIconWheelAnimation(winningLine.WinningIcons);
				        IconManager.Instance.StopAllScalingIcons();
                    }
                    else if (ShouldPlayScaleAnimation(winningLine.WinningIcons))
                    {
                        for (int i = 0; i < 2; i++)
                        {
                            IconManager.Instance.PlayIconWheelScale(winningLine.WinningIcons, 0);
                            yield return new WaitForSeconds(1.0f);
                        }
                        ScaleAnimationGroup = winningLine.WinningIcons; 
				        IconManager.Instance.StopIconWheelAnimation(winningLine.WinningIcons);
				        IconManager.Instance.StopAllScalingIcons();
                    }
                    else if (ShouldPlayIconsAnimation(winningLine.WinningIcons))// Play the special icon animation
                    {
                        // Each level-1 animation plays twice: a fixed delay, then per-frame
                        // polling until isPlayingIconsAnimation is false, then 0.5 s. For OBJECT5
                        // that is at least 2 × (0.8 + 0.5) = 2.6 s.
                        switch (LevelManager.Instance.CurrentLevel.Index)
                        {
                            case 1:
                                {
                                    if (animationSpriteName == "OBJECT5")
                                    {
                                        for (int i = 0; i < 2; i++)
                                        {
                                            AnimationManager.Instance.Level1IconBarAnimation();
                                            yield return new WaitForSeconds(0.8f);
                                            while (true)
                                            {
                                                if (!AnimationManager.Instance.isPlayingIconsAnimation)
                                                {
                                                    break;
                                                }
                                                yield return null;
                                            }
                                            yield return new WaitForSeconds(0.5f);
                                        }
                                    }
                                    else if (animationSpriteName == "OBJECT6")
                                    {
                                        for (int i = 0; i < 2; i++)
                                        {
                                            AnimationManager.Instance.Level1IconCasinoAnimation();
                                            yield return new WaitForSeconds(1.2f);
                                            while (true)
                                            {
                                                if (!AnimationManager.Instance.isPlayingIconsAnimation)
                                                {
                                                    break;
                                                }
                                                yield return null;
                                            }
                                            yield return new WaitForSeconds(0.5f);
                                        }
                                    }
                                    else if (animationSpriteName == "OBJECT8")
                                    {
                                        for (int i = 0; i < 2; i++)
                                        {
                                            AnimationManager.Instance.Level1IconStrickAnimation();
                                            yield return new WaitForSeconds(0.7f);
                                            while (true)
                                            {
                                                if (!AnimationManager.Instance.isPlayingIconsAnimation)
                                                {
                                                    break;
                                                }
                                                yield return null;
                                            }
                                            yield return new WaitForSeconds(0.5f);
                                        }
                                    }
                                    animationSpriteName = String.Empty;
                                    break;
                                }
                            default: break;
                        }
                    }
                    else
                    {
                        yield return new WaitForSeconds(DisplayInterval);
                    }
                    previousLine = winningLine;
                }

                // End of a pass: notices are allowed from now on, which also stops OnUpdateWinMsg
                // on later passes, and the monetization notice is requested after every pass.
                Global.CanShowNoticeInMessageBox = true;
                MonetizationManager.Instance.ShowNoticeInMessageBox();
            
				LineAnimationFinished = true;
                // Yields before the next pass so an empty winning-line list cannot loop forever
                // within one frame.
                yield return null;
            
            }
        }
    }

	#endregion
}
