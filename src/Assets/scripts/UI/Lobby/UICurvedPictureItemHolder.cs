/*
 * One slot of a curved picture list. ctrlState page 0 shows a picture through comPicture, while
 * ShowCamera, ShowGallery and ShowEmpty select pages 1, 2 and 3. SwitchState keeps comPicture
 * visible only on page 0. For that reason, OnUnlocked refreshes the mark only on that page, and
 * CalIconRect measures comPicture in global coordinates.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace UI.Lobby
{
	public class UICurvedPictureItemHolder : GComponent
	{
		public Controller ctrlState;
		public UIPictureBriefItem comPicture;

		public const string URL = "ui://37b09f24zz0008";

		/// <summary>
		/// 在 UICurvedPictureList 中的下标(含首尾占位)
		/// </summary>
		public int idx;

		public UICurvedPictureItemHolder()
		{
		}

		public static UICurvedPictureItemHolder CreateInstance()
		{
			return (UICurvedPictureItemHolder)UIPackage.CreateObject("Lobby", "CurvedPictureItemHolder");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			ctrlState = GetController("ctrlState");
			comPicture = (UIPictureBriefItem)GetChild("comPicture");
		}

		public void ShowPicture(int pictureId, int index)
		{
			SwitchState(0);
			comPicture.InitPictureInfo(pictureId);
		}

		public void ShowCamera()
		{
			SwitchState(1);
		}

		public void ShowGallery()
		{
			SwitchState(2);
		}

		//首尾占位
		public void ShowEmpty()
		{
			SwitchState(3);
		}

		/// <summary>
		/// 解锁特效结束, 刷新标记
		/// </summary>
		public void OnUnlocked()
		{
			// On other pages comPicture is hidden, so its mark is not refreshed.
			if (ctrlState.selectedIndex == 0)
				comPicture.comPictureMark.RefreshInfo();
		}

		/// <summary>
		/// 图片在屏幕(全局)坐标下的区域
		/// </summary>
		public Rect CalIconRect()
		{
			return comPicture.TransformRect(new Rect(0, 0, comPicture.width, comPicture.height), null);
		}

		private void SwitchState(int state)
		{
			ctrlState.selectedIndex = state;
			comPicture.visible = state == 0;
		}
	}
}
