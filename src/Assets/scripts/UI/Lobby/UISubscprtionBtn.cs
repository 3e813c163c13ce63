/*
 * Binds a subscription option button built from the Lobby package and keeps its price and
 * free-trial caption in step with the ctrlIap page. ConstructFromXML caches the children.
 * ConstructFromResource then routes both stage entry and ctrlIap changes to UpdateIapInfo, which
 * maps the page index to a product id, asks the third-party SDK for its price and rebuilds the
 * trial tip. DelayFadeIn hides the button and schedules a one-shot timer that shows it and plays
 * the fade-in, and Dispose cancels that timer.
 */
namespace UI.Lobby
{
	public class UISubscprtionBtn : FairyGUI.GButton
	{
		public FairyGUI.Controller ctrlIap;
		public FairyGUI.Controller ctrlFree;
		public FairyGUI.GImage imgSelected;
		public FairyGUI.GLoader imgBg;
		public FairyGUI.GTextField lblTitle;
		public FairyGUI.GTextField lblPrice;
		public FairyGUI.GTextField lblFreeTips;
		public UI.Lobby.UIVIPOffSub comOffSub;
		public FairyGUI.Transition tlFadeIn;
		public FairyGUI.Transition tlFadeOut;
		public const string URL = "ui://37b09f24utxywak";

		public static UISubscprtionBtn CreateInstance()
		{
			return (UISubscprtionBtn)FairyGUI.UIPackage.CreateObject("Lobby", "SubscprtionBtn");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			ctrlIap = GetController("ctrlIap");
			ctrlFree = GetController("ctrlFree");
			imgSelected = (FairyGUI.GImage)GetChild("imgSelected");
			imgBg = (FairyGUI.GLoader)GetChild("imgBg");
			lblTitle = (FairyGUI.GTextField)GetChild("lblTitle");
			lblPrice = (FairyGUI.GTextField)GetChild("lblPrice");
			lblFreeTips = (FairyGUI.GTextField)GetChild("lblFreeTips");
			comOffSub = (UI.Lobby.UIVIPOffSub)GetChild("comOffSub");
			tlFadeIn = GetTransition("tlFadeIn");
			tlFadeOut = GetTransition("tlFadeOut");
		}

        public override void ConstructFromResource()
        {
			base.ConstructFromResource();
			// Refreshing on stage entry as well as on page change means the price is read again
			// each time the button appears.
			this.onAddedToStage.Add(OnStageChange);
			ctrlIap.onChanged.Add (OnStageChange);
		}

		public override void Dispose ()
		{
			// Without this, a pending fade-in would still run OnDelayFadeIn after disposal.
			FairyGUI.Timers.inst.Remove(OnDelayFadeIn);
			base.Dispose ();
		}

		public bool useFree {
			// Page 1 of ctrlFree means the free variant, and any other index reads as false.
			get{ return ctrlFree.selectedIndex == 1; }
			set{ ctrlFree.selectedIndex = value ? 1 : 0; }
		}

		public void DelayFadeIn(float sec)
		{
			// A zero or negative delay shows the button at once with no timer; 0.5 hides it now
			// and fades it in half a second later.
			if (sec > 0) {
				this.visible = false;
				FairyGUI.Timers.inst.Add (sec, 1, OnDelayFadeIn);
			} else {
				OnDelayFadeIn ();
			}
		}

		void OnDelayFadeIn(object param = null)
		{
			this.visible = true;
			tlFadeIn.Play ();
		}

		void OnStageChange(FairyGUI.EventContext context)
		{
			UpdateIapInfo ();
		}

		void UpdateIapInfo()
		{
			int idx = ctrlIap.selectedIndex;
			// The same ctrlIap index picks the product id here and the trial days and color format
			// in FreeTrialTips, so all three tables must line up page by page.
			string sub_id = IAPProductId.SUB_ID_LIST [idx];
			lblPrice.text = ThirdSdk.ThirdSDK.inst.GetIapPrice (sub_id);
			FreeTrialTips ();

		}

		void FreeTrialTips()
		{
			int idx = ctrlIap.selectedIndex;
			string str = string.Format (GameText.TIPS_77,IAPProductId.FREE_TRIAL_DAYS[idx]);
			string[] arrFmt = new string[] {
				"[color=#aeffd8,#79ffc3]{0}[/color]", //0 #79ffc3
				"[color=#abf8ff,#50bbff]{0}[/color]", //1 #50bbff
				"[color=#fff7cd,#ffd479]{0}[/color]", //2 #ffd479
			};
			// Only three formats exist, so the ctrlIap index must stay within 0 to 2.
			string fmt = arrFmt [idx];
			lblFreeTips.text = string.Format (fmt,str);
		}
    }
}
