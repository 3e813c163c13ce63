/*
 * Wraps the Common package's ViewRectCom, whose two marker graphs, gpLT and gpRB, define a
 * rectangle in world space.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace UI.Common
{
	public class UIViewRectCom : GComponent
	{
		public GGraph gpLT;
		public GGraph gpRB;

		public const string URL = "ui://qkml7bqkrlvwwc1";

		public UIViewRectCom()
		{
		}

		public static UIViewRectCom CreateInstance()
		{
			return (UIViewRectCom)UIPackage.CreateObject("Common", "ViewRectCom");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);
			gpLT = (GGraph)GetChild("gpLT");
			gpRB = (GGraph)GetChild("gpRB");
		}

		public Rect rectViewPort
		{
			get
			{
				// Recomputed from the markers' current positions on each access. gpLT supplies
				// xMin and yMin, and gpRB supplies xMax and yMax.
				Vector2 lt = gpLT.displayObject.cachedTransform.position;
				Vector2 rb = gpRB.displayObject.cachedTransform.position;
				return Rect.MinMaxRect(lt.x, lt.y, rb.x, rb.y);
			}
		}
	}
}
