/// <summary>
/// Holds fixed GUI dimensions, a default ad-tips count and seven daily rewards.
/// </summary>
public class GlobalData
{
    public const int GUI_WIDTH = 1136;
    public const int GUI_HEIGHT = 640;
    public const int DEFAULT_AD_TO_TIPS_CNT = 5;

    public static int[] DAY_REWARD = new int[7] { 25, 30, 35, 40, 45, 50, 100 };
}
