/*
 * Shows the Dage order pool in one list, with its open orders first and then its unsold items.
 * reloadData subscribes to resource and chip changes and to the pool's refresh event, fetches the
 * pool again and rebuilds both lists. A pool refresh rebuilds the list at once. A resource change
 * schedules reloadLater for a later tick, which calls reloadData. Dispose removes the timer and
 * the handlers.
 */
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;

namespace GameEducationUI
{
	/// <summary>
	/// 原量订单池：订单和可出售的芯片
	/// </summary>
	public class OrderSellNode : FairyGUI.GComponent
	{
		public FairyGUI.GTextField titleLabel;
		public FairyGUI.GList list;
		public FairyGUI.GButton infoBtn;
		public const string URL = "ui://8z69s5wted2xd5q";

		public EducationData educationData { get; private set; }
		public OrderPoolData poolData { get; private set; }

		/// <summary>
		/// Orders fill the first list indices and sold items fill the rest; the split is at
		/// _orderDatas.Count.
		/// </summary>
		private List<OrderData> _orderDatas = new List<OrderData>();
		private List<SoldData> _soldDatas = new List<SoldData>();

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
			if (poolData != null)
			{
				poolData.onRefreshPoolEvent -= refreshPoolEvent;
			}
			poolData = null;
			educationData = null;

			base.Dispose();
		}

		public void reloadData(EducationData educationData)
		{
			this.educationData = educationData;
			this.educationData.changeResourceEvent -= changeEvent;
			this.educationData.changeResourceEvent += changeEvent;
			this.educationData.weaponChipChangedEvent -= changeEvent;
			this.educationData.weaponChipChangedEvent += changeEvent;
			if (poolData != null)
			{
				poolData.onRefreshPoolEvent -= refreshPoolEvent;
			}
			// The pool is fetched again on every reload, after the old pool's handler was removed.
			poolData = educationData.getOrderPoolData(OrderPoolId.Dage);
			poolData.onRefreshPoolEvent += refreshPoolEvent;
			titleLabel.text = Common.LocalizedStringForKey("出售");
			reloadList();
		}

		private void refreshPoolEvent(OrderPoolData orderPoolData)
		{
			reloadList();
		}

		//出售或兑换后资源、碎片变了：下一帧重新读取订单池
		private void changeEvent(int id)
		{
			// Repeated changes before the tick reuse the same pending timer.
			Timers.inst.Add(0, 1, reloadLater);
		}

		private void reloadLater(object param = null)
		{
			if (educationData != null)
			{
				reloadData(educationData);
			}
		}

		private void reloadList()
		{
			_orderDatas = poolData.orderDatas.FindAll(x => x.status == 1 || x.status == 3);
			// Sold-out sold items are left out, while orders with status 3 stay listed as sold
			// out.
			_soldDatas = poolData.soldDatas.FindAll(x => !x.soldOut);
			// For example, 2 orders and 3 unsold items give 5 list items.
			list.numItems = _orderDatas.Count + _soldDatas.Count;
		}

		private void ListItemRenderer(int index, GObject obj)
		{
			OrderProductCellNode cellNode = obj as OrderProductCellNode;
			// For example, with 2 orders, index 3 renders _soldDatas[1].
			if (index < _orderDatas.Count)
			{
				cellNode.reload(_orderDatas[index]);
			}
			else
			{
				cellNode.reload(_soldDatas[index - _orderDatas.Count]);
			}
		}

		private void infoEvent()
		{
			// Opens the info window for the Dage pool type.
			OrderInfoWindow window = new OrderInfoWindow(OrderPoolType.Dage);
			SingletonData<PopupManager>.Instance.ShowWindow(window);
		}

		public static OrderSellNode CreateInstance()
		{
			return (OrderSellNode)FairyGUI.UIPackage.CreateObject("GameEducationUI", "OrderSellNode");
		}

		public OrderSellNode()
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
