using Xunit;

public class GameDataTest
{
    // Under 1000 as is, rounded up first; above, at most four characters and a unit.
    [Theory]
    [InlineData(999f, "999")]
    [InlineData(999.2f, "1K")]
    [InlineData(12000f, "12K")]
    [InlineData(123500f, "123K")]
    [InlineData(1234567f, "1.23M")]
    public void LargeNumbersShowWithUnits(float num, string shown)
    {
        Assert.Equal(shown, GameData.LongNumToStr(num));
    }
}
