/*
 * Outer WeaponUI component for the buff panel. Its child 0 is the GetBuffAdapterNode, whose
 * mainNode is the GetBuffNode.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace WeaponUI
{
    public class GetBuffMainNode : GComponent
    {
        public GetBuffAdapterNode adapterNode;
        public const string URL = "ui://m6jz49btgpjsb";

        public static GetBuffMainNode CreateInstance()
        {
            // The cast fails unless WeaponUIBinder.BindAll ran earlier.
            return (GetBuffMainNode)UIPackage.CreateObject("WeaponUI", "GetBuffMainNode");
        }

        public GetBuffMainNode()
        {
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            adapterNode = (GetBuffAdapterNode)GetChildAt(0);
        }
    }
}
