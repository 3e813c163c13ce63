/*
 * Tracks the current UI state and the windows that can open automatically. It decides whether an
 * auto popup may open and hides full-screen windows covered by a higher one. InitWinPriority must
 * run after the windows are registered, or no window types are found.
 */
using System;
using System.Collections.Generic;
using FairyGUI;

/// <summary>
/// 界面层级: 当前所在界面, 全屏窗口的遮挡, 自动弹窗的优先级
/// </summary>
public static class UIStacker
{
	private static UI_STATE _curState = UI_STATE.HOME;
	private static List<WindowId> _lstPriorityWin = new List<WindowId>();

	public static bool InGameUI
	{
		get { return _curState == UI_STATE.GAME; }
	}

	public static void UpdateUIState(UI_STATE state)
	{
		_curState = state;
	}

	/// <summary>
	/// 收集有弹出优先级(IWinPriority)的窗口, 在 WinTool.RegisterWindows 之后调用
	/// </summary>
	public static void InitWinPriority()
	{
		_lstPriorityWin.Clear();
		foreach (WindowId id in Enum.GetValues(typeof(WindowId)))
		{
			Type winType = WindowManager.GetWindowType(id);
			if (winType != null && typeof(IWinPriority).IsAssignableFrom(winType))
			{
				_lstPriorityWin.Add(id);
			}
		}
	}

	/// <summary>
	/// 自动弹窗同时只弹一个, 游戏中不弹, 已开的不重复弹; 不能弹的等下次机会
	/// </summary>
	public static bool CanWinOpen(WindowId id)
	{
		// Blocked while in game, and when this window is already open or opening.
		if (InGameUI || WindowManager.IsOpened(id) || WindowManager.IsOpening(id))
			return false;

		// Any priority window open or opening blocks every auto popup, so only one shows at a
		// time.
		foreach (var winId in _lstPriorityWin)
		{
			if (WindowManager.IsOpened(winId) || WindowManager.IsOpening(winId))
				return false;
		}
		return true;
	}

	/// <summary>
	/// 只显示最上层的全屏窗口, 被盖住的隐藏; hideAll 为 true 时全部隐藏
	/// </summary>
	public static void OcclusionFullWinUpdate(bool hideAll)
	{
		bool covered = hideAll;
		GObject[] children = GRoot.inst.GetChildren();
		// Walks from the topmost child down. The first occlusion window stays visible (unless
		// hideAll is set), and every one beneath it is hidden.
		for (int i = children.Length - 1; i >= 0; i--)
		{
			WindowExtend win = children[i] as WindowExtend;
			if (!(win is IOcclusionFullWin) || !WindowManager.IsOpened(win))
				continue;

			// Called only on a change. Covered and visible means hide; uncovered and hidden means
			// show.
			if (win.visible == covered)
				((IOcclusionFullWin)win).OnOcclusUpdate(!covered);
			covered = true;
		}
	}
}
