/*
 * Wrapper-list entry that holds a UIPackItem and animates it flying in from the bottom of the
 * screen and out again. As an IWrapperItem it plays the fly-in the first time it is added to a
 * wrapper, but only while UIAnmCfg.packItemAnm is on. It disposes itself when removed.
 */
using FairyGUI;
using UnityEngine;

namespace UI.Lobby
{
    public partial class UIPackItemAnm : GComponent
    {
        public UIPackItem itemPack;
        public Transition tlFlyIn;

        public Transition tlFlyOut;

        public const string URL = "ui://37b09f24ijwfwfd";

        public static UIPackItemAnm CreateInstance()
        {
            return (UIPackItemAnm)UIPackage.CreateObject("Lobby", "PackItemAnm");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            itemPack = (UIPackItem)GetChild("itemPack");
            tlFlyIn = GetTransition("tlFlyIn");
            tlFlyOut = GetTransition("tlFlyOut");
        }
    }

    // impl
    public partial class UIPackItemAnm : GComponent, IWrapperItem
    {
        //---------
        // impl
        //---------
        public static Vector2Int STAND_SIZE = new Vector2Int(273, 220);

        private int _idxItem;
        private bool _anmPlayed;

        public UIPackItemAnm() { }

        public override void ConstructFromResource()
        {
            base.ConstructFromResource();
        }

        public override void Dispose()
        {
            base.Dispose();
        }

        /// <summary>
        /// Passes everything to the inner tile, which skips the refresh when the pack id is
        /// unchanged.
        /// </summary>
        public void Init(int packId, int theme, int idx, int pos)
        {
            _idxItem = idx;
            itemPack.InitPackInfo(packId, theme, idx, pos);
        }

        public void DelayFlyOut(float dur)
        {
            // The end value is set to (0, GRoot height) on each call, so it follows the current
            // screen height.
            tlFlyOut.SetValue("endValue", 0, GRoot.inst.height);
            if(dur == 0)
            {
                // A duration of 0 plays at once. Any other value plays the transition once after
                // dur seconds of delay.
                tlFlyOut.Play();
            }
            else
            {
                tlFlyOut.Play(1, dur, null);
            }
        }

        public GObject obj
        {
            get
            {
                return this;
            }
        }

        public void OnAdd2Wrapper()
        {
            // _anmPlayed limits the fly-in to once per instance, and the global flag can switch it
            // off entirely.
            if(_anmPlayed || !UIAnmCfg.packItemAnm)
            {
                return;
            }
            tlFlyIn.SetValue("beginValue", 0, GRoot.inst.height);
            tlFlyIn.Play();
            _anmPlayed = true;
        }

        /// <summary>
        /// Removal destroys this entry, so it is never reused.
        /// </summary>
        public void OnRemovedWrapper()
        {
            Dispose();
        }
    }
}
