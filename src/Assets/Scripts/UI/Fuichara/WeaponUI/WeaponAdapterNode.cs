/*
 * Middle layer of the WeaponUI weapon panel, between WeaponMainNode and WeaponNode. It exposes the
 * panel at child 0 as mainNode.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace WeaponUI
{
    public class WeaponAdapterNode : GComponent
    {
        public WeaponNode mainNode;
        public const string URL = "ui://m6jz49btf8hv0";

        public static WeaponAdapterNode CreateInstance()
        {
            return (WeaponAdapterNode)UIPackage.CreateObject("WeaponUI", "WeaponAdapterNode");
        }

        public WeaponAdapterNode()
        {
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            // WeaponNode must be registered before this object is built.
            mainNode = (WeaponNode)GetChildAt(0);
        }
    }
}
