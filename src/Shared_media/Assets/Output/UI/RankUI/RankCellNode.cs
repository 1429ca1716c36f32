/*
 * Shows one ranking entry as a list row: medal with the rank number, avatar, user name and reached
 * level. ConstructFromXML binds the fields to children 1 to 4 by index, so reload works only after
 * construction and relies on that child order.
 */
using FairyGUI;
using UnityEngine;

namespace RankUI
{
	public class RankCellNode: FairyGUI.GComponent
	{
		public RankMedalCellNode medalNode;
		public FairyGUI.GButton avatarNode;
		public FairyGUI.GTextField nameLabel;
		public FairyGUI.GTextField levelLabel;
		public const string URL = "ui://jm7eqeh8odhye";

		public void reload(RankRequestResultPeopleObject peopleObject)
		{
			// Ranks 1 to 3 pick medal states 0 to 2, and any rank of 4 or more picks state 3, e.g.
			// rank 7 gives 4 - 1 = 3.
			medalNode.status.selectedIndex = Mathf.Clamp(peopleObject.no, 1, 4) - 1;
			medalNode.title = peopleObject.no.ToString();
			(avatarNode as CommonUI.AvatarNode).reload(peopleObject.userAvatarId);
			nameLabel.text = peopleObject.userName;
			levelLabel.text = string.Format(Common.LocalizedStringForKey("{0}关"), peopleObject.level);
		}

		public static RankCellNode CreateInstance()
		{
			return (RankCellNode)UIPackage.CreateObject("RankUI", "RankCellNode");
		}

		public RankCellNode()
		{
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);
			
			medalNode = (RankMedalCellNode)GetChildAt(1);
			avatarNode = (FairyGUI.GButton)GetChildAt(2);
			nameLabel = (FairyGUI.GTextField)GetChildAt(3);
			levelLabel = (FairyGUI.GTextField)GetChildAt(4);
		}
	}
}
