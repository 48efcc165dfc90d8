/*
 * Bundles one level's grade settings: bet ranges, bonuses, rewards, unlock, auto options,
 * experience needed and progress.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// As a struct, a default Grade has both lists null.
/// </summary>
public struct Grade
{
    public int Level;
    public int AchievedEpisode;

    public List<int> BetRangeList;

    public int HourlyBonus;
    public int LevelUpRewards;
    public int LevelUpGems;

    public UnlockItem UnlockItem;

    public List<int> AutoOptionList;

    public int ActiveAutoAmount;

    public int ExperienceToNextLevel;

    public float Progress;
}
