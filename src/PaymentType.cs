/// <summary>
/// Pay product ids, the same table as ProductItem: 0 to 5 coin packs, 6 to 10 strike packs, 11 to
/// 15 episode packs.
/// </summary>
public enum PaymentType
{
    PAY_POP_5000 = 0,
    PAY_POP_10000 = 1,
    PAY_POP_20000 = 2,
    PAY_POP_40000 = 3,
    PAY_POP_60000 = 4,
    PAY_POP_100000 = 5,

    PAY_STRIKE_499 = 6,
    PAY_STRIKE_2999 = 7,
    PAY_STRIKE_4999 = 8,
    PAY_STRIKE_6999 = 9,
    PAY_STRIKE_9999 = 10,

    PAY_EPISODE_3999 = 11,
    PAY_EPISODE_4999 = 12,
    PAY_EPISODE_5999 = 13,
    PAY_EPISODE_7999 = 14,
    PAY_EPISODE_9999 = 15
}
