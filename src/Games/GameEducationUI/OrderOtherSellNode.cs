/*
 * Lists, in a single list, the open orders of the three Dashu order pools. reloadData subscribes
 * to resource and chip changes on the education data and to each pool's refresh event, then builds
 * the flattened order list. A pool refresh rebuilds the list at once. A resource change schedules
 * reloadLater, which runs reloadData again on a later tick. Dispose removes the pending timer and
 * every handler it added.
 */
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;

namespace GameEducationUI
{
	/// <summary>
	/// 大数订单池的订单
	/// </summary>
	public class OrderOtherSellNode : FairyGUI.GComponent
	{
		public FairyGUI.GTextField titleLabel;
		public FairyGUI.GList list;
		public FairyGUI.GButton infoBtn;
		public const string URL = "ui://8z69s5wted2xd5r";

		public EducationData educationData { get; private set; }

		/// <summary>
		/// These are the pools currently subscribed to. They are kept so their handlers can be
		/// detached on the next reload and on dispose.
		/// </summary>
		private List<OrderPoolData> _poolDatas = new List<OrderPoolData>();
		/// <summary>
		/// Visible orders from all pools, in pool order. A list item's index is its position here.
		/// </summary>
		private List<OrderData> _orderDatas = new List<OrderData>();

		public override void ConstructFromResource()
		{
			base.ConstructFromResource();

			list.itemRenderer = ListItemRenderer;
			infoBtn.onClick.Add(infoEvent);
		}

		public override void Dispose()
		{
			Timers.inst.Remove(reloadLater);
			if (educationData != null)
			{
				educationData.changeResourceEvent -= changeEvent;
				educationData.weaponChipChangedEvent -= changeEvent;
			}
			foreach (OrderPoolData poolData in _poolDatas)
			{
				poolData.onRefreshPoolEvent -= refreshPoolEvent;
			}
			_poolDatas.Clear();
			educationData = null;

			base.Dispose();
		}

		public void reloadData(EducationData educationData)
		{
			this.educationData = educationData;
			// Removing before adding leaves one subscription when reloadData runs again with the
			// same data.
			this.educationData.changeResourceEvent -= changeEvent;
			this.educationData.changeResourceEvent += changeEvent;
			this.educationData.weaponChipChangedEvent -= changeEvent;
			this.educationData.weaponChipChangedEvent += changeEvent;
			// Handlers are detached from the old pools first, so repeated reloads do not stack
			// handlers on the same pool objects.
			foreach (OrderPoolData poolData in _poolDatas)
			{
				poolData.onRefreshPoolEvent -= refreshPoolEvent;
			}
			_poolDatas.Clear();
			_poolDatas.Add(educationData.getOrderPoolData(OrderPoolId.Dashu2));
			_poolDatas.Add(educationData.getOrderPoolData(OrderPoolId.Dashu3));
			_poolDatas.Add(educationData.getOrderPoolData(OrderPoolId.Dashu4));
			foreach (OrderPoolData poolData in _poolDatas)
			{
				poolData.onRefreshPoolEvent += refreshPoolEvent;
			}
			titleLabel.text = Common.LocalizedStringForKey("兑换");
			reloadList();
		}

		private void refreshPoolEvent(OrderPoolData orderPoolData)
		{
			reloadList();
		}

		//出售或兑换后资源、碎片变了：下一帧重新读取订单池
		private void changeEvent(int id)
		{
			// FairyGUI reuses the pending timer when the same callback is added again, so several
			// changes before the tick cause one reload.
			Timers.inst.Add(0, 1, reloadLater);
		}

		private void reloadLater(object param = null)
		{
			// The reload is skipped when educationData has been cleared.
			if (educationData != null)
			{
				reloadData(educationData);
			}
		}

		private void reloadList()
		{
			_orderDatas.Clear();
			foreach (OrderPoolData poolData in _poolDatas)
			{
				// Only orders with status 1 or 3 are kept; status 3 cells show as sold out. For
				// example, pools with 2, 0 and 1 matching orders give 3 items in that order.
				_orderDatas.AddRange(poolData.orderDatas.FindAll(x => x.status == 1 || x.status == 3));
			}
			// Setting numItems makes the list call ListItemRenderer for each item it shows.
			list.numItems = _orderDatas.Count;
		}

		private void ListItemRenderer(int index, GObject obj)
		{
			(obj as OrderProductCellNode).reload(_orderDatas[index]);
		}

		private void infoEvent()
		{
			// Opens the info window for the Dashu pool type.
			OrderInfoWindow window = new OrderInfoWindow(OrderPoolType.Dashu);
			SingletonData<PopupManager>.Instance.ShowWindow(window);
		}

		public static OrderOtherSellNode CreateInstance()
		{
			return (OrderOtherSellNode)FairyGUI.UIPackage.CreateObject("GameEducationUI", "OrderOtherSellNode");
		}

		public OrderOtherSellNode()
		{
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			titleLabel = (FairyGUI.GTextField)GetChildAt(1);
			list = (FairyGUI.GList)GetChildAt(2);
			infoBtn = (FairyGUI.GButton)GetChildAt(3);
		}
	}
}
