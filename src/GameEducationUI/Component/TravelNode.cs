/*
 * Lists the missions in educationData.showMissionDatas as MissionCellNode rows. The list always
 * has one more row than there are missions, and the extra last row is rendered hidden. Each
 * visible row is rebound through MissionCellNode.reload whenever the list renders it.
 */
using UnityEngine;
using FairyGUI;
using FairyGUI.Utils;

namespace GameEducationUI
{
	public class TravelNode : GComponent
	{
		public EducationData educationData { get; private set; }

		/// <summary>
		/// Mission count captured in ReloadData; itemRenderer uses it to tell mission rows from the
		/// trailing hidden row.
		/// </summary>
		private int _allCount;

		public GTextField titleLabel;
		public GList list;
		public Transition showAni;
		public Transition hiddenAni;
		public const string URL = "ui://8z69s5wtvj8pd5x";

		public static TravelNode CreateInstance()
		{
			return (TravelNode)UIPackage.CreateObject("GameEducationUI", "TravelNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);
			titleLabel = (GTextField)GetChildAt(1);
			list = (GList)GetChildAt(2);
			showAni = GetTransitionAt(0);
			hiddenAni = GetTransitionAt(1);
		}

		public override void ConstructFromResource()
		{
			base.ConstructFromResource();
			Awake();
		}

		public override void Dispose()
		{
			OnDestroy();
			base.Dispose();
		}

		void Awake()
		{
			list.itemRenderer = itemRenderer;
		}

		void OnDestroy()
		{
			educationData = null;
		}

		public void Reload(EducationData educationData, Vector2 size)
		{
			this.size = size;
			ReloadData(educationData);
		}

		public void ReloadData(EducationData educationData)
		{
			this.educationData = educationData;

			_allCount = this.educationData.showMissionDatas.Count;
			// For example, 4 missions give 5 items, and index 4 is the hidden extra row.
			list.numItems = _allCount + 1;
		}

		void itemRenderer(int index, GObject obj)
		{
			var itemNode = obj as MissionCellNode;
			if (index < _allCount)
			{
				var missionData = educationData.showMissionDatas[index];
				itemNode.reload(educationData, missionData);
				itemNode.visible = true;
			}
			else
			{
				// The extra row keeps whatever binding it had and is only hidden.
				itemNode.visible = false;
			}
		}
	}
}
