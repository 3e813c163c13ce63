/*
 * Fills a picture list in one of two modes. InitMyPackages shows the going pictures followed by
 * two extra slots, and InitMyPass shows the pass list with no extra slots. Each Init stores the
 * source list, swaps in the matching item renderer, sets the item count and resizes the list to
 * fit every item. Both renderers index into _lstMyPackId, so an Init must run before the list
 * renders.
 */
using System; // Action
using System.Collections; //Queue
using System.Collections.Generic;
using UnityEngine;
using FairyGUI;

namespace UI.Lobby
{
	public class UIMyPictureFrame : GComponent
	{
		public GList lstPackages;
		public const string URL = "ui://37b09f24k0ib5q";

        /// <summary>
        /// Ids fetched by the last Init call; the renderers read it by item index.
        /// </summary>
        private List<int> _lstMyPackId = null;
        private bool _isPass = false;

        public static UIMyPictureFrame CreateInstance()
        {
            return (UIMyPictureFrame)UIPackage.CreateObject("Lobby", "MyPictureFrame");
        }
        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			lstPackages = (GList)GetChild("lstPackages");
		}

        public override void ConstructFromResource()
        {
            base.ConstructFromResource();
        }

        public override void Dispose()
        {
            _lstMyPackId = null;
            base.Dispose();
        }

        public void InitMyPackages()
        {
            _isPass = false;
            _lstMyPackId = GameModel.inst.FetchGoingPictures();
            lstPackages.itemRenderer = OnPictureRender;
            // The two extra items are the finish and more slots. For example, 3 going pictures
            // give 5 items: indices 0 to 2 are pictures, 3 is finish and 4 is more.
            lstPackages.numItems = _lstMyPackId.Count + 2;
            lstPackages.ResizeToFit(lstPackages.numItems);
        }
        public void InitMyPass()
        {
            _isPass = true;
            _lstMyPackId = RecordModel.inst.FetchPassList();
            lstPackages.itemRenderer = OnPassRender;
            lstPackages.numItems = _lstMyPackId.Count;
            lstPackages.ResizeToFit(lstPackages.numItems);
        }

        internal void OnBackClick()
        {

        }

        /// <summary>
        /// Index mapping: below Count shows a picture, equal to Count shows the finish slot, and
        /// anything above that shows the more slot.
        /// </summary>
        private void OnPictureRender(int index, GObject item)
        {
            UIPictureItem itemPicture = item as UIPictureItem;

            if (index < _lstMyPackId.Count)
            {
                itemPicture.Switch2Mine(_lstMyPackId[index], index);
            }
            else if (index == _lstMyPackId.Count)
            {
                itemPicture.Switch2Finish();
            }
            else
            {
                itemPicture.Switch2More();
            }
        }

        private void OnPassRender(int index, GObject item)
        {
            UIPictureItem itemPicture = item as UIPictureItem;
            itemPicture.Switch2Passed(_lstMyPackId[index], index);
        }
	}
}
