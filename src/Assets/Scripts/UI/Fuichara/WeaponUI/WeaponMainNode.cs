/*
 * Outer WeaponUI component for the weapon panel. Its child 0 is the WeaponAdapterNode, and the
 * WeaponNode panel is reached through adapterNode.mainNode.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace WeaponUI
{
    public class WeaponMainNode : GComponent
    {
        public WeaponAdapterNode adapterNode;
        public const string URL = "ui://m6jz49btf8hv6";

        public static WeaponMainNode CreateInstance()
        {
            // The cast fails unless WeaponUIBinder.BindAll has run.
            return (WeaponMainNode)UIPackage.CreateObject("WeaponUI", "WeaponMainNode");
        }

        public WeaponMainNode()
        {
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            adapterNode = (WeaponAdapterNode)GetChildAt(0);
        }
    }
}
