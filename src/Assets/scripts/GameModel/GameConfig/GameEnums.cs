// 数值存进 RRFC/mjp 和服务器数据(JSON 中为数字), 不可改动已有数值

/// <summary>
/// 图片获得途径 MyPictureInfo.from
/// </summary>
public enum ACHIEVE_TYPE
{
	INIT	= 0,	// 初始赠送
	COIN	= 1,	// 金币解锁
	DAILY	= 2,	// 每日免费
	SUB		= 3,	// 订阅(VIP)解锁, 订阅过期后不可玩
	CUSTOM	= 4,	// 玩家自定义
}

/// <summary>
/// 销售类型 PictureInfo.sale / PackageInfo.sale / MyPictureInfo.sale
/// </summary>
public enum SALE_TYPE
{
	NONE		= 0,
	INIT		= 1,	// 初始免费
	SALE		= 2,	// 付费
	FREE		= 3,	// 免费
	INIT_SALE	= 4,	// 初始图, 通过付费解锁
	EDITOR_FREE	= 5,	// 编辑推荐免费机会解锁
	SUB_FREE	= 6,	// VIP 免费体验卷解锁
}

/// <summary>
/// 解锁时的免费方式 GameSltInfo.CurFreeType, NONE 为付金币
/// </summary>
public enum FREE_PICTURE_TYPE
{
	NONE	= 0,
	COIN	= 1,	// 价格为 0
	GUESS	= 2,	// 编辑推荐免费机会
	SUB		= 3,	// VIP 免费体验卷
}

/// <summary>
/// 主题类型 ThemeInfo.type / ThemeSet.type, fetch_themes 的 type 参数
/// </summary>
public enum THEME_TYPE
{
	NORMAL		= 0,
	DAILY		= 1,
	RECOMMEND	= 2,
	BILLBOARD	= 3,
}

/// <summary>
/// 首页条目 HomePageLstItem.type
/// </summary>
public enum HOME_ITEM_TYPE
{
	THEME	= 0,
	PACK	= 1,
	MINE	= 2,
	MORE	= 3,
}

public enum PictureTheme
{
	PRE_BUILD = VirtualPackId.DAILY_FREE_PACK,
}

/// <summary>
/// "我的"入口
/// </summary>
public enum MINE_THEME_ITEM
{
	NEW,
	EDITOR,
	GOING,
	FINISHED,
	FREE,
	LIKE,
	CLT,
	CUSTOM,
	VIP,
	BILLBOARD,
}

public enum LobbyType
{
	HOME,
	MORE,
	DAILY,
}

public enum RouletteRewardType
{
	ADD_COIN,
}

public enum StoreEvent
{
	SUBSCRIPTION_UPDATE,
}

public enum AchieveEvent
{
	ACHIEVE_POINT_CHANGE,
	ACHIEVE_LOTTERY_UPDATE,
	ACHIEVE_ACCEPTED,
	ACHIEVE_COMPLETE,
	ACHIEVE_AWARDED,
}

public enum SoundEvent
{
	MUTE_UPDATE,
}
