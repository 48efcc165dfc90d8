/*
 * Decides from the current level's index whether the win-line mask is shown, and stores the answer
 * in the public ShowWinLineMaskEnable flag, which other code can read through the static Instance.
 * Start builds an eight-entry flag table for the level and applies entry 1 of it. Odd levels 1 to
 * 9 enable the mask; even levels 2 to 10 disable it.
 */
using UnityEngine;
using System;

public class EpisodeConfiguration : MonoBehaviour
{
    public static EpisodeConfiguration Instance;
    /// <summary>
    /// Stays true until Start runs, so anything that reads it earlier sees true.
    /// </summary>
    public Boolean ShowWinLineMaskEnable = true;

    void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start()
    {
        InitEpisodeSpinConfiguration();
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void InitEpisodeSpinConfiguration()
    {
        // Levels outside 1 to 10 match no case and keep this all-false array, so the mask ends up
        // disabled for them.
        var TempWinLineConf = new bool[8];

        // Switch On the Level, decides what should be show boolean you want
        switch (LevelManager.Instance.CurrentLevel.Index)
        {
            case 1:
                TempWinLineConf = new bool[]{ true, true, true, true, true, true, true, true };            
                break;
            case 2:
                TempWinLineConf = new bool[]{ false, false, false, false, false, false, false, false };
                break;
            case 3:
                TempWinLineConf = new bool[]{ true, true, true, true, true, true, true, true };
                break;
            case 4:
                TempWinLineConf = new bool[]{ false, false, false, false, false, false, false, false };
                break;
            case 5:
                TempWinLineConf = new bool[]{ true, true, true, true, true, true, true, true };
                break;
            case 6:
                TempWinLineConf = new bool[]{ false, false, false, false, false, false, false, false };
                break;
            case 7:
                TempWinLineConf = new bool[]{ true, true, true, true, true, true, true, true };
                break;
            case 8:
                TempWinLineConf = new bool[]{ false, false, false, false, false, false, false, false };
                break;
            case 9:
                TempWinLineConf = new bool[]{ true, true, true, true, true, true, true, true };
                break;
            case 10:
                TempWinLineConf = new bool[]{ false, false, false, false, false, false, false, false };     

                break;
        }

        // Only position 1 of the table is applied; the other seven entries are walked but match no
        // case.
        for (int i = 0; i < TempWinLineConf.Length; i++)
        {
            //you can set the different value to a different configurator
            switch (i)
            {
                case 1:
                    ShowWinLineMask(TempWinLineConf[i]);                
                    break;
            }   
        }
    }

    private void ShowWinLineMask(bool value)
    {
        this.ShowWinLineMaskEnable = value;
    }
    
}
