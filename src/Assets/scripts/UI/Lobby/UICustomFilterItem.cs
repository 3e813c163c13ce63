/*
 * A button that previews one colour filter. It borrows a material from the LUtFilter pool for its
 * image and returns it whenever it switches filter, switches to the plain look, or is disposed.
 */
using FairyGUI;

namespace UI.Lobby
{
    public class UICustomFilterItem : GButton
    {

        private LUT_TYPE _type;
        /// <summary>
        /// This is the pooled material currently on imgDefault, or null in the plain look.
        /// </summary>
        private UnityEngine.Material _matLUt;

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            this.imgDefault = (FairyGUI.GImage)this.GetChild("imgDefault");
            this.lblName = (FairyGUI.GTextField)this.GetChild("lblName");
            this.imgMask = (FairyGUI.GImage)this.GetChild("imgMask");
        }

        /// <summary>
        /// The old material goes back to the pool before a new one is taken, so each item holds at
        /// most one.
        /// </summary>
        public void InitLUtFilter(LUT_TYPE type)
        {
            LUtFilter.PushMat(_matLUt);
            //NOTE : func arc, material used, can't be the same object
            _matLUt = LUtFilter.PopMat(type);
            imgDefault.material = _matLUt;
            this.lblName.text = LUtFilter.FetchFilterName(type);
        }

        /// <summary>
        /// The plain look uses no material and the TIPS_70 label.
        /// </summary>
        public void InitNormal()
        {
            LUtFilter.PushMat(_matLUt);
            _matLUt = null;
            imgDefault.material = null;
            this.lblName.text = GameText.TIPS_70;
        }

        public override void Dispose()
        {
            LUtFilter.PushMat(_matLUt);
            _matLUt = null;
            base.Dispose();
        }

        public static UICustomFilterItem CreateInstance()
		{
			return (UICustomFilterItem)UIPackage.CreateObject("Lobby","CustomFilterItem");
		}

		public const string URL = "ui://37b09f24i9k9wne";

		public GImage imgDefault;
		public GTextField lblName;
		public GImage imgMask;
	}
}
