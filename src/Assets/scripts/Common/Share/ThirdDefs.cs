/// <summary>
/// 第三方 SDK 事件 ThirdEvent
/// </summary>
public enum THIRD_EVENT_TYPE
{
	TET_NOTIFICATIONS_CLICK,
	TET_NOTIFICATIONS_MESSAGE,
	TET_UMENG_INIT_COMPLETE,
}

/// <summary>
/// ThirdSDK.InitSdk 初始化的 SDK
/// </summary>
public enum THIRD_SDK_TYPE
{
	TST_FACEBOOK,
	TST_FIREBASE,
	TST_UTNOTIFICATIONS,
	TST_PURCHASE,
	TST_UMENG,
	TST_BUGLY,
	TST_APPSFLYER,
}
