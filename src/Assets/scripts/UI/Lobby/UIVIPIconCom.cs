/*
 * Event handlers for a VIP icon. A click shows TIPS_20 when already subscribed and otherwise
 * returns early if the network is down. Joining the stage removes and then re-adds the
 * TimeManager.Add(10, OnDelayShing) call.
 */
using DG.Tweening;
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;

namespace UI.Lobby
{
	public class UIVIPIconCom
	{
		public UIVIPIconCom()
		{
	
		}


		private void OnSubUpdate(object obj = null)
		{
		}

		private void OnTestClick(EventContext context)
		{
			if(StoreModel.inst.subscribed )
			{
				//已经订阅过了
				WinTool.ShowConfirm(GameText.TIPS_20);
			}
			else if(!NetworkUtil.IsNetworkAvaiable())
			{
				return;
			}
		}

		private void OnAdd2Stage(EventContext context)
		{
			TimeManager.Remove(OnDelayShing);
			TimeManager.Add(10, OnDelayShing);
		}

		private void OnDelayShing()
		{

		}
	}
}
