/*
 * Defines a TaskAdventureUI label whose first child is a reward chip component, cast to its typed
 * class and cached after the base XML construction builds the children.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace TaskAdventureUI
{
	public class TaskInfoChipCellNode: FairyGUI.GLabel
	{
		public TaskRewardChipNode iconNode;
		public const string URL = "ui://yodau09lhwe2k";

		public static TaskInfoChipCellNode CreateInstance()
		{
			return (TaskInfoChipCellNode)UIPackage.CreateObject("TaskAdventureUI", "TaskInfoChipCellNode");
		}

		public TaskInfoChipCellNode()
		{
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			iconNode = (TaskRewardChipNode)GetChildAt(0);
		}
	}
}
