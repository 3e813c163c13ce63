/*
 * Binds the Lobby StoryFrame component. ConstructFromXML resolves by name its ctrlState
 * controller, common background, close and start-jigsaw buttons, a UIPictureBriefItem preview, the
 * reward text and the story label. CreateInstance builds it through UIPackage so this lookup runs.
 */
using FairyGUI;
using FairyGUI.Utils;

/** This is an automatically generated class by FairyGUI. Please do not modify it. **/

namespace UI.Lobby
{
    public class UIStoryFrame : GComponent
    {
		public Controller ctrlState;
		public UIWindowBgImg bgCommon;
		public GButton btnClose;
		public UIPictureBriefItem comPicture;
		public GButton btnStartJigsaw;
		public GTextField lblReward;
		public GLabel lblStory;
		public const string URL = "ui://37b09f24rl9hwiz";

		public UIStoryFrame() : base()
		{
		}

		public static UIStoryFrame CreateInstance()
		{
			return (UIStoryFrame)UIPackage.CreateObject("Lobby", "StoryFrame");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			ctrlState = GetController("ctrlState");
			bgCommon = (UIWindowBgImg)GetChild("bgCommon");
			btnClose = (GButton)GetChild("btnClose");
			comPicture = (UIPictureBriefItem)GetChild("comPicture");
			btnStartJigsaw = (GButton)GetChild("btnStartJigsaw");
			lblReward = (GTextField)GetChild("lblReward");
			lblStory = (GLabel)GetChild("lblStory");
		}
    }
}
