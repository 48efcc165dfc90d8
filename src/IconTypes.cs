/// <summary>
/// Icon types numbered 0 to 4: the normal one plus four sized variants.
/// </summary>
public enum IconTypes
{
    IconTypeNormal = 0,
    IconType2x2 = 1,
    IconType2x1 = 2,
    IconType1x2 = 3,
    IconType1x3 = 4,
}
