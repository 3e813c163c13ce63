using Xunit;

public class RecordRuleTests
{
    [Fact]
    public void RecordFlagBitsAreSetAndClearedOneByOne()
    {
        int flag = 0;
        flag = BitUtil.SetBit(flag, 1, true);
        flag = BitUtil.SetBit(flag, 5, true);
        Assert.Equal(0b100010, flag);
        Assert.NotEqual(0, BitUtil.GetBit(flag, 5));
        Assert.Equal(0, BitUtil.GetBit(flag, 0));

        flag = BitUtil.SetBit(flag, 1, false);
        Assert.Equal(0b100000, flag);
        Assert.Equal(0, BitUtil.GetBit(flag, 1));
    }
}
