/// <summary>
/// Resource a prize-wheel slice pays (the spelling is the callers').
/// </summary>
public enum PrizeSpinerPrizeType
{
    Bolts,
    Hearts
}
