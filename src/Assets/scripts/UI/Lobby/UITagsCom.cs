/*
 * Shows a tag string in a label clipped to one line, and lets btnMore toggle between that
 * collapsed view and a wrapped view sized to the text height. Setting strTags always returns to
 * the collapsed state. Each click resizes the component to the label's text height.
 */
namespace UI.Lobby
{
	public class UITagsCom : FairyGUI.GComponent
	{
		public FairyGUI.GImage imgBg;
		public FairyGUI.GTextField lblTag;
		public FairyGUI.GButton btnMore;
		public const string URL = "ui://37b09f24ua4aw9u";

        private string _strTags;

        public static UITagsCom CreateInstance()
		{
			return (UITagsCom)FairyGUI.UIPackage.CreateObject("Lobby", "TagsCom");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			imgBg = (FairyGUI.GImage)GetChild("imgBg");
			lblTag = (FairyGUI.GTextField)GetChild("lblTag");
			btnMore = (FairyGUI.GButton)GetChild("btnMore");
		}

        public string strTags
        {
            set
            {
                _strTags = value;
                lblTag.text = value;
                // A fixed size with singleLine set clips the text to one line. This, together with
                // btnMore.selected being false, is the collapsed state that OnMoreClick tests.
                lblTag.autoSize = FairyGUI.AutoSizeType.None;
                lblTag.singleLine = true;
                btnMore.selected = false;
            }
        }

        public override void ConstructFromResource()
        {
            base.ConstructFromResource();
            btnMore.onClick.Add(OnMoreClick);
        }

        void OnMoreClick(FairyGUI.EventContext context)
        {
            if (lblTag.singleLine) {
                lblTag.singleLine = false;
                lblTag.autoSize = FairyGUI.AutoSizeType.Height;
                btnMore.selected = true;
            } else {
                lblTag.singleLine = true;
                lblTag.autoSize = FairyGUI.AutoSizeType.None;
                btnMore.selected = false;
            }
            // This runs after either branch, so the component height follows the text in both
            // states.
            this.height = lblTag.textHeight;
        }
    }
}
