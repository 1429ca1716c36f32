/*
 * One cell that shows either an order or a sold item. Each reload overload sets its own source and
 * clears the other one. Both then go through reloadView, which fills the icon, count, title, price
 * and sold-out state. A click opens an OrderRewardWindow for whichever source is set, unless that
 * source is sold out.
 */
using FairyGUI;
using UnityEngine;

namespace GameEducationUI
{
	public class OrderProductCellNode : FairyGUI.GButton
	{
		public FairyGUI.Controller page;
		public FairyGUI.Controller status;
		public FairyGUI.GLoader iconNode;
		public FairyGUI.GComponent weaponNode;
		public FairyGUI.GTextField countLabel;
		public FairyGUI.GTextField titleLabel;
		public FairyGUI.GLoader costIcon;
		public FairyGUI.GTextField costLabel;
		public FairyGUI.GTextField rateLabel;
		public const string URL = "ui://8z69s5wtcyoyd5p";

		/// <summary>
		/// After a reload, exactly one of orderData and soldData is set. clickEvent uses this to
		/// choose which window to build.
		/// </summary>
		public OrderData orderData { get; private set; }
		public SoldData soldData { get; private set; }

		public override void ConstructFromResource()
		{
			base.ConstructFromResource();

			// This click handler is added here and removed again in Dispose.
			this.onClick.Add(clickEvent);
		}

		public override void Dispose()
		{
			this.onClick.Remove(clickEvent);
			this.orderData = null;
			this.soldData = null;

			base.Dispose();
		}

		public void reload(OrderData orderData)
		{
			this.orderData = orderData;
			this.soldData = null;
			// 卖芯片的订单显示要卖出的芯片，其余显示奖励
			bool soldChip = orderData.config.type == OrderType.SoldChip;
			// For a SoldChip order the cost is shown and the reward becomes the price. Any order
			// with status 3 is drawn as sold out.
			reloadView(soldChip ? orderData.cost : orderData.reward, soldChip ? orderData.reward : orderData.cost, orderData.status == 3);
			rateLabel.visible = orderData.needShowRate;
			// The text is set even when the label is hidden. For example, a rate of 2 gives "x2".
			rateLabel.text = string.Format("x{0}", orderData.rate);
		}

		public void reload(SoldData soldData)
		{
			this.orderData = null;
			this.soldData = soldData;
			reloadView(soldData.cost, soldData.reward, soldData.soldOut);
			// Sold items never show a rate.
			rateLabel.visible = false;
		}

		private void reloadView(ObjectKeyCount show, ObjectKeyCount price, bool soldOut)
		{
			ObjectConfig config = show.ObjectConfig;
			// The page controller is switched by the object's type name, so the layout needs a
			// page named after each type that is used.
			page.selectedPage = config.Type;
			// A weapon chip draws its weapon icon from the config found through the EducationNode
			// singleton instead of a plain icon URL.
			if (config.Type == "weaponChip")
			{
				(weaponNode as EducationUI.WeaponChipIconNode).Reload(EducationUI.EducationNode.Instance.mainData.getWeaponConfig(config.Fid));
			}
			else
			{
				iconNode.url = config.Url;
			}
			// Counts pass through ObjectConvert.toMPString before display; the shown count gets an
			// "X" prefix.
			countLabel.text = "X" + ObjectConvert.toMPString(show.Count);
			titleLabel.text = Common.LocalizedStringForKey(config.Title);
			costIcon.url = price.ObjectConfig.Url;
			costLabel.text = ObjectConvert.toMPString(price.Count);
			status.selectedPage = soldOut ? "soldOut" : "normal";
			// Sold-out cells stop taking touches. clickEvent still checks sold-out itself as well.
			touchable = !soldOut;
		}

		private void clickEvent()
		{
			if (orderData != null)
			{
				// A status 3 order is sold out and opens no window.
				if (orderData.status == 3) { return; }
				OrderRewardWindow window = new OrderRewardWindow(orderData);
				SingletonData<PopupManager>.Instance.ShowWindow(window);
			}
			else if (soldData != null)
			{
				if (soldData.soldOut) { return; }
				OrderRewardWindow window = new OrderRewardWindow(soldData);
				SingletonData<PopupManager>.Instance.ShowWindow(window);
			}
		}

		public static OrderProductCellNode CreateInstance()
		{
			return (OrderProductCellNode)FairyGUI.UIPackage.CreateObject("GameEducationUI", "OrderProductCellNode");
		}

		public OrderProductCellNode()
		{
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			page = GetControllerAt(0);
			status = GetControllerAt(1);
			iconNode = (FairyGUI.GLoader)GetChildAt(1);
			weaponNode = (FairyGUI.GComponent)GetChildAt(2);
			countLabel = (FairyGUI.GTextField)GetChildAt(3);
			titleLabel = (FairyGUI.GTextField)GetChildAt(4);
			costIcon = (FairyGUI.GLoader)GetChildAt(5);
			costLabel = (FairyGUI.GTextField)GetChildAt(6);
			rateLabel = (FairyGUI.GTextField)GetChildAt(7);
		}
	}
}
