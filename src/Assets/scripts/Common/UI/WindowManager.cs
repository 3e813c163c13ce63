/*
 * Keeps a registry of window ids with their packages, skin and window types, and opens windows
 * asynchronously. Open loads the registered package, then the skin's package, then builds the
 * window by reflection, records it per id and shows it. While loading, the id sits in an "opening"
 * set so a single-instance window is not requested twice. WindowExtend.Close reports back through
 * OnWindowClosed, which drops the window from the opened lists.
 */
using System;
using System.Collections.Generic;
using FairyGUI;
using UI;

/// <summary>
/// 窗口管理: 注册(WinTool), 打开, 关闭
/// </summary>
public static class WindowManager
{
	/// <summary>
	/// Registration data for one window id.
	/// </summary>
	private class WindowInfo
	{
		public string packageName;
		public Type skinType;
		public Type windowType;
		public bool multiOpen;
	}

	private static Dictionary<WindowId, WindowInfo> _dictInfo = new Dictionary<WindowId, WindowInfo>();
	private static Dictionary<WindowId, List<WindowExtend>> _dictOpened = new Dictionary<WindowId, List<WindowExtend>>();
	private static HashSet<WindowId> _setOpening = new HashSet<WindowId>();

	/// <summary>
	/// binderType 的 BindAll 已由 WinTool 调用
	/// </summary>
	public static void Register(WindowId id, string packageName, Type binderType, Type skinType, Type windowType, bool multiOpen)
	{
		// Registering the same id again replaces the earlier entry.
		_dictInfo[id] = new WindowInfo
		{
			packageName = packageName,
			skinType = skinType,
			windowType = windowType,
			multiOpen = multiOpen
		};
	}

	internal static Type GetWindowType(WindowId id)
	{
		WindowInfo info;
		return _dictInfo.TryGetValue(id, out info) ? info.windowType : null;
	}

	/// <summary>
	/// 打开窗口, args 传给窗口的构造函数
	/// </summary>
	public static void Open(WindowId id, params object[] args)
	{
		Open(id, (Action)null, args);
	}

	/// <summary>
	/// 打开窗口, 显示后回调 onOpened
	/// </summary>
	public static void Open(WindowId id, Action onOpened, params object[] args)
	{
		// The dictionary indexer throws KeyNotFoundException for an id that was never registered.
		WindowInfo info = _dictInfo[id];
		if (!info.multiOpen && (IsOpened(id) || IsOpening(id)))
			return;

		_setOpening.Add(id);
		// 皮肤可能在注册包以外的包里(按皮肤的命名空间 UI.<包名>)
		string skinPackage = info.skinType.Namespace.Substring(info.skinType.Namespace.LastIndexOf('.') + 1);
		UITool.LoadUIPackage(info.packageName, () =>
		{
			UITool.LoadUIPackage(skinPackage, () =>
			{
				_setOpening.Remove(id);
				// args must match a constructor of the window type, or Activator throws.
				WindowExtend win = (WindowExtend)Activator.CreateInstance(info.windowType, args);
				// Calls the skin type's static parameterless CreateInstance.
				win.contentPane = (GComponent)info.skinType.GetMethod("CreateInstance").Invoke(null, null);

				List<WindowExtend> lstWin;
				if (!_dictOpened.TryGetValue(id, out lstWin))
				{
					lstWin = new List<WindowExtend>();
					_dictOpened[id] = lstWin;
				}
				lstWin.Add(win);

				win.Show();

				if (onOpened != null)
					onOpened();
			});
		});
	}

	/// <summary>
	/// 关闭窗口, playAnm 为 false 时不播关闭动画
	/// </summary>
	public static void Close(WindowId id, bool playAnm = true)
	{
		WindowExtend win = GetWindow(id);
		if (win == null)
			return;

		// With fadeOutType None, WindowExtend.Close skips the fade and disposes at once.
		if (!playAnm)
			win.fadeOutType = FadeOutType.None;
		win.Close();
	}

	/// <summary>
	/// 最后打开的一个
	/// </summary>
	public static WindowExtend GetWindow(WindowId id)
	{
		List<WindowExtend> lstWin;
		if (!_dictOpened.TryGetValue(id, out lstWin) || lstWin.Count == 0)
			return null;
		// With several instances of one id, the most recently opened one is returned.
		return lstWin[lstWin.Count - 1];
	}

	public static bool IsOpened(WindowId id)
	{
		return GetWindow(id) != null;
	}

	/// <summary>
	/// 正在加载包/创建中
	/// </summary>
	public static bool IsOpening(WindowId id)
	{
		return _setOpening.Contains(id);
	}

	internal static bool IsOpened(WindowExtend win)
	{
		foreach (var lstWin in _dictOpened.Values)
		{
			if (lstWin.Contains(win))
				return true;
		}
		return false;
	}

	internal static void OnWindowClosed(WindowExtend win)
	{
		foreach (var lstWin in _dictOpened.Values)
		{
			// Stops at the first list that held the window.
			if (lstWin.Remove(win))
				return;
		}
	}
}
