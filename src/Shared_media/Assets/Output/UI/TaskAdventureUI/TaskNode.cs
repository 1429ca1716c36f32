/*
 * Binds the task content component to typed fields: background, title, time label and list,
 * fetched by position after base XML construction.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace TaskAdventureUI
{
	public class TaskNode: FairyGUI.GComponent
	{
		public FairyGUI.GImage bg;
		public FairyGUI.GTextField titleLabel;
		public FairyGUI.GTextField timeLabel;
		public FairyGUI.GList list;
		public const string URL = "ui://yodau09ldb4gb";

		public static TaskNode CreateInstance()
		{
			return (TaskNode)UIPackage.CreateObject("TaskAdventureUI", "TaskNode");
		}

		public TaskNode()
		{
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			bg = (FairyGUI.GImage)GetChildAt(0);
			titleLabel = (FairyGUI.GTextField)GetChildAt(1);
			// Child 2 is skipped, so timeLabel and list come from children 3 and 4.
			timeLabel = (FairyGUI.GTextField)GetChildAt(3);
			list = (FairyGUI.GList)GetChildAt(4);
		}
	}
}
