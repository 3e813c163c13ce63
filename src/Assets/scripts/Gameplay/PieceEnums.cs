/// <summary>
/// 拼图块数, 数值是 PieceCntUtil.NUM 的下标(35,70,140,288,550,56,110,195), 也存进记录
/// </summary>
public enum PIECE_CNT
{
    CNT_35 = 0,
    CNT_70 = 1,
    CNT_140 = 2,
    CNT_288 = 3,
    CNT_550 = 4,
    CNT_56 = 5,     // pad
    CNT_110 = 6,    // pad
    CNT_195 = 7,    // pad
}

public enum PIECE_STATE
{
    STAGE,  // 在舞台上 (缓存恢复的块不经过列表, 默认在舞台上)
    UI,     // 在列表里
}

/// <summary>
/// 拼图块朝向, 每级转 GlobalDef.DELTA_ANGLE(-90 度, 顺时针)
/// </summary>
public enum ORIENT
{
    UP = 0,
    Zero = UP,
    RIGHT = 1,
    DOWN = 2,
    LEFT = 3,
}
