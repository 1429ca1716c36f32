/*
 * Binds the controls of the accessory upgrade panel body from the package layout: a status
 * controller, labels, equip, upgrade, unload and sell buttons, two lists and a transition. It
 * holds no logic of its own, so callers fill and wire these fields.
 */
using FairyGUI;
using UnityEngine;

namespace GameEducationUI
{
	public class ACCUpgradeNode : GComponent
	{
		public const string URL = "ui://8z69s5wtkxu6d7m";

		public Controller btnStatus;
		public GImage bg;
		public GImage contentBg;
		public GComponent iconNode;
		public GTextField nameLabel;
		public GTextField levelLabel;
		public GButton equipBtn;
		public GButton upgradeBtn;
		public GButton unloadBtn;
		public GList bookList;
		public GTextField label2;
		public GTextField label1;
		public GTextField rateLabel;
		public GButton sellBtn;
		public GImage bg2;
		public GTextField upgradeLabel;
		public GList list;
		public GTextField tipsLabel;
		public Transition uogradeAni;

		public static ACCUpgradeNode CreateInstance()
		{
			return (ACCUpgradeNode)UIPackage.CreateObject("GameEducationUI", "ACCUpgradeNode");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			// btnStatus is the first controller and uogradeAni is the first transition in the
			// layout.
			btnStatus = GetControllerAt(0);
			bg = (GImage)GetChildAt(0);
			contentBg = (GImage)GetChildAt(1);
			iconNode = (GComponent)GetChildAt(2);
			nameLabel = (GTextField)GetChildAt(3);
			levelLabel = (GTextField)GetChildAt(4);
			equipBtn = (GButton)GetChildAt(5);
			upgradeBtn = (GButton)GetChildAt(6);
			unloadBtn = (GButton)GetChildAt(7);
			bookList = (GList)GetChildAt(8);
			label2 = (GTextField)GetChildAt(9);
			label1 = (GTextField)GetChildAt(10);
			rateLabel = (GTextField)GetChildAt(11);
			sellBtn = (GButton)GetChildAt(12);
			// Children 13, 14 and 18 are left unbound. Every index here must match the layout
			// order, or the cast throws.
			bg2 = (GImage)GetChildAt(15);
			upgradeLabel = (GTextField)GetChildAt(16);
			list = (GList)GetChildAt(17);
			tipsLabel = (GTextField)GetChildAt(19);
			uogradeAni = GetTransitionAt(0);
		}
	}
}
