/*
 * Binds one WeaponChipNotEnough cell: controller 0 as page, then an icon loader, a weapon
 * component, a rich-text count label and a title label.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace GameEducationUI {
    public class WeaponChipNotEnoughCellNode : GComponent {
        public Controller page;
        public GLoader iconNode;
        public GComponent weaponNode;
        public GRichTextField countLabel;
        public GTextField titleLabel;

        public const string URL = "ui://8z69s5wthyzid6x";

        public static WeaponChipNotEnoughCellNode CreateInstance() {
            return (WeaponChipNotEnoughCellNode) UIPackage.CreateObject("GameEducationUI", "WeaponChipNotEnoughCellNode");
        }

        public override void ConstructFromXML(XML xml) {
            base.ConstructFromXML(xml);

            page = GetControllerAt(0);
            // Child 0 has no field. Bindings follow the layout's child order, and a child of
            // another type makes the cast throw InvalidCastException.
            iconNode = (GLoader)GetChildAt(1);
            weaponNode = (GComponent)GetChildAt(2);
            countLabel = (GRichTextField)GetChildAt(3);
            titleLabel = (GTextField)GetChildAt(4);
        }
    }
}
