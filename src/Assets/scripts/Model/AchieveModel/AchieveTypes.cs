/// <summary>
/// Holds the plain achievement data and its integer constant sets. Achieve is the per-id record
/// that AchieveModel stores and serialises. ACH_STATE and ACH_TYPE supply the values for its state
/// and for its template's type, and ACH_CHECK_TYPE names kinds of counted actions.
/// </summary>
public class Achieve
{
    public uint id;
    /// <summary>
    /// Takes ACH_STATE values, whose numeric order matters because AddCheckCnt compares with
    /// "&lt;".
    /// </summary>
    public int state;
    /// <summary>
    /// Raised by AddCheckCnt and compared with the template's iCheckCnt.
    /// </summary>
    public int checkCnt;
    public uint acceptTime;
}

public class ACH_STATE
{
    public const int NONE = 0;
    public const int ACCEPTED = 1;
    public const int COMPLETE = 2;
    public const int AWARDED = 3;
}

public class ACH_TYPE
{
    public const int NONE = 0;
    public const int REPEAT = 1;    //循环
    public const int SPECIAL = 2;   //特殊
    public const int ONCE = 3;      //一次
    public const int CYCLE = 4;     //周期
}

public class ACH_CHECK_TYPE
{
    public const int FINISH_NEW_JIGSAW = 1;
    public const int WATCH_REWARD_VIDEO = 2;
    public const int BUY_JIGSAW_PACKAGE = 3;
    public const int FINISH_DIFFICULTY_JIGSAW = 4;
    public const int FINISH_WITHOUT_PREVIEW = 5;
    public const int SHARE_GAME = 6;
    public const int FINISH_DAILY_JIGSAW = 7;
}
