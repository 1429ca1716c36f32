/*
 * Ranking panel that pairs a list of ranking rows with the player's own row. reload sets the list
 * length from educationData's latest rank result and refreshes the own row; the list then calls
 * ListItemRenderer to fill each row from the same result by index. educationData must be set
 * before reload or any row render.
 */
using FairyGUI;
using UnityEngine;

namespace RankUI
{
	public class RankJoinedNode: FairyGUI.GComponent
	{
		public FairyGUI.GList list;
		public RankMySelfNode mySelfNode;
		public const string URL = "ui://jm7eqeh8odhyd";

		public EducationData educationData;

		public override void ConstructFromResource()
		{
			base.ConstructFromResource();

			// Runs after the base call, because list is only bound once the base has built the
			// children.
			list.itemRenderer = ListItemRenderer;
		}

		public override void Dispose()
		{
			educationData = null;

			base.Dispose();
		}

		/// <summary>
		/// 按最新的排行榜数据刷新列表和自己的名次
		/// </summary>
		public void reload()
		{
			RankRequestDataResultObject resultObj = educationData.requestDataObject.resultObj;
			list.numItems = resultObj.list.Count;
			mySelfNode.reload(resultObj);
		}

		private void ListItemRenderer(int index, GObject obj)
		{
			RankCellNode cellNode = obj as RankCellNode;
			cellNode.reload(educationData.requestDataObject.resultObj.list[index]);
		}

		public static RankJoinedNode CreateInstance()
		{
			return (RankJoinedNode)UIPackage.CreateObject("RankUI", "RankJoinedNode");
		}

		public RankJoinedNode()
		{
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);
			
			list = (FairyGUI.GList)GetChildAt(0);
			mySelfNode = (RankMySelfNode)GetChildAt(1);
		}
	}
}
