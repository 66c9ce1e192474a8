// Stand-in for the MoPub Unity plug-in's MoPubBase (ads SDK; not rebuilt): the nested types the adapter names.
public class MoPubBase
{
    public enum AdPosition { TopLeft, TopCenter, TopRight, Centered, BottomLeft, BottomCenter, BottomRight }

    public class SdkConfiguration
    {
        public string AdUnitId;
    }

    public static class Consent
    {
        public enum Status { Unknown, Denied, DoNotTrack, PotentialWhitelist, Consented }
    }

    public class Reward
    {
        public string Label;
        public float Amount;

        public override string ToString() { return Amount + " " + Label; }
    }
}
