/*
 * UI binding for the GamePlay "Cirrus" component; ConstructFromXML looks up its bar, flower and
 * transition by name. AddaptSize stretches both the component and its bar, and PlayEnd2Spin plays
 * the closing animations.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace UI.GamePlay
{
	public class UICirrus : GComponent
	{
		public GImage imgBar;
		public UICirrusFlower comFlower;
		public Transition tlEnd2Spin;

		public const string URL = "ui://36y9pv8tzz0009";

		public UICirrus()
		{
		}

		public static UICirrus CreateInstance()
		{
			return (UICirrus)UIPackage.CreateObject("GamePlay", "Cirrus");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			imgBar = (GImage)GetChild("imgBar");
			comFlower = (UICirrusFlower)GetChild("comFlower");
			tlEnd2Spin = GetTransition("tlEnd2Spin");
		}

		/// <summary>
		/// 藤蔓随操作栏高度拉伸
		/// </summary>
		public void AddaptSize(float h)
		{
			height = h;
			imgBar.height = h;
		}

		/// <summary>
		/// 拼完: 藤蔓收起, 花飞向转盘
		/// </summary>
		public void PlayEnd2Spin()
		{
			tlEnd2Spin.Play();
			comFlower.t0.Play();
			// The flower's centre, at half its width and height in local space, is converted to
			// global coordinates for the roulette entry.
			UIRouletteEnterCom.CheckFlow2Spin(comFlower.LocalToGlobal(new Vector2(comFlower.width * 0.5f, comFlower.height * 0.5f)), true);
		}
	}
}
