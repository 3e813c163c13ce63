/*
 * Frame for coins flying in. It binds the coin-count text, the comBoom child and the t0
 * transition, and holds a static flag asking for an unlock tip afterwards.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace UI.Lobby
{
	public class UICoinFlyInFrame : GComponent
	{
		public GTextField txtCoinCont;
		public UICoinFlyInFrameboom comBoom;
		public Transition t0;

		public const string URL = "ui://37b09f24zz0004";

		/// <summary>
		/// 金币飞入后提示解锁(CoinFlyInWindow 设置)
		/// </summary>
		public static bool _tipsUnlock;

		public UICoinFlyInFrame()
		{
		}

		public static UICoinFlyInFrame CreateInstance()
		{
			return (UICoinFlyInFrame)UIPackage.CreateObject("Lobby", "CoinFlyInFrame");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			txtCoinCont = (GTextField)GetChild("txtCoinCont");
			comBoom = (UICoinFlyInFrameboom)GetChild("comBoom");
			t0 = GetTransition("t0");
		}

		/// <summary>
		/// 金币飞向标题栏的金币, 标题栏按刘海宽度内缩(UIGameTitleBar.AdaptTitle)
		/// </summary>
		public void InitAdaptPos()
		{
			// The cutout inset is divided by the content scale factor, e.g. an inset of 90 at a
			// factor of 1.5 gives x = -60.
			x = -UIGameTitleBar.AdaptCutoutSize / UIContentScaler.scaleFactor;
		}
	}
}
