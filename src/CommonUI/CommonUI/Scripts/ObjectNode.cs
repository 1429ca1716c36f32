using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace CommonUI
{
	/// <summary>
	/// Generated from FairyGUI Editor.
	/// 
	/// Copy this script to your project and configure UIConfig property on startup, e.g.
	/// FairyGUI.UIConfig.packageFileExtension = "fui";
	/// </summary>
	public class ObjectNode:GComponent
	{
		public GLoader iconNode;
		public const string URL = "ui://qplaitbvnge3tahb";

    public ObjectConfig objectData { get; set; }

		public override void ConstructFromResource()
		{
			base.ConstructFromResource();
			// Awake and OnDestroy are plain methods here, not Unity messages, so only these
			// overrides call them.
			this.Awake();
		}

		public override void Dispose() {
			// This runs before base.Dispose, so the children still exist while it executes.
			this.OnDestroy();
            base.Dispose();
		}

		void Awake() {
			
		}

		void OnDestroy() {
			
		}

		public static ObjectNode CreateInstance()
		{
			return (ObjectNode)UIPackage.CreateObject("CommonUI", "ObjectNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

            this.iconNode = (GLoader)this.GetChildAt(0);
    }
	}
}
