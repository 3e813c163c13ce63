/*
 * Binds the roulette frame built from the "GamePlay" package, item "RouletteFrame", to typed
 * fields for its controller, child widgets and transitions. CreateInstance builds the object and
 * casts it. ConstructFromXML, which FairyGUI calls while building the component, looks up each
 * member by its editor name. Each field is therefore null until that step has run, and a child
 * cast throws if the editor object is of another type.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace UI.GamePlay {
    public class UIRouletteFrame : GComponent {
        public Controller ctrlRewardRouletteCount;
        /// <summary>
        /// The six reward slots; see UIRouletteItems.
        /// </summary>
        public UIRouletteItems frmItems;
        public GButton btnBack;
        public UIRouletteBtn btnStartRoulette;
        public GButton btnSpin;
        public Transition rotate_star;
        public Transition rotate_over1;
        public Transition rotate_over3;
        public Transition rotate_over5;
        public Transition rotate_over6;
        public Transition rotate_over4;
        public Transition rotate_over2;
        public Transition t2;
        public Transition t13;
        public Transition t14;

        public const string URL = "ui://36y9pv8tv3j936";

        public static UIRouletteFrame CreateInstance() {
            return (UIRouletteFrame)UIPackage.CreateObject("GamePlay", "RouletteFrame");
        }

        public override void ConstructFromXML(XML xml) {
            base.ConstructFromXML(xml);

            ctrlRewardRouletteCount = GetController("ctrlRewardRouletteCount");
            frmItems = (UIRouletteItems)GetChild("frmItems");
            btnBack = (GButton)GetChild("btnBack");
            btnStartRoulette = (UIRouletteBtn)GetChild("btnStartRoulette");
            btnSpin = (GButton)GetChild("btnSpin");
            rotate_star = GetTransition("rotate_star");
            // The rotate_over transitions are bound out of numeric order, but each lookup goes by
            // name, so the order has no effect.
            rotate_over1 = GetTransition("rotate_over1");
            rotate_over3 = GetTransition("rotate_over3");
            rotate_over5 = GetTransition("rotate_over5");
            rotate_over6 = GetTransition("rotate_over6");
            rotate_over4 = GetTransition("rotate_over4");
            rotate_over2 = GetTransition("rotate_over2");
            t2 = GetTransition("t2");
            t13 = GetTransition("t13");
            t14 = GetTransition("t14");
        }
    }
}
