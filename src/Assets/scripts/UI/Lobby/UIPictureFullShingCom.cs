/*
 * Icon component that, once built, carries a blur filter on its loader; its finish handler empties
 * the loader and hides the whole component, and the lit transition is bound for callers to play.
 */
using FairyGUI;
using UI.Common;
using UnityEngine;

namespace UI.Lobby
{
    public class UIPictureFullShingCom : GComponent
    {
        public GLoader imgIcon;
        public Transition tlLit;
        public const string URL = "ui://37b09f24lgizwk5";

        private BlurFilter _filterShadow;

        public UIPictureFullShingCom()
        {
        }

        public static UIPictureFullShingCom CreateInstance()
        {
            return (UIPictureFullShingCom)UIPackage.CreateObject("Lobby", "PictureFullShingCom");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            imgIcon = (GLoader)GetChild("imgIcon");
            tlLit = GetTransition("tlLit");
        }
        public override void ConstructFromResource()
        {
            base.ConstructFromResource();
            // Runs after the base build, by which point the XML hook has bound imgIcon, so the
            // filter can be attached to it.
            _filterShadow = new BlurFilter();
            _filterShadow.blurSize = 0.01002f;
            imgIcon.filter = _filterShadow;
        }
        public override void Dispose()
        {
            _filterShadow = null;
            base.Dispose();
        }
        public void Shing(NTexture texIcon)
        {
        }

        void OnFinished()
        {
            // Skips work on a disposed component, whose children can no longer be touched.
            if (isDisposed)
                return;
            imgIcon.texture = null;
            visible = false;
        }
    }
}
