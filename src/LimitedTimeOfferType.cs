/// <summary>
/// Offer kinds numbered from 1, so a default zero matches none.
/// </summary>
public enum LimitedTimeOfferType
{
    FirstTimeDeal = 1,
    HolidayDeal = 2,
    RegularDeal = 3

}
