public class BitUtil
{
    /// <summary>
    /// 获取整数某二进制位的值
    /// </summary>
    /// <param name="bit">整数</param>
    /// <param name="pos">获取第几个二进制位</param>
    /// <returns></returns>
    public static int GetBit ( int bit , int pos )
    {
        // Returns the masked value, not 0 or 1: GetBit(12, 3) gives 8.
        return (bit & (1 << pos));
    }

    /// <summary>
    /// 设置整数某二进制位的值
    /// </summary>
    /// <param name="bits">整数</param>
    /// <param name="pos">第几个比特位</param>
    /// <param name="value">是否真</param>
    /// <returns></returns>
    public static int SetBit ( int bits , int pos , bool value )
    {
        // SetBit(5, 1, true) gives 7; SetBit(5, 0, false) gives 4.
        if ( value )
            return bits | (1 << pos);
        else
            return bits & (~(1 << pos));
    }

}
