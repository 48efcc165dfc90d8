/*
 * Data holders for one payline's symbols, payout and win flag, and for a set of paylines.
 */
using UnityEngine;



public class PayLine {
    public class PayLineSymbol
    {
        public SlotsConstants.Symbols symbol;
        public bool iSPaySymbol;
    }

    public int lineNo;
    public int winCoins;
    public PayLineSymbol[] symbols;
    public bool isWin;
}

public class PayLineResult {
    public PayLine[] payLineResults;
}
