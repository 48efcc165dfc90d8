using System;
using UnityEngine;

/// <summary>
/// Runs a chosen number of spins one after another through the game's own spin handler
/// (MainGameController.SpinBtnClickHandler, handed over in init). SetAutoSpinNum starts the first
/// spin; TableController asks NeedPlayAutoSpin/PlayAutoSpin for the next one each time a spin's
/// presentation ends. Built like FreeSpinManager.
/// </summary>
public class AutoSpinManager : MonoBehaviour
{
    public static AutoSpinManager Instance;

    private Action<bool> spinBtnClick;

    /// <summary>
    /// Static like FreeSpinManager's, so the "play animations" choice lasts for the session.
    /// </summary>
    private static bool isShouldPlayAnimation = true;

    /// <summary>
    /// Static like FreeSpinManager's count, so a run outlives this instance: a bonus game reloads
    /// MainGame, and TableController resumes the run from the new instance.
    /// </summary>
    private static int leftAutoSpinTimes = 0;
    private static bool inAutoSpin = false;
    private static bool isLastAutoSpin = false;

    void Awake()
    {
        Instance = this;
    }

    public void init(Action<bool> spinBtnClick)
    {
        this.spinBtnClick = spinBtnClick;
    }

    public void SetPlayAnimation(bool value)
    {
        isShouldPlayAnimation = value;
    }

    public bool GetPlayAnimation()
    {
        return isShouldPlayAnimation;
    }

    /// <summary>
    /// Starts a run of autoSpinNum spins: shows the count, then plays the first spin at once.
    /// </summary>
    public void SetAutoSpinNum(int autoSpinNum)
    {
        leftAutoSpinTimes = autoSpinNum;
        inAutoSpin = true;
        isLastAutoSpin = false;
        Global.isStopAuto = false;

        DownMenu.Instance.SetStopAutoBtnEnabled(true);
        DownMenu.Instance.autoSpinPanel.SetActive(true);
        DownMenu.Instance.UpdateAutoSpinCount(leftAutoSpinTimes);

        PlayAutoSpin();
    }

    /// <summary>
    /// True while spins of the run remain. Once the last spin has been presented the run is over,
    /// so the flags are cleared here and a later manual spin is not taken for an auto spin.
    /// </summary>
    public bool NeedPlayAutoSpin()
    {
        if (leftAutoSpinTimes == 0)
        {
            inAutoSpin = false;
            isLastAutoSpin = false;
        }
        return inAutoSpin && leftAutoSpinTimes > 0 && !Global.isStopAuto;
    }

    /// <summary>
    /// Plays the next spin of the run and shows the stop button, also in the MainGame a bonus game
    /// reloads. The label shows the spins left after this one. A spin the player cannot pay for
    /// ends the run; the spin handler then shows the run-out-of-chips notice.
    /// </summary>
    public void PlayAutoSpin()
    {
        if (leftAutoSpinTimes <= 0 || spinBtnClick == null)
        {
            return;
        }

        if (GamePlayer.Instance.GetTotalCurrentCredits() < DownMenu.SelectedBetNum * 30)
        {
            StopAutoSpin();
        }
        else
        {
            leftAutoSpinTimes--;
            isLastAutoSpin = leftAutoSpinTimes == 0;
            DownMenu.Instance.SetStopAutoBtnVisible(true);
            DownMenu.Instance.UpdateAutoSpinCount(leftAutoSpinTimes);
        }
        spinBtnClick(false);
    }

    public bool IsInAutoSpin()
    {
        return inAutoSpin;
    }

    public bool IsLastAutoSpin()
    {
        return isLastAutoSpin;
    }

    /// <summary>
    /// Ends the run at once; a spin already rolling finishes as a manual spin.
    /// </summary>
    public void StopAutoSpin()
    {
        leftAutoSpinTimes = 0;
        inAutoSpin = false;
        isLastAutoSpin = false;
        Global.isStopAuto = true;
        DownMenu.Instance.SetStopAutoBtnVisible(false);
    }
}
