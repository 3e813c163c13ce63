using System;
using FairyGUI;

namespace UI
{
	public static class UITool
	{
		/// <summary>
		/// UI 包所在目录(Resources 下)
		/// </summary>
		public static string UI_DIR = string.Empty;

		/// <summary>
		/// 加载 UI 包, 已加载过的直接回调
		/// </summary>
		public static void LoadUIPackage(string name, Action callee)
		{
			// A package is added only once. The callback runs synchronously in both cases.
			if (UIPackage.GetByName(name) == null)
			{
				UIPackage.AddPackage(UI_DIR + name);
			}
			if (callee != null)
				callee();
		}
	}
}
