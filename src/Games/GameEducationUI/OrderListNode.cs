/*
 * Shows two order pools and a formatted count read from bound EducationData. reloadData stores the
 * data, subscribes to its resource-change event, writes the count, and hands pools 5 and 6 to the
 * two child refresh nodes. After that, only resource changes with id 10 rewrite the count. Dispose
 * unsubscribes from the data held at that time. The info button opens an OrderInfoWindow through
 * the popup manager.
 */
using EducationUI;
using FairyGUI;
using UnityEngine;

namespace GameEducationUI
{
	/// <summary>
	/// Component that shows two order pools together with the current coahuilite count.
	/// </summary>
	/// <remarks>The <see cref="OrderListNode"/> class extends <see cref="GComponent"/>. It binds to an
	/// <see cref="EducationData"/> instance, refreshes the coahuilite count when that resource changes,
	/// and opens an info window when the info button is clicked.</remarks>
	public class OrderListNode : GComponent
	{
		public GTextField titleLabel;
		public OrderRefreshNode poolNode1;
		public OrderRefreshNode poolNode2;
		public GTextField label;
		public GButton infoBtn;
		public GComponent honorNode;

		public new const string URL = "ui://8z69s5wtv64xd8s";

		public EducationData educationData { get; private set; }

		public override void ConstructFromResource()
		{
			base.ConstructFromResource();

			this.awake();
		}

		public override void Dispose()
		{
			this.onDestroy();

			base.Dispose();
		}

		private void awake()
		{
			infoBtn.onClick.Add(infoEvent);
		}

		private void onDestroy()
		{
			if (educationData != null)
			{
				educationData.changeResourceEvent -= changeResourceEvent;
			}
		}

		public void reloadData(EducationData educationData)
		{
			this.educationData = educationData;
			// Removing before adding keeps a single handler when reloadData is called again with
			// the same data, so the count is not rewritten twice per event.
			this.educationData.changeResourceEvent -= changeResourceEvent;
			this.educationData.changeResourceEvent += changeResourceEvent;
			reloadCoahuilite();
			OrderPoolData pool1 = this.educationData.getOrderPoolData(5);
			poolNode1.reloadData(this.educationData, pool1);
			OrderPoolData pool2 = this.educationData.getOrderPoolData(6);
			poolNode2.reloadData(this.educationData, pool2);
		}

		private void changeResourceEvent(int id)
		{
			if (id == 10)
			{
				reloadCoahuilite();
			}
		}

		/// <summary>
		/// Reads the total from the current educationData, so it needs reloadData to have run
		/// first; the text is "X" followed by the formatted total.
		/// </summary>
		private void reloadCoahuilite()
		{
			((honorNode as PerceptionNode).countLabel).text = "X" + ObjectConvert.toMPString(educationData.getTotalCoahuilite, 999d);
		}

		private void infoEvent()
		{
			OrderInfoWindow window = new OrderInfoWindow("zhazhahui");
			SingletonData<PopupManager>.Instance.ShowWindow(window);
		}

		public new static OrderListNode CreateInstance()
		{
			return (OrderListNode)UIPackage.CreateObject("GameEducationUI", "OrderListNode");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			// Children are taken by position 3 to 8, so reordering children in the package layout
			// changes which object each cast receives.
			this.titleLabel = (GTextField)this.GetChildAt(3);
			this.poolNode1 = (OrderRefreshNode)this.GetChildAt(4);
			this.poolNode2 = (OrderRefreshNode)this.GetChildAt(5);
			this.label = (GTextField)this.GetChildAt(6);
			this.infoBtn = (GButton)this.GetChildAt(7);
			this.honorNode = (GComponent)this.GetChildAt(8);
		}
	}
}
