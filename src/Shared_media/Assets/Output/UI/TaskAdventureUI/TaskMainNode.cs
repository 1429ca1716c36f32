/*
 * Holds the task wrapper as child 0 of a TaskAdventureUI component, cast to its typed class once
 * the base XML construction has built the children.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace TaskAdventureUI
{
	public class TaskMainNode: FairyGUI.GComponent
	{
		public TaskAdapterNode adapterNode;
		public const string URL = "ui://yodau09ldb4ga";

		public static TaskMainNode CreateInstance()
		{
			return (TaskMainNode)UIPackage.CreateObject("TaskAdventureUI", "TaskMainNode");
		}

		public TaskMainNode()
		{
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			adapterNode = (TaskAdapterNode)GetChildAt(0);
		}
	}
}
