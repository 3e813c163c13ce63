/*
 * Caches common UI sounds. The click sound loads at static init, while fly1 and fly3 stay null
 * until InitInGameSound runs. Play goes through SoundTool, which skips null clips.
 */
using FairyGUI;

/// <summary>
/// 常用音效
/// </summary>
public static class SoundCache
{
	private static UISoundCache _cache = new UISoundCache();

	public static NAudioClip click = _cache.FetchSound(GamePath.SOUND + "click");
	public static NAudioClip fly1;
	public static NAudioClip fly3;

	/// <summary>
	/// 进入游戏时加载游戏内音效
	/// </summary>
	public static void InitInGameSound()
	{
		fly1 = _cache.FetchSound(GamePath.GAMEPLAY_SOUND_DIR + "fly1");
		fly3 = _cache.FetchSound(GamePath.GAMEPLAY_SOUND_DIR + "fly3");
	}

	public static void Play(NAudioClip clip)
	{
		SoundTool.inst.PlaySound(clip);
	}
}
