/*
 * Lists seven filter items with a finger-gesture helper attached. Each change of the selected
 * index is reported to the callback given in InitFilter.
 */
using DG.Tweening;
using FairyGUI;
using UnityEngine;

namespace UI.Lobby
{
    public class UICustomFilterSltCom : GComponent
    {

        DelegateDef.calleeInt2Void _calleeSltChange;
        VListFinger _finger;
        /// <summary>
        /// Starts at -1 so the first OnFilterClick always reports index 0.
        /// </summary>
        int _sltIdx = -1;

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            this.lstFilters = (FairyGUI.GList)this.GetChild("lstFilters");
        }

        public static FairyGUI.NTexture texBriefWrapper { get; private set; }
        public static RenderTexture texBrief;

        public override void ConstructFromResource()
        {
            base.ConstructFromResource();
            lstFilters.itemRenderer = this.OnFilterRender;
            lstFilters.onClickItem.Add(OnFilterClick);
            // The gesture helper is created here and disposed in Dispose.
            _finger = new VListFinger();
            _finger.InitGesture(this.lstFilters);
        }

        public override void Dispose()
        {
            if (null != _finger)
            {
                _finger.Dispose();
            }
            base.Dispose();
        }

        /// <summary>
        /// The callback is stored first because OnFilterClick calls it directly. Seven items are
        /// rendered, item 0 is selected, and the call reports it.
        /// </summary>
        public void InitFilter(DelegateDef.calleeInt2Void calleeSltChange)
        {
            _calleeSltChange = calleeSltChange;
            this.lstFilters.numItems = 7;
            this.lstFilters.selectedIndex = 0;
            OnFilterClick();
        }

        /// <summary>
        /// Item i shows the filter whose LUT_TYPE value is i.
        /// </summary>
        private void OnFilterRender(int index, GObject item)
        {
            UICustomFilterItem holder = item as UICustomFilterItem;
            holder.InitLUtFilter((LUT_TYPE)index);
        }

        /// <summary>
        /// Called by list clicks and by InitFilter. It reports only when selectedIndex differs from
        /// the last reported index.
        /// </summary>
        private void OnFilterClick(EventContext context = null)
        {
            int idx = this.lstFilters.selectedIndex;
            if (idx == _sltIdx)
            {
                return;
            }
            _sltIdx = idx;
            _calleeSltChange(idx);
        }

        public static UICustomFilterSltCom CreateInstance()
		{
			return (UICustomFilterSltCom)UIPackage.CreateObject("Lobby","CustomFilterSltCom");
		}

		public const string URL = "ui://37b09f24i9k9wnf";

		public GList lstFilters;
	}
}
