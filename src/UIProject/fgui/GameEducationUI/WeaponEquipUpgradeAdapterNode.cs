/*
 * Binds the WeaponEquipUpgrade adapter: a full-screen button at index 0, the
 * WeaponEquipUpgradeNode panel at 1 and a close button at 2. WeaponEquipUpgradeMainNode holds this
 * component as its child 0.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace GameEducationUI {
    public class WeaponEquipUpgradeAdapterNode : GComponent {
        public GButton fullScreenCloseButton;
        public WeaponEquipUpgradeNode mainNode;
        public GButton closeButton;

        public const string URL = "ui://8z69s5wtxagad3n";

        public static WeaponEquipUpgradeAdapterNode CreateInstance() {
            return (WeaponEquipUpgradeAdapterNode) UIPackage.CreateObject("GameEducationUI", "WeaponEquipUpgradeAdapterNode");
        }

        public override void ConstructFromXML(XML xml) {
            base.ConstructFromXML(xml);

            fullScreenCloseButton = (GButton)GetChildAt(0);
            mainNode = (WeaponEquipUpgradeNode)GetChildAt(1);
            closeButton = (GButton)GetChildAt(2);
        }
    }
}
