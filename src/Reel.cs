/*
 * Holds one reel strip and a stored position. ShuffleReel rotates the strip left so the entry at
 * the offset becomes index 0.
 */
using UnityEngine;

public class Reel
{
    private SlotsConstants.Symbols[] symbols;
    private int currentLocation;
    public int moveLength;

    /// <summary>
    /// Keeps the given array itself; ShuffleReel later swaps in a new array, leaving the caller's
    /// array unchanged.
    /// </summary>
    public Reel(SlotsConstants.Symbols[] reelSymbols)
    {
        symbols = reelSymbols;
    }

    public SlotsConstants.Symbols GetSymbolByKey(int key)
    {
        return symbols[key];
    }

    public int GetCurrentLocation()
    {
        return currentLocation;
    }

    public void SetCurrentLocation(int key)
    {
        currentLocation = key;
    }
    public SlotsConstants.Symbols[] GetSymbols()
    {
        return symbols;
    }

    /// <summary>
    /// Expects at least 32 symbols and keeps only 32. The offset is random in 0 to 31 unless given.
    /// With offset 3, old index 3 moves to 0 and old index 0 moves to 29.
    /// </summary>
    public void ShuffleReel(int indexNext = -1)
    {
        SlotsConstants.Symbols[] tempSymbols = new SlotsConstants.Symbols[32];
        if (indexNext.Equals(-1))
        {
            moveLength = Random.Range(0, 32);
        }
        else
        {
            moveLength = indexNext;
        }
        
        for (int i = 0; i < 32; ++i)
        {
            tempSymbols[i] = symbols[(i + moveLength) % 32];
        }
        symbols = tempSymbols;
    }
    public string GetSymbolsList()
    {
        string symbolsList = string.Empty;
        for (int i = 0; i < symbols.Length; ++i)
        {
            symbolsList += (int)symbols[i] + ", ";
        }
        return symbolsList;
    }
}
