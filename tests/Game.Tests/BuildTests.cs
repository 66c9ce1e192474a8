using Xunit;

public class BuildTests
{
    [Fact]
    public void TheStandInsLoad()
    {
        Assert.NotNull(typeof(UnityEngine.Debug));
    }
}
