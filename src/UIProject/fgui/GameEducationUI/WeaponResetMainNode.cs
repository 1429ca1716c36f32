/*
 * Outer component of the reset popup. It exposes child 0 as a WeaponResetAdapterNode, through
 * which callers reach the panel and its buttons.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace GameEducationUI {
    public class WeaponResetMainNode : GComponent {
        public WeaponResetAdapterNode adapterNode;

        public const string URL = "ui://8z69s5wtwt4qd8v";

        public static WeaponResetMainNode CreateInstance() {
            return (WeaponResetMainNode) UIPackage.CreateObject("GameEducationUI", "WeaponResetMainNode");
        }

        public override void ConstructFromXML(XML xml) {
            base.ConstructFromXML(xml);

            adapterNode = (WeaponResetAdapterNode)GetChildAt(0);
        }
    }
}
