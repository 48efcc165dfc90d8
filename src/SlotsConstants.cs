/// <summary>
/// Slot data: symbols, return-rate choices, reel strips, pay tables, pay lines and large icons.
/// A reel-strip table has one row per reel (5) of 32 stops, each a Symbols value. BONUS sits on
/// reels 2-4 and a single SCATTER on reel 4; an NFS ("no free spin") table is its strip with the
/// SCATTER turned into a low symbol. The 200 tables carry more WILDs and high symbols than the 80 ones
/// (line return at bet 1 per line: about 1.8 against 0.72).
/// </summary>
public static class SlotsConstants
{
    /// <summary>
    /// Values index the pay rows (WILD..OBJECT8) and the sprite names, so keep this order.
    /// </summary>
    public enum Symbols
    {
        /// <summary>
        /// Row 0 of each pay table and the top pay: five from reel 1 pay 1000 per line at bet 1,
        /// and a run of only two already pays 2.
        /// </summary>
        WILD = 0,
        /// <summary>
        /// Five pay 500 in the default table but 300 in symbolPayRate_JungleForager, the episode
        /// where OBJECT1 is the 2x2 large icon.
        /// </summary>
        OBJECT1 = 1,
        /// <summary>
        /// The 2x2 large icon of two LARGE_ICON_DEFINITION entries, episodes 6 and 8, and the last
        /// symbol whose pay row still pays a run of two.
        /// </summary>
        OBJECT2 = 2,
        /// <summary>
        /// The 2x1 large icon of episode 6. From this row down, the run-of-two column is 0, which
        /// ends the row, so a run needs three symbols: three OBJECT3 pay 20 per line at bet 1.
        /// </summary>
        OBJECT3 = 3,
        /// <summary>
        /// Pays 200, 50 and 10 for runs of five, four and three. It is the last row above the four
        /// low rows that share one pay.
        /// </summary>
        OBJECT4 = 4,
        /// <summary>
        /// OBJECT5 to OBJECT8 share the pay row 50, 20, 2, so swapping one for another on a strip
        /// leaves line pays unchanged. The NFS tables put OBJECT7 or OBJECT8 where SCATTER stood.
        /// </summary>
        OBJECT5 = 5,
        OBJECT6 = 6,
        OBJECT7 = 7,
        OBJECT8 = 8,
        /// <summary>
        /// Has no pay row: symbolPayRate ends at index 8, so indexing it with BONUS (9) or SCATTER
        /// (10) throws IndexOutOfRangeException. In the reel tables BONUS shows up only on reels
        /// 2-4.
        /// </summary>
        BONUS = 9,
        /// <summary>
        /// The highest value, 10. Every stop in the reel tables must stay within 0-10 so that it
        /// casts to a defined Symbols value.
        /// </summary>
        SCATTER = 10,
    }

    /// <summary>
    /// One member per reel-strip table (Slots.InitReels).
    /// </summary>
    public enum ReturnRateEnum
    {
        /// <summary>
        /// The members take 0, 1, 2 and so on in written order, from Rate200 = 0 to
        /// HARDSHIP_Rate80NFS = 24. Adding a member anywhere but at the end renumbers every member
        /// after it.
        /// </summary>
        Rate200,
        Rate80,
        /// <summary>
        /// Each base NFS member sits two after its rate (Rate200 0 gives 2, Rate80 1 gives 3),
        /// while from KINGSCASINO on each NFS member directly follows its rate. No single offset
        /// maps a rate to its NFS twin.
        /// </summary>
        Rate200NFS,
        Rate80NFS,
        MiddleReturnRate,
        /// <summary>
        /// KINGSCASINO is the only episode with a 200 pair; every episode after it has only Rate80
        /// and Rate80NFS.
        /// </summary>
        KINGSCASINO_Rate200,
        KINGSCASINO_Rate200NFS,
        KINGSCASINO_Rate80,
        KINGSCASINO_Rate80NFS,
        /// <summary>
        /// From here on, each episode takes two consecutive values, base then NFS: BESTFRIENDS 9
        /// and 10, and so on to HARDSHIP 23 and 24.
        /// </summary>
        BESTFRIENDS_Rate80,
        BESTFRIENDS_Rate80NFS,
        JUNGLEFORAGER_Rate80,
        JUNGLEFORAGER_Rate80NFS,
        DEEPOCEAN_Rate80,
        DEEPOCEAN_Rate80NFS,
        PIRATES_Rate80,
        PIRATES_Rate80NFS,
        DREAMFEAST_Rate80,
        DREAMFEAST_Rate80NFS,
        MILLIONAIRES_Rate80,
        MILLIONAIRES_Rate80NFS,
        BEACHVACATION_Rate80,
        BEACHVACATION_Rate80NFS,
        HARDSHIP_Rate80,
        HARDSHIP_Rate80NFS,
    }

    /// <summary>
    /// WILD stands at 4 of the 32 stops on every reel, one in eight. If each stop is equally
    /// likely, five WILDs along one line come up with chance (4/32)^5 = 1/32768. At 1000 each, that
    /// adds about 0.03 credits per line per spin. BONUS has 2, 3 and 2 stops on reels 2-4, and
    /// SCATTER is reel 4 stop 18.
    /// </summary>
    public static readonly int[,] RETURN_REEL_DISTRIBUTION_200 =
    {
        { 4, 0, 4, 5, 8, 6, 5, 8, 6, 2, 8, 5, 8, 7, 0, 3, 4, 8, 0, 7, 1, 8, 1, 5, 7, 2, 3, 0, 3, 6, 7, 6 },
        { 6, 2, 0, 8, 6, 3, 7, 8, 3, 7, 4, 7, 5, 9, 8, 4, 7, 1, 5, 4, 2, 6, 5, 0, 3, 5, 0, 8, 6, 1, 9, 0 },
        { 3, 1, 7, 8, 5, 7, 3, 9, 0, 3, 8, 1, 2, 5, 9, 0, 8, 4, 6, 4, 6, 7, 8, 5, 0, 8, 2, 9, 0, 4, 6, 7 },
        { 4, 5, 6, 2, 7, 9, 2, 0, 3, 1, 3, 4, 5, 7, 8, 1, 4, 6, 10, 3, 8, 6, 9, 0, 6, 8, 5, 0, 8, 7, 0, 5 },
        { 7, 8, 5, 4, 7, 6, 3, 8, 3, 6, 5, 8, 0, 2, 7, 8, 0, 4, 8, 3, 6, 5, 8, 4, 7, 0, 1, 2, 6, 1, 0, 5 }
    };

    /// <summary>
    /// WILD stands at 3, 2, 3, 2 and 2 stops on reels 1-5. Five WILDs on a line then come up with
    /// chance 72/32^5, about 1 in 466,000, worth about 0.002 per line against 0.03 in the 200
    /// table. BONUS keeps its 2, 3 and 2 stops, and SCATTER is reel 4 stop 6.
    /// </summary>
    public static readonly int[,] RETURN_REEL_DISTRIBUTION_80 =
    {
        { 5, 0, 7, 6, 5, 7, 2, 5, 1, 8, 4, 2, 8, 3, 6, 8, 5, 6, 8, 0, 7, 6, 7, 4, 8, 6, 8, 3, 7, 0, 5, 7 },
        { 5, 9, 8, 5, 6, 4, 7, 8, 9, 6, 5, 2, 3, 8, 6, 7, 4, 7, 5, 6, 0, 7, 8, 7, 8, 5, 3, 8, 0, 1, 6, 7 },
        { 8, 5, 6, 4, 5, 3, 0, 2, 5, 7, 8, 2, 6, 0, 7, 6, 0, 3, 8, 3, 4, 9, 7, 8, 6, 9, 5, 4, 7, 8, 1, 9 },
        { 8, 6, 9, 6, 5, 6, 10, 3, 7, 5, 1, 0, 8, 5, 8, 5, 8, 3, 8, 4, 7, 6, 4, 2, 7, 8, 9, 0, 7, 5, 7, 6 },
        { 0, 6, 7, 3, 6, 7, 4, 8, 5, 7, 5, 1, 8, 4, 6, 0, 2, 8, 3, 7, 4, 5, 8, 6, 7, 8, 6, 3, 4, 5, 4, 5 }
    };

    /// <summary>
    /// Matches RETURN_REEL_DISTRIBUTION_200 except at reel 4 stop 18, where SCATTER (10) became
    /// OBJECT8 (8). The BONUS stops stay, and only lines through that one stop can score
    /// differently.
    /// </summary>
    public static readonly int[,] RETURN_REEL_DISTRIBUTION_200_NFS =
    {
        { 4, 0, 4, 5, 8, 6, 5, 8, 6, 2, 8, 5, 8, 7, 0, 3, 4, 8, 0, 7, 1, 8, 1, 5, 7, 2, 3, 0, 3, 6, 7, 6 },
        { 6, 2, 0, 8, 6, 3, 7, 8, 3, 7, 4, 7, 5, 9, 8, 4, 7, 1, 5, 4, 2, 6, 5, 0, 3, 5, 0, 8, 6, 1, 9, 0 },
        { 3, 1, 7, 8, 5, 7, 3, 9, 0, 3, 8, 1, 2, 5, 9, 0, 8, 4, 6, 4, 6, 7, 8, 5, 0, 8, 2, 9, 0, 4, 6, 7 },
        { 4, 5, 6, 2, 7, 9, 2, 0, 3, 1, 3, 4, 5, 7, 8, 1, 4, 6, 8, 3, 8, 6, 9, 0, 6, 8, 5, 0, 8, 7, 0, 5 },
        { 7, 8, 5, 4, 7, 6, 3, 8, 3, 6, 5, 8, 0, 2, 7, 8, 0, 4, 8, 3, 6, 5, 8, 4, 7, 0, 1, 2, 6, 1, 0, 5 }
    };

    /// <summary>
    /// Matches RETURN_REEL_DISTRIBUTION_80 except at reel 4 stop 6, which holds OBJECT8 instead of
    /// SCATTER.
    /// </summary>
    public static readonly int[,] RETURN_REEL_DISTRIBUTION_80_NFS =
    {
        { 5, 0, 7, 6, 5, 7, 2, 5, 1, 8, 4, 2, 8, 3, 6, 8, 5, 6, 8, 0, 7, 6, 7, 4, 8, 6, 8, 3, 7, 0, 5, 7 },
        { 5, 9, 8, 5, 6, 4, 7, 8, 9, 6, 5, 2, 3, 8, 6, 7, 4, 7, 5, 6, 0, 7, 8, 7, 8, 5, 3, 8, 0, 1, 6, 7 },
        { 8, 5, 6, 4, 5, 3, 0, 2, 5, 7, 8, 2, 6, 0, 7, 6, 0, 3, 8, 3, 4, 9, 7, 8, 6, 9, 5, 4, 7, 8, 1, 9 },
        { 8, 6, 9, 6, 5, 6, 8, 3, 7, 5, 1, 0, 8, 5, 8, 5, 8, 3, 8, 4, 7, 6, 4, 2, 7, 8, 9, 0, 7, 5, 7, 6 },
        { 0, 6, 7, 3, 6, 7, 4, 8, 5, 7, 5, 1, 8, 4, 6, 0, 2, 8, 3, 7, 4, 5, 8, 6, 7, 8, 6, 3, 4, 5, 4, 5 }
    };

    /// <summary>
    /// Same make-up as RETURN_REEL_DISTRIBUTION_200, with 4 WILDs on each reel, BONUS at 2, 3 and 2
    /// stops on reels 2-4 and SCATTER at reel 4 stop 18, but with the stops in another order.
    /// </summary>
    public static readonly int[,] RETURN_REEL_DISTRIBUTION_KINGSCASINO_200 =
    {
        { 0, 8, 2, 4, 1, 7, 5, 0, 7, 4, 6, 7, 6, 5, 1, 8, 0, 8, 3, 2, 5, 4, 3, 5, 3, 7, 0, 3, 8, 6, 8, 6 },
        { 8, 4, 1, 7, 2, 7, 8, 5, 3, 5, 0, 3, 6, 1, 4, 8, 0, 5, 6, 9, 8, 7, 3, 5, 2, 0, 7, 4, 9, 6, 0, 6 },
        { 0, 8, 5, 2, 7, 6, 8, 4, 0, 1, 3, 9, 8, 3, 6, 4, 5, 6, 1, 9, 8, 4, 7, 0, 3, 8, 9, 6, 5, 0, 7, 2 },
        { 6, 7, 6, 5, 0, 9, 3, 2, 5, 6, 8, 0, 8, 3, 2, 1, 5, 6, 10, 8, 7, 8, 9, 7, 0, 4, 5, 0, 1, 4, 3, 4 },
        { 6, 0, 2, 5, 7, 0, 7, 8, 2, 6, 5, 7, 4, 7, 3, 1, 3, 6, 1, 8, 4, 5, 8, 6, 8, 4, 8, 0, 4, 3, 0, 8 }
    };

    /// <summary>
    /// Differs from the KINGSCASINO 200 table only at reel 4 stop 18. There SCATTER became OBJECT7
    /// (7), not the OBJECT8 that the base NFS tables use.
    /// </summary>
    public static readonly int[,] RETURN_REEL_DISTRIBUTION_KINGSCASINO_200_NFS =
    {
        { 0, 8, 2, 4, 1, 7, 5, 0, 7, 4, 6, 7, 6, 5, 1, 8, 0, 8, 3, 2, 5, 4, 3, 5, 3, 7, 0, 3, 8, 6, 8, 6 },
        { 8, 4, 1, 7, 2, 7, 8, 5, 3, 5, 0, 3, 6, 1, 4, 8, 0, 5, 6, 9, 8, 7, 3, 5, 2, 0, 7, 4, 9, 6, 0, 6 },
        { 0, 8, 5, 2, 7, 6, 8, 4, 0, 1, 3, 9, 8, 3, 6, 4, 5, 6, 1, 9, 8, 4, 7, 0, 3, 8, 9, 6, 5, 0, 7, 2 },
        { 6, 7, 6, 5, 0, 9, 3, 2, 5, 6, 8, 0, 8, 3, 2, 1, 5, 6, 7, 8, 7, 8, 9, 7, 0, 4, 5, 0, 1, 4, 3, 4 },
        { 6, 0, 2, 5, 7, 0, 7, 8, 2, 6, 5, 7, 4, 7, 3, 1, 3, 6, 1, 8, 4, 5, 8, 6, 8, 4, 8, 0, 4, 3, 0, 8 }
    };

    /// <summary>
    /// Same WILD counts per reel as RETURN_REEL_DISTRIBUTION_80 (3, 2, 3, 2, 2), in a different
    /// order; SCATTER stands at reel 4 stop 20.
    /// </summary>
    public static readonly int[,] RETURN_REEL_DISTRIBUTION_KINGSCASINO_80 =
    {
        { 6, 7, 5, 8, 5, 8, 6, 4, 7, 3, 7, 5, 0, 8, 5, 3, 7, 2, 8, 4, 2, 5, 7, 1, 7, 6, 0, 6, 8, 0, 6, 7 },
        { 7, 5, 1, 3, 0, 8, 5, 4, 7, 9, 0, 8, 5, 7, 5, 2, 7, 6, 5, 7, 6, 7, 9, 8, 6, 3, 8, 4, 6, 8, 6, 8 },
        { 8, 0, 7, 9, 5, 6, 9, 1, 0, 6, 3, 6, 3, 7, 3, 9, 2, 7, 5, 4, 8, 7, 2, 8, 4, 8, 6, 0, 8, 5, 4, 6 },
        { 8, 5, 6, 9, 3, 8, 4, 8, 0, 5, 3, 1, 5, 6, 5, 8, 7, 0, 4, 7, 10, 6, 7, 8, 9, 2, 8, 7, 5, 6, 7, 6 },
        { 6, 8, 4, 0, 4, 8, 4, 8, 7, 8, 4, 5, 2, 3, 7, 3, 6, 7, 5, 0, 5, 4, 7, 6, 4, 1, 3, 5, 6, 5, 6, 8 }
    };

    /// <summary>
    /// Reel 4 stop 20 holds OBJECT8 where the KINGSCASINO 80 table has SCATTER; every other stop
    /// matches that table.
    /// </summary>
    public static readonly int[,] RETURN_REEL_DISTRIBUTION_KINGSCASINO_80_NFS =
    {
        { 6, 7, 5, 8, 5, 8, 6, 4, 7, 3, 7, 5, 0, 8, 5, 3, 7, 2, 8, 4, 2, 5, 7, 1, 7, 6, 0, 6, 8, 0, 6, 7 },
        { 7, 5, 1, 3, 0, 8, 5, 4, 7, 9, 0, 8, 5, 7, 5, 2, 7, 6, 5, 7, 6, 7, 9, 8, 6, 3, 8, 4, 6, 8, 6, 8 },
        { 8, 0, 7, 9, 5, 6, 9, 1, 0, 6, 3, 6, 3, 7, 3, 9, 2, 7, 5, 4, 8, 7, 2, 8, 4, 8, 6, 0, 8, 5, 4, 6 },
        { 8, 5, 6, 9, 3, 8, 4, 8, 0, 5, 3, 1, 5, 6, 5, 8, 7, 0, 4, 7, 8, 6, 7, 8, 9, 2, 8, 7, 5, 6, 7, 6 },
        { 6, 8, 4, 0, 4, 8, 4, 8, 7, 8, 4, 5, 2, 3, 7, 3, 6, 7, 5, 0, 5, 4, 7, 6, 4, 1, 3, 5, 6, 5, 6, 8 }
    };

    /// <summary>
    /// SCATTER is reel 4 stop 7, and BONUS again has 2, 3 and 2 stops on reels 2-4.
    /// </summary>
    public static readonly int[,] RETURN_REEL_DISTRIBUTION_BESTFRIENDS_80 =
    {
        { 8, 6, 5, 0, 6, 8, 0, 6, 4, 1, 7, 5, 8, 2, 4, 0, 8, 5, 2, 7, 8, 6, 5, 7, 3, 6, 7, 8, 3, 7, 5, 7 },
        { 8, 0, 5, 9, 6, 7, 5, 4, 8, 5, 7, 5, 8, 4, 6, 8, 9, 6, 7, 3, 5, 7, 5, 8, 3, 0, 7, 2, 6, 8, 1, 7 },
        { 8, 7, 0, 2, 3, 8, 2, 9, 8, 5, 4, 9, 6, 3, 5, 7, 4, 3, 1, 6, 7, 5, 0, 6, 9, 6, 4, 5, 8, 0, 8, 7 },
        { 6, 3, 1, 8, 6, 5, 7, 10, 5, 8, 7, 0, 6, 2, 6, 5, 0, 5, 8, 7, 4, 7, 5, 8, 4, 7, 9, 3, 7, 8, 6, 9 },
        { 4, 8, 4, 6, 3, 0, 4, 5, 6, 7, 8, 7, 5, 3, 6, 7, 4, 5, 2, 4, 3, 1, 6, 8, 0, 8, 6, 7, 5, 8, 5, 7 }
    };

    /// <summary>
    /// Matches the BESTFRIENDS table except at reel 4 stop 7, which holds OBJECT8 instead of
    /// SCATTER.
    /// </summary>
    public static readonly int[,] RETURN_REEL_DISTRIBUTION_BESTFRIENDS_80_NFS =
    {
        { 8, 6, 5, 0, 6, 8, 0, 6, 4, 1, 7, 5, 8, 2, 4, 0, 8, 5, 2, 7, 8, 6, 5, 7, 3, 6, 7, 8, 3, 7, 5, 7 },
        { 8, 0, 5, 9, 6, 7, 5, 4, 8, 5, 7, 5, 8, 4, 6, 8, 9, 6, 7, 3, 5, 7, 5, 8, 3, 0, 7, 2, 6, 8, 1, 7 },
        { 8, 7, 0, 2, 3, 8, 2, 9, 8, 5, 4, 9, 6, 3, 5, 7, 4, 3, 1, 6, 7, 5, 0, 6, 9, 6, 4, 5, 8, 0, 8, 7 },
        { 6, 3, 1, 8, 6, 5, 7, 8, 5, 8, 7, 0, 6, 2, 6, 5, 0, 5, 8, 7, 4, 7, 5, 8, 4, 7, 9, 3, 7, 8, 6, 9 },
        { 4, 8, 4, 6, 3, 0, 4, 5, 6, 7, 8, 7, 5, 3, 6, 7, 4, 5, 2, 4, 3, 1, 6, 8, 0, 8, 6, 7, 5, 8, 5, 7 }
    };

    /// <summary>
    /// Reels 3 and 4 turn together on this episode; OBJECT1 stands only at stops 12-13 of both,
    /// the 2x2 large icon.
    /// </summary>
    public static readonly int[,] RETURN_REEL_DISTRIBUTION_JUNGLEFORAGER_80 =
    {
        { 4, 6, 7, 6, 7, 5, 8, 0, 7, 5, 8, 1, 3, 4, 6, 5, 7, 0, 3, 7, 8, 5, 2, 8, 7, 8, 2, 6, 8, 5, 6, 0 },
        { 0, 4, 6, 7, 4, 6, 8, 7, 8, 0, 7, 2, 6, 5, 6, 7, 8, 5, 9, 5, 1, 7, 3, 5, 3, 7, 9, 8, 6, 8, 5, 8 },
        { 7, 6, 9, 8, 6, 5, 3, 8, 0, 9, 8, 2, 1, 1, 5, 4, 6, 0, 7, 5, 9, 5, 6, 7, 4, 0, 8, 4, 8, 3, 2, 3 },
        { 8, 6, 7, 6, 4, 5, 10, 9, 6, 5, 8, 0, 1, 1, 7, 5, 6, 8, 7, 2, 5, 3, 0, 6, 7, 8, 7, 5, 9, 4, 8, 3 },
        { 4, 2, 6, 5, 7, 6, 3, 4, 5, 7, 4, 5, 8, 0, 3, 7, 8, 7, 6, 4, 8, 7, 6, 8, 0, 5, 8, 6, 3, 4, 1, 5 }
    };

    /// <summary>
    /// Keeps the OBJECT1 pair at stops 12-13 of reels 3-4, so the 2x2 icon still lands. Only reel 4
    /// stop 6 changes, from SCATTER to OBJECT8.
    /// </summary>
    public static readonly int[,] RETURN_REEL_DISTRIBUTION_JUNGLEFORAGER_80_NFS =
    {
        { 4, 6, 7, 6, 7, 5, 8, 0, 7, 5, 8, 1, 3, 4, 6, 5, 7, 0, 3, 7, 8, 5, 2, 8, 7, 8, 2, 6, 8, 5, 6, 0 },
        { 0, 4, 6, 7, 4, 6, 8, 7, 8, 0, 7, 2, 6, 5, 6, 7, 8, 5, 9, 5, 1, 7, 3, 5, 3, 7, 9, 8, 6, 8, 5, 8 },
        { 7, 6, 9, 8, 6, 5, 3, 8, 0, 9, 8, 2, 1, 1, 5, 4, 6, 0, 7, 5, 9, 5, 6, 7, 4, 0, 8, 4, 8, 3, 2, 3 },
        { 8, 6, 7, 6, 4, 5, 8, 9, 6, 5, 8, 0, 1, 1, 7, 5, 6, 8, 7, 2, 5, 3, 0, 6, 7, 8, 7, 5, 9, 4, 8, 3 },
        { 4, 2, 6, 5, 7, 6, 3, 4, 5, 7, 4, 5, 8, 0, 3, 7, 8, 7, 6, 4, 8, 7, 6, 8, 0, 5, 8, 6, 3, 4, 1, 5 }
    };

    /// <summary>
    /// WILD stands at 3, 2, 3, 2 and 2 stops on reels 1-5 and BONUS at 2, 3 and 2 on reels 2-4, as
    /// in the base 80 table. SCATTER is reel 4 stop 14.
    /// </summary>
    public static readonly int[,] RETURN_REEL_DISTRIBUTION_DEEPOCEAN_80 =
    {
        { 1, 5, 2, 6, 8, 7, 0, 8, 4, 7, 0, 8, 7, 5, 7, 2, 0, 6, 5, 4, 6, 8, 3, 8, 3, 7, 8, 6, 5, 6, 8, 7 },
        { 9, 3, 5, 0, 6, 7, 8, 4, 5, 3, 5, 4, 8, 9, 0, 8, 7, 6, 5, 7, 6, 8, 1, 2, 6, 5, 7, 8, 7, 8, 6, 7 },
        { 6, 0, 7, 8, 9, 6, 1, 8, 3, 8, 7, 5, 6, 4, 6, 2, 9, 2, 5, 4, 0, 7, 4, 3, 5, 9, 8, 7, 5, 0, 8, 3 },
        { 6, 1, 0, 3, 8, 2, 5, 9, 8, 7, 5, 6, 4, 6, 10, 7, 6, 0, 5, 8, 5, 8, 3, 6, 7, 8, 9, 5, 4, 7, 8, 7 },
        { 0, 1, 8, 4, 3, 5, 8, 7, 4, 7, 6, 7, 5, 4, 6, 8, 3, 0, 5, 8, 4, 5, 8, 4, 3, 6, 7, 5, 7, 2, 7, 6 }
    };

    /// <summary>
    /// Reel 4 stop 14 is OBJECT8 here and SCATTER in the DEEPOCEAN table; every other stop matches.
    /// </summary>
    public static readonly int[,] RETURN_REEL_DISTRIBUTION_DEEPOCEAN_80_NFS =
    {
        { 1, 5, 2, 6, 8, 7, 0, 8, 4, 7, 0, 8, 7, 5, 7, 2, 0, 6, 5, 4, 6, 8, 3, 8, 3, 7, 8, 6, 5, 6, 8, 7 },
        { 9, 3, 5, 0, 6, 7, 8, 4, 5, 3, 5, 4, 8, 9, 0, 8, 7, 6, 5, 7, 6, 8, 1, 2, 6, 5, 7, 8, 7, 8, 6, 7 },
        { 6, 0, 7, 8, 9, 6, 1, 8, 3, 8, 7, 5, 6, 4, 6, 2, 9, 2, 5, 4, 0, 7, 4, 3, 5, 9, 8, 7, 5, 0, 8, 3 },
        { 6, 1, 0, 3, 8, 2, 5, 9, 8, 7, 5, 6, 4, 6, 8, 7, 6, 0, 5, 8, 5, 8, 3, 6, 7, 8, 9, 5, 4, 7, 8, 7 },
        { 0, 1, 8, 4, 3, 5, 8, 7, 4, 7, 6, 7, 5, 4, 6, 8, 3, 0, 5, 8, 4, 5, 8, 4, 3, 6, 7, 5, 7, 2, 7, 6 }
    };

    /// <summary>
    /// Again 3, 2, 3, 2, 2 WILDs and 2, 3, 2 BONUS stops; SCATTER is reel 4 stop 18.
    /// </summary>
    public static readonly int[,] RETURN_REEL_DISTRIBUTION_PIRATES_80 =
    {
        { 4, 7, 5, 6, 5, 6, 5, 7, 2, 5, 3, 7, 6, 7, 6, 1, 4, 5, 7, 0, 8, 3, 8, 2, 7, 8, 0, 8, 6, 8, 0, 8 },
        { 4, 8, 7, 5, 8, 7, 1, 4, 8, 5, 3, 7, 9, 8, 5, 6, 5, 2, 8, 3, 6, 7, 8, 7, 9, 6, 5, 6, 0, 5, 6, 0 },
        { 0, 8, 4, 6, 5, 9, 6, 0, 6, 5, 1, 2, 5, 8, 4, 7, 8, 7, 6, 3, 7, 4, 2, 6, 5, 3, 7, 8, 9, 0, 3, 9 },
        { 7, 3, 7, 3, 6, 0, 5, 9, 8, 2, 8, 6, 5, 8, 7, 5, 9, 4, 10, 5, 1, 8, 7, 6, 7, 5, 6, 8, 6, 4, 8, 0 },
        { 6, 4, 8, 4, 6, 4, 1, 7, 4, 3, 0, 7, 8, 2, 0, 6, 8, 7, 5, 3, 8, 7, 8, 5, 6, 5, 4, 6, 3, 5, 7, 5 }
    };

    /// <summary>
    /// Matches the PIRATES table except at reel 4 stop 18, OBJECT8 in place of SCATTER.
    /// </summary>
    public static readonly int[,] RETURN_REEL_DISTRIBUTION_PIRATES_80_NFS =
    {
        { 4, 7, 5, 6, 5, 6, 5, 7, 2, 5, 3, 7, 6, 7, 6, 1, 4, 5, 7, 0, 8, 3, 8, 2, 7, 8, 0, 8, 6, 8, 0, 8 },
        { 4, 8, 7, 5, 8, 7, 1, 4, 8, 5, 3, 7, 9, 8, 5, 6, 5, 2, 8, 3, 6, 7, 8, 7, 9, 6, 5, 6, 0, 5, 6, 0 },
        { 0, 8, 4, 6, 5, 9, 6, 0, 6, 5, 1, 2, 5, 8, 4, 7, 8, 7, 6, 3, 7, 4, 2, 6, 5, 3, 7, 8, 9, 0, 3, 9 },
        { 7, 3, 7, 3, 6, 0, 5, 9, 8, 2, 8, 6, 5, 8, 7, 5, 9, 4, 8, 5, 1, 8, 7, 6, 7, 5, 6, 8, 6, 4, 8, 0 },
        { 6, 4, 8, 4, 6, 4, 1, 7, 4, 3, 0, 7, 8, 2, 0, 6, 8, 7, 5, 3, 8, 7, 8, 5, 6, 5, 4, 6, 3, 5, 7, 5 }
    };

    /// <summary>
    /// Reels 3 and 4 turn together on this episode; OBJECT2 stands only at stops 14-15 (2x2) and
    /// OBJECT3 only at stops 5 and 24 (2x1) of both.
    /// </summary>
    public static readonly int[,] RETURN_REEL_DISTRIBUTION_DREAMFEAST_80 =
    {
        { 8, 6, 8, 7, 4, 5, 7, 3, 5, 8, 6, 1, 7, 4, 6, 8, 5, 7, 0, 5, 6, 2, 0, 8, 7, 6, 7, 0, 2, 3, 8, 5 },
        { 7, 1, 5, 6, 5, 0, 6, 8, 5, 7, 6, 4, 7, 8, 2, 7, 5, 4, 0, 6, 8, 7, 3, 9, 6, 3, 8, 9, 8, 7, 8, 5 },
        { 5, 0, 8, 6, 8, 3, 7, 5, 7, 4, 8, 5, 9, 0, 2, 2, 4, 8, 1, 0, 6, 5, 9, 6, 3, 7, 4, 8, 9, 8, 7, 6 },
        { 5, 8, 0, 5, 8, 3, 6, 7, 1, 7, 6, 9, 4, 6, 2, 2, 6, 4, 6, 5, 0, 5, 7, 10, 3, 7, 5, 8, 9, 8, 7, 8 },
        { 5, 7, 3, 7, 5, 6, 5, 8, 4, 8, 6, 8, 4, 8, 3, 6, 4, 7, 2, 7, 8, 3, 7, 5, 6, 5, 6, 4, 0, 4, 1, 0 }
    };

    /// <summary>
    /// Keeps the OBJECT2 pair at stops 14-15 and OBJECT3 at stops 5 and 24 on reels 3-4, so both
    /// large icons still land. Only reel 4 stop 23 changes, from SCATTER to OBJECT8.
    /// </summary>
    public static readonly int[,] RETURN_REEL_DISTRIBUTION_DREAMFEAST_80_NFS =
    {
        { 8, 6, 8, 7, 4, 5, 7, 3, 5, 8, 6, 1, 7, 4, 6, 8, 5, 7, 0, 5, 6, 2, 0, 8, 7, 6, 7, 0, 2, 3, 8, 5 },
        { 7, 1, 5, 6, 5, 0, 6, 8, 5, 7, 6, 4, 7, 8, 2, 7, 5, 4, 0, 6, 8, 7, 3, 9, 6, 3, 8, 9, 8, 7, 8, 5 },
        { 5, 0, 8, 6, 8, 3, 7, 5, 7, 4, 8, 5, 9, 0, 2, 2, 4, 8, 1, 0, 6, 5, 9, 6, 3, 7, 4, 8, 9, 8, 7, 6 },
        { 5, 8, 0, 5, 8, 3, 6, 7, 1, 7, 6, 9, 4, 6, 2, 2, 6, 4, 6, 5, 0, 5, 7, 8, 3, 7, 5, 8, 9, 8, 7, 8 },
        { 5, 7, 3, 7, 5, 6, 5, 8, 4, 8, 6, 8, 4, 8, 3, 6, 4, 7, 2, 7, 8, 3, 7, 5, 6, 5, 6, 4, 0, 4, 1, 0 }
    };

    /// <summary>
    /// SCATTER is reel 4 stop 21, straight after a BONUS at stop 20 on the same reel.
    /// </summary>
    public static readonly int[,] RETURN_REEL_DISTRIBUTION_MILLIONAIRES_80 =
    {
        { 7, 8, 6, 0, 2, 1, 7, 0, 6, 7, 5, 8, 6, 8, 5, 8, 4, 5, 7, 6, 7, 3, 5, 2, 0, 6, 8, 4, 7, 5, 3, 5 },
        { 6, 5, 6, 5, 7, 6, 7, 8, 6, 8, 5, 7, 8, 3, 2, 5, 8, 9, 6, 5, 8, 0, 7, 6, 4, 8, 1, 4, 7, 9, 0, 3 },
        { 6, 4, 6, 4, 1, 0, 5, 7, 0, 6, 9, 6, 8, 2, 5, 7, 8, 9, 5, 3, 2, 5, 0, 9, 7, 4, 7, 8, 3, 8, 3, 8 },
        { 3, 8, 4, 8, 6, 3, 5, 6, 5, 6, 0, 8, 7, 4, 6, 2, 5, 0, 5, 7, 9, 10, 7, 6, 1, 7, 8, 5, 8, 9, 8, 7 },
        { 5, 8, 7, 4, 3, 5, 3, 1, 4, 8, 5, 7, 2, 8, 7, 8, 4, 7, 0, 4, 3, 8, 0, 6, 5, 6, 5, 6, 7, 6, 4, 6 }
    };

    /// <summary>
    /// Reel 4 stop 21 holds OBJECT8 instead of SCATTER; the BONUS at stop 20 stays.
    /// </summary>
    public static readonly int[,] RETURN_REEL_DISTRIBUTION_MILLIONAIRES_80_NFS =
    {
        { 7, 8, 6, 0, 2, 1, 7, 0, 6, 7, 5, 8, 6, 8, 5, 8, 4, 5, 7, 6, 7, 3, 5, 2, 0, 6, 8, 4, 7, 5, 3, 5 },
        { 6, 5, 6, 5, 7, 6, 7, 8, 6, 8, 5, 7, 8, 3, 2, 5, 8, 9, 6, 5, 8, 0, 7, 6, 4, 8, 1, 4, 7, 9, 0, 3 },
        { 6, 4, 6, 4, 1, 0, 5, 7, 0, 6, 9, 6, 8, 2, 5, 7, 8, 9, 5, 3, 2, 5, 0, 9, 7, 4, 7, 8, 3, 8, 3, 8 },
        { 3, 8, 4, 8, 6, 3, 5, 6, 5, 6, 0, 8, 7, 4, 6, 2, 5, 0, 5, 7, 9, 8, 7, 6, 1, 7, 8, 5, 8, 9, 8, 7 },
        { 5, 8, 7, 4, 3, 5, 3, 1, 4, 8, 5, 7, 2, 8, 7, 8, 4, 7, 0, 4, 3, 8, 0, 6, 5, 6, 5, 6, 7, 6, 4, 6 }
    };

    /// <summary>
    /// Reels 3 and 4 turn together on this episode; OBJECT2 stands only at stops 20-21 of both,
    /// the 2x2 large icon.
    /// </summary>
    public static readonly int[,] RETURN_REEL_DISTRIBUTION_BEACHVACATION_80 =
    {
        { 7, 4, 8, 3, 5, 1, 7, 5, 7, 6, 2, 0, 7, 5, 0, 8, 7, 3, 7, 8, 4, 6, 8, 2, 5, 6, 8, 0, 6, 5, 8, 6 },
        { 2, 7, 6, 5, 4, 5, 8, 9, 5, 8, 5, 9, 6, 8, 6, 0, 6, 5, 7, 4, 7, 3, 8, 3, 1, 7, 8, 0, 7, 6, 7, 8 },
        { 0, 6, 7, 5, 4, 6, 8, 7, 5, 7, 5, 8, 6, 1, 9, 8, 7, 5, 4, 9, 2, 2, 3, 4, 3, 6, 0, 8, 3, 0, 8, 9 },
        { 5, 8, 0, 8, 7, 9, 5, 6, 5, 6, 0, 1, 6, 4, 10, 6, 5, 7, 4, 9, 2, 2, 8, 5, 8, 3, 6, 7, 8, 7, 3, 7 },
        { 7, 6, 7, 3, 6, 3, 2, 0, 6, 5, 6, 1, 6, 8, 5, 8, 3, 4, 7, 4, 8, 0, 5, 4, 7, 5, 8, 7, 8, 4, 5, 4 }
    };

    /// <summary>
    /// Keeps the OBJECT2 pair at stops 20-21 of reels 3-4 for the 2x2 icon. Only reel 4 stop 14
    /// changes, from SCATTER to OBJECT8.
    /// </summary>
    public static readonly int[,] RETURN_REEL_DISTRIBUTION_BEACHVACATION_80_NFS =
    {
        { 7, 4, 8, 3, 5, 1, 7, 5, 7, 6, 2, 0, 7, 5, 0, 8, 7, 3, 7, 8, 4, 6, 8, 2, 5, 6, 8, 0, 6, 5, 8, 6 },
        { 2, 7, 6, 5, 4, 5, 8, 9, 5, 8, 5, 9, 6, 8, 6, 0, 6, 5, 7, 4, 7, 3, 8, 3, 1, 7, 8, 0, 7, 6, 7, 8 },
        { 0, 6, 7, 5, 4, 6, 8, 7, 5, 7, 5, 8, 6, 1, 9, 8, 7, 5, 4, 9, 2, 2, 3, 4, 3, 6, 0, 8, 3, 0, 8, 9 },
        { 5, 8, 0, 8, 7, 9, 5, 6, 5, 6, 0, 1, 6, 4, 8, 6, 5, 7, 4, 9, 2, 2, 8, 5, 8, 3, 6, 7, 8, 7, 3, 7 },
        { 7, 6, 7, 3, 6, 3, 2, 0, 6, 5, 6, 1, 6, 8, 5, 8, 3, 4, 7, 4, 8, 0, 5, 4, 7, 5, 8, 7, 8, 4, 5, 4 }
    };

    /// <summary>
    /// SCATTER is reel 4 stop 8.
    /// </summary>
    public static readonly int[,] RETURN_REEL_DISTRIBUTION_HARDSHIP_80 =
    {
        { 8, 5, 3, 5, 3, 7, 4, 2, 1, 6, 7, 8, 0, 7, 6, 4, 6, 7, 0, 7, 5, 6, 8, 0, 6, 2, 8, 5, 8, 7, 8, 5 },
        { 3, 6, 8, 6, 7, 6, 4, 7, 0, 5, 8, 5, 6, 5, 9, 1, 6, 7, 4, 7, 0, 2, 9, 7, 8, 5, 3, 8, 7, 8, 5, 8 },
        { 6, 7, 6, 4, 8, 0, 9, 5, 6, 2, 5, 3, 2, 7, 8, 3, 4, 5, 9, 0, 7, 4, 7, 0, 6, 8, 9, 1, 5, 8, 7, 8 },
        { 3, 8, 6, 7, 5, 8, 5, 8, 10, 9, 3, 5, 2, 8, 5, 0, 8, 5, 7, 9, 7, 4, 6, 8, 6, 1, 6, 7, 0, 4, 6, 7 },
        { 7, 4, 8, 5, 6, 3, 6, 2, 7, 5, 3, 8, 5, 8, 7, 5, 7, 1, 7, 6, 8, 0, 6, 8, 6, 3, 8, 4, 5, 4, 0, 4 }
    };

    /// <summary>
    /// Reel 4 stop 8 holds OBJECT7 where the HARDSHIP table has SCATTER. Like the KINGSCASINO 200
    /// NFS table, it uses OBJECT7 rather than OBJECT8.
    /// </summary>
    public static readonly int[,] RETURN_REEL_DISTRIBUTION_HARDSHIP_80_NFS =
    {
        { 8, 5, 3, 5, 3, 7, 4, 2, 1, 6, 7, 8, 0, 7, 6, 4, 6, 7, 0, 7, 5, 6, 8, 0, 6, 2, 8, 5, 8, 7, 8, 5 },
        { 3, 6, 8, 6, 7, 6, 4, 7, 0, 5, 8, 5, 6, 5, 9, 1, 6, 7, 4, 7, 0, 2, 9, 7, 8, 5, 3, 8, 7, 8, 5, 8 },
        { 6, 7, 6, 4, 8, 0, 9, 5, 6, 2, 5, 3, 2, 7, 8, 3, 4, 5, 9, 0, 7, 4, 7, 0, 6, 8, 9, 1, 5, 8, 7, 8 },
        { 3, 8, 6, 7, 5, 8, 5, 8, 7, 9, 3, 5, 2, 8, 5, 0, 8, 5, 7, 9, 7, 4, 6, 8, 6, 1, 6, 7, 0, 4, 6, 7 },
        { 7, 4, 8, 5, 6, 3, 6, 2, 7, 5, 3, 8, 5, 8, 7, 5, 7, 1, 7, 6, 8, 0, 6, 8, 6, 3, 8, 4, 5, 4, 0, 4 }
    };

    /// <summary>
    /// A reel composition, not a strip: rows WILD..SCATTER, columns reels 1-5, each column 32 stops
    /// (the layout Simulator.PrintReelDistribution writes out). Slots.InitReels cannot read it as a
    /// strip, so MiddleReturnRate is not a rate to pick.
    /// </summary>
    public static readonly int[,] MIDDLE_RETURN_REEL_DISTRIBUTION =
    {
        { 3, 3, 3, 3, 3 }, // wild
        { 2, 1, 2, 1, 2 }, // object1
        { 2, 2, 2, 2, 1 }, // object2
        { 3, 2, 3, 2, 3 }, // object3
        { 3, 3, 3, 3, 4 }, // object4
        { 4, 5, 4, 5, 4 }, // object5
        { 5, 4, 4, 4, 5 }, // object6
        { 5, 5, 4, 4, 4 }, // object7
        { 5, 5, 4, 5, 6 }, // object8
        { 0, 2, 3, 2, 0 }, // bonus
        { 0, 0, 0, 1, 0 }  // scatter
    };

    /// <summary>
    /// Credits per line at bet 1 for a run of 5, 4, 3, 2 from reel 1; rows WILD..OBJECT8. A 0 ends
    /// the row. Simulator.symbolPayRate holds the same numbers.
    /// </summary>
    public static readonly int[,] symbolPayRate =
    {
        { 1000, 150, 40, 2 }, // WILD
        { 500, 100, 30, 2 }, // OBJECT1
        { 400, 75, 25, 2 }, // OBJECT2
        { 300, 60, 20, 0 }, // OBJECT3
        { 200, 50, 10, 0 }, // OBJECT4
        { 50, 20, 2, 0 }, // OBJECT5
        { 50, 20, 2, 0 }, // OBJECT6
        { 50, 20, 2, 0 }, // OBJECT7
        { 50, 20, 2, 0 }  // OBJECT8
    };

    /// <summary>
    /// BESTFRIENDS pays: the default table, as the Simulator plays this episode and names wins by
    /// the default numbers.
    /// </summary>
    public static readonly int[,] symbolPayRate_BestFriend = symbolPayRate;

    /// <summary>
    /// JUNGLEFORAGER pays: OBJECT1 pays less, as its 2x2 icon fills four cells at once.
    /// </summary>
    public static readonly int[,] symbolPayRate_JungleForager =
    {
        { 1000, 150, 40, 2 }, // WILD
        { 300, 80, 25, 2 }, // OBJECT1
        { 400, 75, 25, 2 }, // OBJECT2
        { 300, 60, 20, 0 }, // OBJECT3
        { 200, 50, 10, 0 }, // OBJECT4
        { 50, 20, 2, 0 }, // OBJECT5
        { 50, 20, 2, 0 }, // OBJECT6
        { 50, 20, 2, 0 }, // OBJECT7
        { 50, 20, 2, 0 }  // OBJECT8
    };

    /// <summary>
    /// Pay line n is row n-1: the visible row (0 top, 1 middle, 2 bottom) it crosses on each reel.
    /// Lines 1-3 are the straight rows, 4-17 V shapes, 18-30 zigzags.
    /// </summary>
    public static readonly int[,] payLines =
    {
        { 1, 1, 1, 1, 1 }, // line 1
        { 0, 0, 0, 0, 0 }, // line 2
        { 2, 2, 2, 2, 2 }, // line 3
        { 0, 1, 2, 1, 0 }, // line 4
        { 2, 1, 0, 1, 2 }, // line 5
        { 0, 0, 1, 0, 0 }, // line 6
        { 2, 2, 1, 2, 2 }, // line 7
        { 1, 2, 2, 2, 1 }, // line 8
        { 1, 0, 0, 0, 1 }, // line 9
        { 0, 1, 1, 1, 0 }, // line 10
        { 2, 1, 1, 1, 2 }, // line 11
        { 1, 1, 2, 1, 1 }, // line 12
        { 1, 1, 0, 1, 1 }, // line 13
        { 0, 2, 2, 2, 0 }, // line 14
        { 2, 0, 0, 0, 2 }, // line 15
        { 0, 0, 2, 0, 0 }, // line 16
        { 2, 2, 0, 2, 2 }, // line 17
        { 0, 1, 0, 1, 0 }, // line 18
        { 2, 1, 2, 1, 2 }, // line 19
        { 1, 0, 1, 0, 1 }, // line 20
        { 1, 2, 1, 2, 1 }, // line 21
        { 0, 2, 0, 2, 0 }, // line 22
        { 2, 0, 2, 0, 2 }, // line 23
        { 1, 0, 1, 2, 1 }, // line 24
        { 1, 2, 1, 0, 1 }, // line 25
        { 0, 0, 1, 2, 2 }, // line 26
        { 2, 2, 1, 0, 0 }, // line 27
        { 0, 2, 1, 2, 0 }, // line 28
        { 2, 0, 1, 0, 2 }, // line 29
        { 1, 0, 2, 0, 1 }  // line 30
    };

    /// <summary>
    /// Large icons of episodes 3, 6 and 8, on reels 3-4 (see their reel tables). Image names start
    /// with the symbol name, which WheelController.GeSymbol reads back as that symbol.
    /// </summary>
    public static readonly LargeIconDefinition[] LARGE_ICON_DEFINITION =
    {
        new LargeIconDefinition(3, IconTypes.IconType2x2, Symbols.OBJECT1, "OBJECT1_Large", "OBJECT1_Large_Null", Constants.GoldIconFrame, Constants.GreenIconFrame),
        new LargeIconDefinition(6, IconTypes.IconType2x2, Symbols.OBJECT2, "OBJECT2_Large", "OBJECT2_Large_Null", Constants.GoldIconFrame, Constants.BlueIconFrame),
        new LargeIconDefinition(6, IconTypes.IconType2x1, Symbols.OBJECT3, "OBJECT3_Large", "OBJECT3_Large_Null", Constants.OrangeIconFrame, Constants.BlueIconFrame),
        new LargeIconDefinition(8, IconTypes.IconType2x2, Symbols.OBJECT2, "OBJECT2_Large", "OBJECT2_Large_Null", Constants.GoldIconFrame, Constants.BlueIconFrame)
    };
}
