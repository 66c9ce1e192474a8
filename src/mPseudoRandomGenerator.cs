/// <summary>
/// Seeded generator for the level layout (SplitMix64): the same seed always gives the same
/// sequence, on any runtime. Init reseeds it.
/// </summary>
public class mPseudoRandomGenerator
{
    ulong state;

    public void Init(int seed)
    {
        state = (ulong)(long)seed;
    }

    ulong Next()
    {
        state += 0x9E3779B97F4A7C15UL;
        ulong z = state;
        z = (z ^ (z >> 30)) * 0xBF58476D1CE4E5B9UL;
        z = (z ^ (z >> 27)) * 0x94D049BB133111EBUL;
        return z ^ (z >> 31);
    }

    /// <summary>
    /// Integer in [min, maxExclusive); returns min when the range is empty.
    /// </summary>
    public int Range(int min, int maxExclusive)
    {
        if (maxExclusive <= min) return min;
        ulong span = (ulong)((long)maxExclusive - min);
        return (int)(min + (long)(Next() % span));
    }

    /// <summary>
    /// Float in [min, max], both ends included.
    /// </summary>
    public float Range(float min, float max)
    {
        // 24 bit: ogni valore è esatto in un float
        float t = (Next() >> 40) / 16777215f;
        return min + (max - min) * t;
    }
}
