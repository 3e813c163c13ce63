/*
 * UI binding for the GamePlay "GalleryWall" component. ConstructFromXML looks up two controllers,
 * the name and story labels, the icon loader, the settle button and two transitions by name.
 * CreateInstance builds it from the GamePlay package and casts the result to this class.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace UI.GamePlay
{
	public class UIGalleryWall : GComponent
	{
		public Controller ctrlStory;
		public Controller ctrlState;
		public GTextField lblName;
		public GLoader imgIcon;
		public GButton btnSettle;
		public GTextField lblStory;
		public Transition tlMaskout;
		public Transition tlLitUp;

		public const string URL = "ui://36y9pv8tzz0016";

		public UIGalleryWall()
		{
		}

		public static UIGalleryWall CreateInstance()
		{
			return (UIGalleryWall)UIPackage.CreateObject("GamePlay", "GalleryWall");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			ctrlStory = GetController("ctrlStory");
			ctrlState = GetController("ctrlState");
			lblName = (GTextField)GetChild("lblName");
			imgIcon = (GLoader)GetChild("imgIcon");
			btnSettle = (GButton)GetChild("btnSettle");
			lblStory = (GTextField)GetChild("lblStory");
			tlMaskout = GetTransition("tlMaskout");
			tlLitUp = GetTransition("tlLitUp");
		}
	}
}
