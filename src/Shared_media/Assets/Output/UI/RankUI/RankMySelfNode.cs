/*
 * Shows the player's own ranking row: a medal with the rank, or an unranked label, next to the
 * avatar, display name and current level from the local user data. Like the list row, it binds
 * children 1 to 4 by index in ConstructFromXML.
 */
using FairyGUI;
using UnityEngine;

namespace RankUI
{
	public class RankMySelfNode: FairyGUI.GComponent
	{
		public RankMedalCellNode medalNode;
		public FairyGUI.GButton avatarNode;
		public FairyGUI.GTextField nameLabel;
		public FairyGUI.GTextField levelLabel;
		public const string URL = "ui://jm7eqeh8odhyn";

		/// <summary>
		/// 自己的名次：未上榜时名次为 0
		/// </summary>
		public void reload(RankRequestDataResultObject resultObj)
		{
			GameBaseUserData userData = DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData;
			// A rank of 0 or below means unranked; ranks 1 to 3 get medal states 0 to 2, and rank
			// 4 or more shares state 3.
			if (resultObj.currentNo > 0)
			{
				medalNode.status.selectedIndex = Mathf.Clamp(resultObj.currentNo, 1, 4) - 1;
				medalNode.title = resultObj.currentNo.ToString();
			}
			else
			{
				// Unranked reuses state 3 with a localized label in place of a number.
				medalNode.status.selectedIndex = 3;
				medalNode.title = Common.LocalizedStringForKey("未上榜");
			}
			(avatarNode as CommonUI.AvatarNode).reload(ObjectConvert.toInt(userData.avatar));
			nameLabel.text = userData.showName;
			levelLabel.text = string.Format(Common.LocalizedStringForKey("{0}关"), resultObj.currentLevel);
		}

		public static RankMySelfNode CreateInstance()
		{
			return (RankMySelfNode)UIPackage.CreateObject("RankUI", "RankMySelfNode");
		}

		public RankMySelfNode()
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
