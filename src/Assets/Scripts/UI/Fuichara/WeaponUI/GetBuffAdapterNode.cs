/*
 * Middle layer of the WeaponUI buff panel, between GetBuffMainNode and GetBuffNode. It exposes the
 * panel at child 0 as mainNode.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace WeaponUI
{
    public class GetBuffAdapterNode : GComponent
    {
        public GetBuffNode mainNode;
        public const string URL = "ui://m6jz49btgpjsa";

        public static GetBuffAdapterNode CreateInstance()
        {
            return (GetBuffAdapterNode)UIPackage.CreateObject("WeaponUI", "GetBuffAdapterNode");
        }

        public GetBuffAdapterNode()
        {
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            // Requires GetBuffNode to be registered by WeaponUIBinder first.
            mainNode = (GetBuffNode)GetChildAt(0);
        }
    }
}
