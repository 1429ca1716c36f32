/*
 * Defines a TaskAdventureUI label component whose first child, an icon loader, is cached as a
 * typed field once the base XML construction has built the children.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace TaskAdventureUI
{
	public class TaskInfoCellNode: FairyGUI.GLabel
	{
		public FairyGUI.GLoader iconNode;
		public const string URL = "ui://yodau09lhwe2h";

		public static TaskInfoCellNode CreateInstance()
		{
			return (TaskInfoCellNode)UIPackage.CreateObject("TaskAdventureUI", "TaskInfoCellNode");
		}

		public TaskInfoCellNode()
		{
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			iconNode = (FairyGUI.GLoader)GetChildAt(0);
		}
	}
}
