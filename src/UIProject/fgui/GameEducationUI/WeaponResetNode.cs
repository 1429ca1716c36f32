/*
 * Binds the WeaponReset panel: a background at child 0, a title at 1, and two ResetWeaponCellNode
 * children at 2 and 3 named propertyNode and abilityNode. WeaponResetAdapterNode holds this panel
 * as mainNode.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace GameEducationUI {
    public class WeaponResetNode : GComponent {
        public GImage bg;
        public GTextField titleLabel;
        public ResetWeaponCellNode propertyNode;
        public ResetWeaponCellNode abilityNode;

        public const string URL = "ui://8z69s5wtwt4qd8w";

        public static WeaponResetNode CreateInstance() {
            return (WeaponResetNode) UIPackage.CreateObject("GameEducationUI", "WeaponResetNode");
        }

        public override void ConstructFromXML(XML xml) {
            base.ConstructFromXML(xml);

            bg = (GImage)GetChildAt(0);
            titleLabel = (GTextField)GetChildAt(1);
            // Both casts need children 2 and 3 to be created as ResetWeaponCellNode, or they
            // throw.
            propertyNode = (ResetWeaponCellNode)GetChildAt(2);
            abilityNode = (ResetWeaponCellNode)GetChildAt(3);
        }
    }
}
