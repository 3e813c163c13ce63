/*
 * Holds the roulette reward table and limits as constants, plus a singleton with per-session
 * roulette state: try counts, an A/B group chosen from the device language, and a cooldown after
 * each spin.
 */
using System.Collections.Generic;

using UnityEngine;

public static class RouletteDefine
{
    /// <summary>
    /// Probabilities of the first six entries add up to 1.00; the last entry has probability 0 and
    /// level 0.
    /// </summary>
    public static readonly List<RouletteRewardStruct> REWARD_LIST = new List<RouletteRewardStruct>()
    {
        new RouletteRewardStruct(RouletteRewardType.ADD_COIN, 10, 10, 0.07f, 1),
        new RouletteRewardStruct(RouletteRewardType.ADD_COIN, 15, 15, 0.32f, 2),
        new RouletteRewardStruct(RouletteRewardType.ADD_COIN, 25, 25, 0.27f, 3),
        new RouletteRewardStruct(RouletteRewardType.ADD_COIN, 30, 30, 0.23f, 4),
        new RouletteRewardStruct(RouletteRewardType.ADD_COIN, 50, 50, 0.10f, 5),
        new RouletteRewardStruct(RouletteRewardType.ADD_COIN, 100, 100, 0.01f, 6), // superlative，Maximum value possible
		new RouletteRewardStruct(RouletteRewardType.ADD_COIN, 1, 1, 0f, 0)
    };
	public const int MAX_TRY_COUNT = 3; //每日最多转盘试玩次数 试玩按钮不计入其中 （总次数为3+3=6次）
	public const int MAX_GOLD = 300;
	public const int MAX_NOT_WATCH_AD = 5;  //每次不看广告获得的最大金币数 
	public const float ENTRANCE_MAX_SHOW_TIME = 45; //用户进入页面后 转盘按钮显示的时间
    public const float ENTRANCE_MAX_SHOW_TIME_PRE_LEVEL = 10;  //按下过程中 游戏累计的秒数 拼完之后解锁入口
	/// <summary>
	/// Index 4 in REWARD_LIST is the 50-coin entry.
	/// </summary>
	public const int FIRST_REWARD = 4; //正常用户 获取的第一个奖励的指针指向 将与REWARD_LIST 的下标对应
	/// <summary>
	/// Index 6 is the last, 1-coin entry with probability 0.
	/// </summary>
	public const int AB_TEST_B_REWARD = 6; //B类用户 获取的第一个奖励的指针指向 将与REWARD_LIST 的下标对应
}

public class RouletteRewardStruct
{
    public RouletteRewardType rewardType;
    public int rewardCount;
    public int adRewardCount;
    public float probability;
    public int lv;

    public RouletteRewardStruct(RouletteRewardType rewardType, int rewardCount, int adRewardCount, float probability, int level)
    {
        this.rewardType = rewardType;
        this.rewardCount = rewardCount;
        this.adRewardCount = adRewardCount;
        this.probability = probability;
        this.lv = level;
    }
}

public sealed class RouletteModel
{
	static readonly RouletteModel _inst = new RouletteModel();

	public int tryCount;
	public int notWatchAdCount;
	public bool isActivePreLevel;
	public bool rewardedRouletteCount;  //这个状态没有存储 仅用在进入游戏后时候里的 判断第一个建筑的奖励时候
	private float _lastPlaySec; //上次转盘的时间 之后5分钟内处于冷却

	public int abTest; //非 0 为B类用户

	public static RouletteModel inst
	{
		get
		{
			return _inst;
		}
	}

	private RouletteModel() {
		// A Portuguese system language puts the player in group B with abTest 1; every other
		// language gives 0.
		abTest = Application.systemLanguage == SystemLanguage.Portuguese ? 1 : 0;
	}

	public void OnPlayed(){
		_lastPlaySec = Time.realtimeSinceStartup;
	}


	public bool IsOnPlayCd
	{
		get
		{
			// _lastPlaySec is 0 until OnPlayed runs, so there is no cooldown before the first
			// spin; realtimeSinceStartup restarts each launch and the field is not saved, so the
			// 300-second window does not survive a restart.
			return _lastPlaySec > 0 && Time.realtimeSinceStartup - _lastPlaySec < ( 60 ) * 5;
		}
	}

}
