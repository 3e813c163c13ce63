/*
 * Offers a whole picture pack for coins. setPack shows the panel only when the pack costs less
 * than the combined coin prices of its pictures not yet achieved, and puts the discount percent on
 * lblOff. A click spends the coins and adds the pack to the player's own, or opens the coin shop
 * when coins are short. _info keeps the pack from setPack until the click, and HideAfterUnlock and
 * Dispose clear it.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace UI.Lobby
{
	public class UIBuyPackCom : GComponent
	{
		public UIBuyPackIcon lblOff;
		public GButton btnBuy;
		public GTextField lblPrice;

		public const string URL = "ui://37b09f24zz0001";

		private PackageInfo _info;

		public UIBuyPackCom()
		{
		}

		public static UIBuyPackCom CreateInstance()
		{
			return (UIBuyPackCom)UIPackage.CreateObject("Lobby", "BuyPackCom");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			lblOff = (UIBuyPackIcon)GetChild("lblOff");
			btnBuy = (GButton)GetChild("btnBuy");
			lblPrice = (GTextField)GetChild("lblPrice");
		}

		public override void ConstructFromResource()
		{
			base.ConstructFromResource();
			// The panel stays hidden until setPack finds a pack that is cheaper than its pictures.
			visible = false;
			btnBuy.onClick.Add(OnBuyClick);
		}

		public override void Dispose()
		{
			_info = null;
			base.Dispose();
		}

		/// <summary>
		/// 整包购买: 包价低于包内未获得图片的总价时显示
		/// </summary>
		public void setPack(PackageInfo info)
		{
			_info = info;
			int total = 0;
			if (info != null && info.coin > 0)
			{
				foreach (int pid in info.arrPictureId)
				{
					var pi = GameModel.inst.FetchPictureInfo(pid);
					// Pictures that are unknown or already achieved add nothing to the total, so a
					// pack whose pictures are all owned stays hidden.
					if (pi != null && !GameDataUtil.HasAchievePicture(pid))
						total += pi.coin;
				}
			}
			visible = info != null && total > info.coin;
			if (!visible)
				return;
			lblPrice.text = info.coin.ToString();
			// The percent is truncated by integer division, e.g. a pack price of 333 against a
			// total of 1000 gives 33300/1000 = 33, shown as "-67%".
			lblOff.title.text = "-" + (100 - info.coin * 100 / total) + "%";
		}

		public void HideAfterUnlock()
		{
			_info = null;
			visible = false;
		}

		private void OnBuyClick(EventContext context)
		{
			if (_info == null)
				return;
			if (GameModel.inst.coin < _info.coin)
			{
				// When coins are short, nothing is spent and only the shop opens.
				WindowManager.Open(WindowId.BUY_COIN, true);
				return;
			}
			GameModel.inst.ConsumeCoin(_info.coin);
			AnalysticsUtil.CollectCoinOut(_info.coin, COIN_OUT.UNLOCK);
			GameModel.inst.AddPack2Mine(_info.id, ACHIEVE_TYPE.COIN);
		}
	}
}
