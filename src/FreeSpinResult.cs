/// <summary>
/// SCATTER symbols on the 5x3 grid (Slots.GetFreeSpinSymbol). freeSpinSymbolCnt counts this spin's
/// scatters, freeSpinTotalCnt the account's collected total (GamePlayer.GetFreeSpinResult), and
/// freeSymbolPosition holds one {reel, row} pair per SCATTER, null when there is none.
/// </summary>
public class FreeSpinResult
{
    public int freeSpinSymbolCnt;

    public int freeSpinTotalCnt;

    public int[][] freeSymbolPosition;
}
