/// <summary>
/// Three or more BONUS symbols on the 5x3 grid (Slots.GetBonusSymbol). bonusPosition holds one
/// {reel, row} pair per BONUS cell and stays null on an empty result.
/// </summary>
public class BonusResult
{
    public bool winBonus;

    public int[][] bonusPosition;
}
