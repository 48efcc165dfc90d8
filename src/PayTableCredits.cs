/*
 * Computes the coin payout of one five-symbol payline and flags which symbols paid. A pay table is
 * chosen from the return rate of User.Slots and stored in the shared static symbolPayRate. Row 0
 * scores runs of WILDs, and rows 1 up to the last row score runs of that symbol with WILD
 * substituting. Column i holds the payout for a run of 5 - i symbols counted from the left, and a
 * zero ends the row. Only the highest payout survives; each time a higher one is found, all five
 * iSPaySymbol flags are rewritten, and they are never cleared when nothing pays.
 */
using UnityEngine;

public class PayTable
{
    /// <summary>
    /// Overwritten on every GetCredit call, so it reflects the table of the most recent evaluation.
    /// </summary>
    public static int[,] symbolPayRate;

    /// <summary>
    /// Reads symbols[0] to symbols[4], so the array needs at least five entries, and each table row
    /// needs at least four columns.
    /// </summary>
    public static int GetCredit(PayLine.PayLineSymbol[] symbols)
    {
        int maxCoins = 0;
        SlotsConstants.Symbols oneSymbol = symbols[0].symbol;
        SlotsConstants.Symbols twoSymbol = symbols[1].symbol;
        SlotsConstants.Symbols threeSymbol = symbols[2].symbol;
        SlotsConstants.Symbols fourSymbol = symbols[3].symbol;
        SlotsConstants.Symbols fiveSymbol = symbols[4].symbol;

        if (User.Slots.GetReturnRate().Equals(SlotsConstants.ReturnRateEnum.BESTFRIENDS_Rate80) || User.Slots.GetReturnRate().Equals(SlotsConstants.ReturnRateEnum.BESTFRIENDS_Rate80NFS))
        {
            symbolPayRate = SlotsConstants.symbolPayRate_BestFriend;
        }
        else if (User.Slots.GetReturnRate().Equals(SlotsConstants.ReturnRateEnum.JUNGLEFORAGER_Rate80) || User.Slots.GetReturnRate().Equals(SlotsConstants.ReturnRateEnum.JUNGLEFORAGER_Rate80NFS))
        {
            symbolPayRate = SlotsConstants.symbolPayRate_JungleForager;
        }
        else
        {
            symbolPayRate = SlotsConstants.symbolPayRate;
        }


        //firstly determine mixed number
        int symbolIndex = 0;
        // WILD will be like  AABCCD aabccd
        for (int i = 0; i < 4; i++)
        {
            //if zero means over 
            int payTableValue = symbolPayRate[symbolIndex, i];
            // A zero marks that shorter runs pay nothing in this row, so the remaining columns are
            // skipped.
            if (payTableValue == 0)
            {
                break;
            }
            //Die to it does not have the same number and has the same number times, so have to use i == 1,  i==2,i ==3 
            if (i == 0 && oneSymbol == SlotsConstants.Symbols.WILD && twoSymbol == SlotsConstants.Symbols.WILD && threeSymbol == SlotsConstants.Symbols.WILD && fourSymbol == SlotsConstants.Symbols.WILD && fiveSymbol == SlotsConstants.Symbols.WILD)
            {
                // Five WILDs use column 0 of row 0; the second loop may still find a larger
                // five-of-a-kind, since all-WILD matches every row there.
                int currentPayTableValue = symbolPayRate[symbolIndex, i];
                if (currentPayTableValue > maxCoins)
                {
                    maxCoins = currentPayTableValue;
                    //need to be light
                    symbols[0].iSPaySymbol = true;
                    symbols[1].iSPaySymbol = true;
                    symbols[2].iSPaySymbol = true;
                    symbols[3].iSPaySymbol = true;
                    symbols[4].iSPaySymbol = true;
                }
            }

            //AABCCD
            if (i == 1 && oneSymbol == SlotsConstants.Symbols.WILD
                && twoSymbol == SlotsConstants.Symbols.WILD
                && threeSymbol == SlotsConstants.Symbols.WILD
                && fourSymbol == SlotsConstants.Symbols.WILD
                && fiveSymbol != SlotsConstants.Symbols.WILD && (fiveSymbol == SlotsConstants.Symbols.BONUS || fiveSymbol == SlotsConstants.Symbols.SCATTER ||
                symbolPayRate[(int)fiveSymbol, 0] <= symbolPayRate[0, 1])
            )
            {
                // Four leading WILDs count as a WILD run only when the fifth symbol is BONUS,
                // SCATTER or a symbol whose five-run pays no more than four WILDs. For example, if
                // five of X paid 500 and four WILDs 200, WWWWX is skipped here and the second loop
                // pays 500 for X.
                int currentPayTableValue = symbolPayRate[symbolIndex, i];
                if (currentPayTableValue > maxCoins)
                {
                    maxCoins = currentPayTableValue;
                    //need to be light
                    symbols[0].iSPaySymbol = true;
                    symbols[1].iSPaySymbol = true;
                    symbols[2].iSPaySymbol = true;
                    symbols[3].iSPaySymbol = true;
                    symbols[4].iSPaySymbol = false;
                }
            }

            //aabccd
            if (i == 2 && oneSymbol == SlotsConstants.Symbols.WILD
                && twoSymbol == SlotsConstants.Symbols.WILD
                && threeSymbol == SlotsConstants.Symbols.WILD && fourSymbol != SlotsConstants.Symbols.WILD)
            {

                // Three leading WILDs pay as a WILD run when the fourth symbol's four-run pays no
                // more than three WILDs, and, if the fifth repeats the fourth, its five-run pays
                // no more either.
                if (fourSymbol != SlotsConstants.Symbols.BONUS && fourSymbol != SlotsConstants.Symbols.SCATTER && symbolPayRate[(int)fourSymbol, 1] <= symbolPayRate[0, 2])
                {
                
                    if (fiveSymbol != fourSymbol ||
                    (fiveSymbol == fourSymbol && symbolPayRate[(int)fiveSymbol, 0] <= symbolPayRate[0, 2]))
                    {
                        int currentPayTableValue = symbolPayRate[symbolIndex, i];
                        if (currentPayTableValue > maxCoins)
                        {
                            maxCoins = currentPayTableValue;
                            //need to be light
                            symbols[0].iSPaySymbol = true;
                            symbols[1].iSPaySymbol = true;
                            symbols[2].iSPaySymbol = true;
                            symbols[3].iSPaySymbol = false;
                            symbols[4].iSPaySymbol = false;
                        }

                    }
                }

                // A BONUS or SCATTER in the fourth position accepts the three-WILD run without a
                // table lookup.
                if (fourSymbol == SlotsConstants.Symbols.BONUS || fourSymbol == SlotsConstants.Symbols.SCATTER)
                {
                    int currentPayTableValue = symbolPayRate[symbolIndex, i];
                    if (currentPayTableValue > maxCoins)
                    {
                        maxCoins = currentPayTableValue;
                        //need to be light
                        symbols[0].iSPaySymbol = true;
                        symbols[1].iSPaySymbol = true;
                        symbols[2].iSPaySymbol = true;
                        symbols[3].iSPaySymbol = false;
                        symbols[4].iSPaySymbol = false;
                    }
                }
            }

            //AAbcCd
            if (i == 3 && oneSymbol == SlotsConstants.Symbols.WILD
                && twoSymbol == SlotsConstants.Symbols.WILD
                && threeSymbol != SlotsConstants.Symbols.WILD
                && threeSymbol != SlotsConstants.Symbols.BONUS &&
                threeSymbol != SlotsConstants.Symbols.SCATTER &&
                symbolPayRate[(int)threeSymbol, 2] <= symbolPayRate[0, 3] && (fourSymbol != threeSymbol
                || (fourSymbol == threeSymbol && symbolPayRate[(int)fourSymbol, 1] <= symbolPayRate[0, 3])))
            {
                // Two leading WILDs pay when the third symbol is an ordinary symbol whose
                // three-run pays no more than two WILDs, and a repeat in the fourth position pays
                // no more as a four-run.
                int currentPayTableValue = symbolPayRate[symbolIndex, i];
                if (currentPayTableValue > maxCoins)
                {
                    maxCoins = currentPayTableValue;
                    //need to be light
                    symbols[0].iSPaySymbol = true;
                    symbols[1].iSPaySymbol = true;
                    symbols[2].iSPaySymbol = false;
                    symbols[3].iSPaySymbol = false;
                    symbols[4].iSPaySymbol = false;
                }
            }
        }

        //Random number comparison
        for (symbolIndex = 1; symbolIndex < symbolPayRate.GetUpperBound(0) + 1; symbolIndex++)
        {
            // The row index is cast to the symbol being tested. GetUpperBound(0) + 1 is the row
            // count, so every row after the WILD row is tried.
            for (int i = 0; i < 4; i++)
            {
                int payTableValue = symbolPayRate[symbolIndex, i];
                if (payTableValue == 0)
                {
                    break;
                }
                //firstly detetmine whether it have a line then see whether the next number is the same
                //one symbol no matter whether it is the same number of times, there must be a line, as long as the next number is the same or next number is 0
                if (i == 0) {
                    //to five , one can generater result, one or one line can have result
                    if ((oneSymbol == SlotsConstants.Symbols.WILD || oneSymbol == (SlotsConstants.Symbols)symbolIndex)
                        && (twoSymbol == SlotsConstants.Symbols.WILD || twoSymbol == (SlotsConstants.Symbols)symbolIndex)
                        && (threeSymbol == SlotsConstants.Symbols.WILD || threeSymbol == (SlotsConstants.Symbols)symbolIndex)
                        && (fourSymbol == SlotsConstants.Symbols.WILD || fourSymbol == (SlotsConstants.Symbols)symbolIndex)
                        && (fiveSymbol == SlotsConstants.Symbols.WILD || fiveSymbol == (SlotsConstants.Symbols)symbolIndex)
                        )
                    {
                        // Each of the five positions is either WILD or this row's symbol.
                        int currentPayTableValue = symbolPayRate[symbolIndex, i];
                        if (currentPayTableValue > maxCoins)
                        {
                            maxCoins = currentPayTableValue;
                            //need to be light
                            symbols[0].iSPaySymbol = true;
                            symbols[1].iSPaySymbol = true;
                            symbols[2].iSPaySymbol = true;
                            symbols[3].iSPaySymbol = true;
                            symbols[4].iSPaySymbol = true;
                        }
                    }
                }

				//AABCC
                if (i == 1) {
                    if ((oneSymbol == SlotsConstants.Symbols.WILD || oneSymbol == (SlotsConstants.Symbols)symbolIndex)
                        && (twoSymbol == SlotsConstants.Symbols.WILD || twoSymbol == (SlotsConstants.Symbols)symbolIndex)
                        && (threeSymbol == SlotsConstants.Symbols.WILD || threeSymbol == (SlotsConstants.Symbols)symbolIndex)
                        && (fourSymbol == SlotsConstants.Symbols.WILD || fourSymbol == (SlotsConstants.Symbols)symbolIndex)
                        && (fiveSymbol != SlotsConstants.Symbols.WILD && fiveSymbol != (SlotsConstants.Symbols)symbolIndex)
                        )
                    {
                        // Exactly four from the left: the fifth must be neither WILD nor this
                        // symbol, or the run would be scored at column 0 instead.
                        int currentPayTableValue = symbolPayRate[symbolIndex, i];
                        if (currentPayTableValue > maxCoins)
                        {
                            maxCoins = currentPayTableValue;
                            //need to be light
                            symbols[0].iSPaySymbol = true;
                            symbols[1].iSPaySymbol = true;
                            symbols[2].iSPaySymbol = true;
                            symbols[3].iSPaySymbol = true;
                            symbols[4].iSPaySymbol = false;
                        }
                    }
                }
                //AABCD
                if (i == 2) {
                    if ((oneSymbol == SlotsConstants.Symbols.WILD || oneSymbol == (SlotsConstants.Symbols)symbolIndex)
                        && (twoSymbol == SlotsConstants.Symbols.WILD || twoSymbol == (SlotsConstants.Symbols)symbolIndex)
                        && (threeSymbol == SlotsConstants.Symbols.WILD || threeSymbol == (SlotsConstants.Symbols)symbolIndex)
                        && (fourSymbol != SlotsConstants.Symbols.WILD && fourSymbol != (SlotsConstants.Symbols)symbolIndex))
                    {
                        // Three from the left with a different fourth symbol; e.g. WILD, X, X, Y
                        // on row X pays column 2 of that row.
                        int currentPayTableValue = symbolPayRate[symbolIndex, i];
                        if (currentPayTableValue > maxCoins)
                        {
                            maxCoins = currentPayTableValue;
                            //need to be light
                            symbols[0].iSPaySymbol = true;
                            symbols[1].iSPaySymbol = true;
                            symbols[2].iSPaySymbol = true;
                            symbols[3].iSPaySymbol = false;
                            symbols[4].iSPaySymbol = false;
                        }
                    }
                }
                //AAbcde
                if (i == 3) {
                    if ((oneSymbol == SlotsConstants.Symbols.WILD || oneSymbol == (SlotsConstants.Symbols)symbolIndex)
                        && (twoSymbol == SlotsConstants.Symbols.WILD || twoSymbol == (SlotsConstants.Symbols)symbolIndex)
                        && (threeSymbol != SlotsConstants.Symbols.WILD)
						&& (threeSymbol != (SlotsConstants.Symbols)symbolIndex))
                    {
                        // Two from the left, ended by a third symbol that is neither WILD nor this
                        // symbol.
                        int currentPayTableValue = symbolPayRate[symbolIndex, i];
                        if (currentPayTableValue > maxCoins)
                        {
                            maxCoins = currentPayTableValue;
                            //need to be light
                            symbols[0].iSPaySymbol = true;
                            symbols[1].iSPaySymbol = true;
                            symbols[2].iSPaySymbol = false;
                            symbols[3].iSPaySymbol = false;
                            symbols[4].iSPaySymbol = false;
                        }
                    }
                }
            }
        }
        // 0 when no run pays; the caller receives coins per unit bet.
        return maxCoins;
    }
}
