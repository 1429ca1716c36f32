/*
 * Outer component of the reset-result popup. It exposes child 0 as a WeaponResetResultAdapterNode,
 * through which callers reach the panel and its close button.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace GameEducationUI {
    public class WeaponResetResultMainNode : GComponent {
        public WeaponResetResultAdapterNode adapterNode;

        public const string URL = "ui://8z69s5wtwt4qd8z";

        public static WeaponResetResultMainNode CreateInstance() {
            return (WeaponResetResultMainNode) UIPackage.CreateObject("GameEducationUI", "WeaponResetResultMainNode");
        }

        public override void ConstructFromXML(XML xml) {
            base.ConstructFromXML(xml);

            adapterNode = (WeaponResetResultAdapterNode)GetChildAt(0);
        }
    }
}
