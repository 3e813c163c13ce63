/*
 * Wrapper cell holding a brief picture item. The item flies in from below the stage the first time
 * it is added to its wrapper and can fly out after a delay. Removing it from the wrapper disposes
 * it.
 */
using FairyGUI;
using UnityEngine;

namespace UI.Lobby
{
    public class UIPictureItemAnm : GComponent, IWrapperItem
    {
        public UIPictureBriefItem comPicture;
        public UIPictureScreenProbe comProbe;
        public Transition tlFlyIn;
        public Transition tlFlyOut;
        public const string URL = "ui://37b09f24ijwfwfi";

        public static Vector2Int STAND_SIZE = new Vector2Int(320, 232);
        /// <summary>
        /// Limits the fly-in to one play per instance.
        /// </summary>
        private bool _anmPlayed;

        public UIPictureItemAnm()
        {
        }

        public static UIPictureItemAnm CreateInstance()
        {
            return (UIPictureItemAnm)UIPackage.CreateObject("Lobby", "PictureItemAnm");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            comPicture = (UIPictureBriefItem)GetChild("comPicture");
            comProbe = (UIPictureScreenProbe)GetChild("comProbe");
            tlFlyIn = GetTransition("tlFlyIn");
            tlFlyOut = GetTransition("tlFlyOut");
        }
        public override void ConstructFromResource()
        {
            base.ConstructFromResource();

        }

        public override void Dispose()
        {
            base.Dispose();
        }

        public void Init(int pictureId)
        {
            comPicture.InitPictureInfo(pictureId);
        }

        public void DelayFlyOut(float dur)
        {
            // The end point is set to (0, stage height) on each call, so the item leaves below the
            // current stage. A dur of zero plays at once; any other value delays a single play by
            // dur seconds.
            tlFlyOut.SetValue("endValue", 0, GRoot.inst.height);
            if(dur==0)
                tlFlyOut.Play();
            else
                tlFlyOut.Play(1, dur, null);
        }

        public GObject obj { get { return this; } }


        public void OnAdd2Wrapper()
        {
            if (_anmPlayed || !UIAnmCfg.pictureItemAnm)
                return;
            // The start point is set to (0, stage height), so the item rises from just below the
            // stage.
            tlFlyIn.SetValue("beginValue", 0, GRoot.inst.height);
            tlFlyIn.Play();
            _anmPlayed = true;
        }

        public void OnRemovedWrapper()
        {
            // Removal ends this cell's life, so it cannot be added again afterwards.
            Dispose();
        }
    }
}
