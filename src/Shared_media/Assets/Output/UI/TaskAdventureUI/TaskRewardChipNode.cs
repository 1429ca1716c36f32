/*
 * Caches child 0 of a TaskAdventureUI component as a plain nested component once the base XML
 * construction has built the children; no other behaviour is added.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace TaskAdventureUI
{
	public class TaskRewardChipNode: FairyGUI.GComponent
	{
		public FairyGUI.GComponent chipNode;
		public const string URL = "ui://yodau09lhwe2j";

		public static TaskRewardChipNode CreateInstance()
		{
			return (TaskRewardChipNode)UIPackage.CreateObject("TaskAdventureUI", "TaskRewardChipNode");
		}

		public TaskRewardChipNode()
		{
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			chipNode = (FairyGUI.GComponent)GetChildAt(0);
		}
	}
}
