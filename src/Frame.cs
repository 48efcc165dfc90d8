/*
 * Describes one animation frame: a sprite name, optional words, words keyed by symbol and an
 * optional callback. UpdateDuration counts calls and returns true on the call that reaches the
 * frame's duration, then restarts the count.
 */
using System;
using System.Collections.Generic;

public class Frame
{
    private int mDuration;
    private int mCurrentDuration;
	
	private Action mAction = null;
	
	private Dictionary<SlotsConstants.Symbols,string> mSymbolWordsList = null;

    public Frame(string spriteName, string words = "", int duration = 1, Action action = null)
    {
        SpriteName = spriteName;
        Words = words;
        mDuration = duration;
		mAction = action;
		
		mSymbolWordsList = new Dictionary<SlotsConstants.Symbols, string>();
    }
	
    private Frame()
    {
		
    }
    public string SpriteName { get; private set; }
	
    public string Words { get; private set; }
	
	public bool HasSymbolWords{ get; private set; }
	
	public bool IsSymbolWordsPositionFixed { get; private set; }
	
	/// <summary>
	/// Replaces any existing entry for the symbol. The position flag is shared by all symbols, so
	/// the last call sets it. Returns this so calls can be chained.
	/// </summary>
	public Frame SetSymbolWords(SlotsConstants.Symbols symbol, string words, bool isPositionFixed = true)
	{
		if(mSymbolWordsList.ContainsKey(symbol))
		{
			mSymbolWordsList.Remove(symbol);
		}
		mSymbolWordsList.Add(symbol, words);
		IsSymbolWordsPositionFixed = isPositionFixed;
		HasSymbolWords = true;
		return this;
	}
	
	public string GetSymbolWords(SlotsConstants.Symbols symbol)
	{
		string symbolWords = string.Empty;
		if(mSymbolWordsList.ContainsKey(symbol))
		{
			symbolWords = mSymbolWordsList[symbol];
		}
		return symbolWords;
	}
	
	public void ExecuteAction()
	{
		if(mAction != null)
		{
			mAction();
		}
	}

    public bool UpdateDuration()
    {
        bool isEnd = false;
        mCurrentDuration++;
        // With a duration of 3, successive calls return false, false, true, and the cycle then
        // repeats.
        if (mCurrentDuration == mDuration)
        {
            isEnd = true;
            mCurrentDuration = 0;
        }
        return isEnd;
    }
}
