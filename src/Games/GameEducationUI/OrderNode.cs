using EducationUI;
using FairyGUI;
using UnityEngine;

namespace GameEducationUI
{
	/// <summary>
	/// Component that lists the order sections: selling, order pools and other selling.
	/// </summary>
	/// <remarks>The <see cref="OrderNode"/> class extends <see cref="GComponent"/>. It fills a list of three
	/// items, each bound to the current <see cref="EducationData"/>, and can be resized on reload.</remarks>
	public class OrderNode : GComponent
	{
		public GList list;

		public new const string URL = "ui://8z69s5wtcqs81n";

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
			this.list.itemProvider = this.itemProvider;
			this.list.itemRenderer = this.itemRenderer;
		}

		private void onDestroy()
		{
			this.educationData = null;
		}

		/// <summary>
		/// Index 0 is the sell node, 1 is the order list, and any other index is the other-sell
		/// node. This must stay in step with the casts in itemRenderer.
		/// </summary>
		private string itemProvider(int index)
		{
			if (index == 0)
			{
				return "ui://8z69s5wted2xd5q";
			}
			else if (index == 1)
			{
				return OrderListNode.URL;
			}
			return "ui://8z69s5wted2xd5r";
		}

		private void itemRenderer(int index, GObject obj)
		{
			// If an index gets a component type other than the one itemProvider gave it, the cast
			// yields null and reloadData throws.
			if (index == 0)
			{
				(obj as OrderSellNode).reloadData(educationData);
			}
			else if (index == 1)
			{
				(obj as OrderListNode).reloadData(educationData);
			}
			else
			{
				(obj as OrderOtherSellNode).reloadData(educationData);
			}
		}

		public void reload(EducationData educationData, Vector2 size)
		{
			this.size = size;
			this.reloadData(educationData);
		}

		public void reloadData(EducationData educationData)
		{
			this.educationData = educationData;
			// Setting numItems runs itemRenderer, which reads educationData, so educationData must
			// be assigned first.
			this.list.numItems = 3;
		}

		public new static OrderNode CreateInstance()
		{
			return (OrderNode)UIPackage.CreateObject("GameEducationUI", "OrderNode");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			this.list = (GList)this.GetChildAt(0);
		}
	}
}
