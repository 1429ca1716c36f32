/*
 * Outer component of the equip/upgrade popup. It exposes child 0 as a
 * WeaponEquipUpgradeAdapterNode, through which callers reach the panel and both close buttons.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace GameEducationUI {
    public class WeaponEquipUpgradeMainNode : GComponent {
        public WeaponEquipUpgradeAdapterNode adapterNode;

        public const string URL = "ui://8z69s5wtxagad3o";

        public static WeaponEquipUpgradeMainNode CreateInstance() {
            return (WeaponEquipUpgradeMainNode) UIPackage.CreateObject("GameEducationUI", "WeaponEquipUpgradeMainNode");
        }

        public override void ConstructFromXML(XML xml) {
            base.ConstructFromXML(xml);

            adapterNode = (WeaponEquipUpgradeAdapterNode)GetChildAt(0);
        }
    }
}
