/*
 * Wraps the Common package's LoadingCom and ties its t0 transition to the ctrlState controller: t0
 * loops while index 0 is selected and stops at any other index.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace UI.Common
{
	public class UILoadingCom : GComponent
	{
		public Controller ctrlState;
		public Controller ctrlBg;
		public GImage imgLoading;
		public Transition t0;

		public const string URL = "ui://qkml7bqkj67q1s";

		public UILoadingCom()
		{
		}

		public static UILoadingCom CreateInstance()
		{
			return (UILoadingCom)UIPackage.CreateObject("Common", "LoadingCom");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			ctrlState = GetController("ctrlState");
			ctrlBg = GetController("ctrlBg");
			imgLoading = (GImage)GetChild("imgLoading");
			t0 = GetTransition("t0");
		}

		public override void ConstructFromResource()
		{
			base.ConstructFromResource();

			ctrlState.onChanged.Add(OnStateChanged);
			// Index 2 is selected after the handler is attached, so any resulting change event
			// reaches it and leaves t0 stopped.
			ctrlState.SetSelectedIndex(2);
		}

		public override void Dispose()
		{
			ctrlState.onChanged.Remove(OnStateChanged);
			base.Dispose();
		}

		private void OnStateChanged(EventContext context)
		{
			if (ctrlState.selectedIndex == 0)
			{
				// A count of -1 repeats the transition indefinitely, with no delay and no
				// completion callback.
				t0.Play(-1, 0, null);
			}
			else
			{
				t0.Stop();
			}
		}
	}
}
