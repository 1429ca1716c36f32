/*
 * Shows one timed order pool: its open orders and a countdown to its next refresh. reloadData
 * subscribes to the data and the pool, builds the list, restarts a one-second timer and shows the
 * time at once. Each tick updates the label, and once the refresh time has passed it calls
 * reloadLater, which fetches the pool again by id and runs reloadData. Resource or chip changes
 * schedule the same reload for a later tick.
 */
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;

namespace GameEducationUI
{
	/// <summary>
	/// 会定时刷新的订单池（抓娃娃）：订单和刷新倒计时
	/// </summary>
	public class OrderRefreshNode : FairyGUI.GComponent
	{
		public FairyGUI.GList list;
		public FairyGUI.GTextField timeLabel;
		public const string URL = "ui://8z69s5wtsh03d8a";

		public EducationData educationData { get; private set; }
		public OrderPoolData poolData { get; private set; }

		private List<OrderData> _orderDatas = new List<OrderData>();

		public override void ConstructFromResource()
		{
			base.ConstructFromResource();

			list.itemRenderer = ListItemRenderer;
		}

		public override void Dispose()
		{
			// Both timers are removed so that neither callback runs on a disposed node.
			Timers.inst.Remove(timeEvent);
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

		public void reloadData(EducationData educationData, OrderPoolData poolData)
		{
			this.educationData = educationData;
			this.educationData.changeResourceEvent -= changeEvent;
			this.educationData.changeResourceEvent += changeEvent;
			this.educationData.weaponChipChangedEvent -= changeEvent;
			this.educationData.weaponChipChangedEvent += changeEvent;
			// The previous pool is unsubscribed before it is replaced, so it no longer drives this
			// node.
			if (this.poolData != null)
			{
				this.poolData.onRefreshPoolEvent -= refreshPoolEvent;
			}
			this.poolData = poolData;
			this.poolData.onRefreshPoolEvent += refreshPoolEvent;
			reloadList();
			// Removing and then adding restarts the countdown. An interval of 1 with repeat 0
			// ticks every second until the timer is removed.
			Timers.inst.Remove(timeEvent);
			Timers.inst.Add(1, 0, timeEvent);
			// The label is filled right away instead of waiting for the first tick.
			updateTime();
		}

		private void refreshPoolEvent(OrderPoolData orderPoolData)
		{
			reloadList();
		}

		//出售或兑换后资源、碎片变了：下一帧重新读取订单池
		private void changeEvent(int id)
		{
			Timers.inst.Add(0, 1, reloadLater);
		}

		private void reloadLater(object param = null)
		{
			if (educationData != null && poolData != null)
			{
				// The pool is looked up again by its id, so if EducationData holds a new pool
				// object it is picked up.
				reloadData(educationData, educationData.getOrderPoolData(poolData.id));
			}
		}

		private void reloadList()
		{
			// Only orders with status 1 or 3 are shown; status 3 is drawn as sold out.
			_orderDatas = poolData.orderDatas.FindAll(x => x.status == 1 || x.status == 3);
			list.numItems = _orderDatas.Count;
		}

		private void ListItemRenderer(int index, GObject obj)
		{
			(obj as OrderProductCellNode).reload(_orderDatas[index]);
		}

		private void updateTime()
		{
			// For example, 7380 seconds left shows as 2 hours and 3 minutes in the two-unit
			// format.
			timeLabel.text = DateTimeFormatter.Default2Unit.GetFormatString(poolData.refreshRemainTime);
		}

		private void timeEvent(object param)
		{
			updateTime();
			//到了刷新时间：重新读取订单池(按时间刷新)
			if (poolData.refreshTime > 0 && poolData.refreshRemainTime <= 0)
			{
				// Only pools with a positive refreshTime reload here. The reload repeats on each
				// tick while refreshRemainTime stays at or below zero.
				reloadLater();
			}
		}

		public static OrderRefreshNode CreateInstance()
		{
			return (OrderRefreshNode)FairyGUI.UIPackage.CreateObject("GameEducationUI", "OrderRefreshNode");
		}

		public OrderRefreshNode()
		{
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			list = (FairyGUI.GList)GetChildAt(1);
			timeLabel = (FairyGUI.GTextField)GetChildAt(2);
		}
	}
}
