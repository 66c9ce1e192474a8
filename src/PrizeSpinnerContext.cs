/// <summary>
/// Where the prize wheel was opened from.
/// </summary>
public enum PrizeSpinnerContext
{
    SpinnerWindow,
    ChallengePrize
}
