using System;
using System.Collections.Generic;

/// <summary>
/// Auto-spin choices per player level (GradeSettings.cs): the five spin counts shown come from the
/// level's AutoOptionPatternIndex band, and the first ActiveAutoAmount of them, rising at each
/// MaxTurningLevel, can be clicked. Both grow at the levels that unlock MaxAutoSpin.
/// </summary>
public class AutoOptionScope
{
    /// <summary>
    /// One row of five counts per AutoOptionPatternIndex value.
    /// </summary>
    private static readonly int[][] AutoOptions =
    {
        new int[] { 10, 20, 30, 50, 100 },      // Level1To44
        new int[] { 10, 20, 50, 100, 200 },     // Level45To54
        new int[] { 20, 50, 100, 200, 300 },    // Level55To64
        new int[] { 20, 50, 100, 200, 500 },    // Level65To74
        new int[] { 50, 100, 200, 300, 500 },   // Level75To84
        new int[] { 50, 100, 200, 500, 1000 },  // Level85To94
        new int[] { 100, 200, 500, 1000, 2000 } // Level95To99
    };

    public List<int> GetAutoOption(int level)
    {
        AutoOptionPatternIndex pattern = level < 45
            ? AutoOptionPatternIndex.Level1To44
            : (AutoOptionPatternIndex)Math.Min((level - 35) / 10, (int)AutoOptionPatternIndex.Level95To99);
        return new List<int>(AutoOptions[(int)pattern]);
    }

    public int GetActiveOptionAmount(int level)
    {
        if (level <= (int)MaxTurningLevel.Turning1)
        {
            return (int)ActiveAutoAmount.Num1;
        }
        if (level <= (int)MaxTurningLevel.Turning2)
        {
            return (int)ActiveAutoAmount.Num2;
        }
        if (level <= (int)MaxTurningLevel.Turning3)
        {
            return (int)ActiveAutoAmount.Num3;
        }
        if (level <= (int)MaxTurningLevel.Turning4)
        {
            return (int)ActiveAutoAmount.Num4;
        }
        return (int)ActiveAutoAmount.Num5;
    }
}
