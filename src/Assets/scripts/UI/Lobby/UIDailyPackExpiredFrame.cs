/*
 * Offers an expired daily theme for a fixed 3000 coins. With too few coins it opens the coin
 * purchase window. Otherwise it asks for confirmation, then spends the coins, adds the whole
 * month, broadcasts LOBBY_UNLOCK_WHOLE_MONTH and records analytics. SetPackInfo must run before a
 * click because the confirm delegate reads _curInfo.
 */
using FairyGUI;

namespace UI.Lobby
{
    public class UIDailyPackExpiredFrame : GComponent
    {
        /// <summary>
        /// One constant sets the label, the balance check, the prompt, the amount spent and both
        /// analytics values.
        /// </summary>
        private const int BUY_COST = 3000;
        private ThemeInfo _curInfo;

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            this.btnBuyPackages = (UIBtnPurpleLite)this.GetChild("btnBuyPackages");
        }
        public override void ConstructFromResource()
        {
            base.ConstructFromResource();
            InitControl();
        }
        public override void Dispose()
        {
            ReleaseControl();
            base.Dispose();
        }

        public void SetPackInfo(ThemeInfo info)
        {
            _curInfo = info;
            this.btnBuyPackages.text = BUY_COST.ToString();
        }
      
        private void InitControl()
        {
            btnBuyPackages.onClick.Add(OnBuyPackages);
        }

        private void ReleaseControl()
        {
        }

        /// <summary>
        /// The balance is compared when the button is clicked, before the dialog opens.
        /// </summary>
        private void OnBuyPackages(EventContext context)
        {
            if (GameModel.inst.coin < BUY_COST)
            {
                WindowManager.Open(WindowId.BUY_COIN,false);
            }
            else
            {
                WinTool.ShowAsk(string.Format(GameText.TIPS_9, BUY_COST),delegate {
                    // Coins are spent before the month is added. The message then carries the
                    // theme id, which UIDailyPackagesFrame handles by rebuilding its page.
                    GameModel.inst.ConsumeCoin(BUY_COST);
                    GameModel.inst.AddWholeMonth2Daily(_curInfo);
                    Message.Send(MsgType.LOBBY_UNLOCK_WHOLE_MONTH, _curInfo.id);
                    AnalysticsUtil.CollectBuyJigsaw(_curInfo.id, BUY_COST, true);
                    AnalysticsUtil.CollectCoinOut(BUY_COST, COIN_OUT.DAILY);
                });
            }
        }

        public static UIDailyPackExpiredFrame CreateInstance()
        {
            return (UIDailyPackExpiredFrame)UIPackage.CreateObject("Lobby", "DailyPackExpiredFrame");
        }

        public const string URL = "ui://37b09f24p6d34g";

        public UIBtnPurpleLite btnBuyPackages;
    }
}
