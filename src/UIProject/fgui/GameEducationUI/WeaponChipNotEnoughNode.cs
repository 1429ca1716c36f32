/*
 * Binds the WeaponChipNotEnough panel: a background image, a GList, a title label and a button.
 * Child 1 is left without a field.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace GameEducationUI {
    public class WeaponChipNotEnoughNode : GComponent {
        public GImage bg;
        public GList list;
        public GTextField titleLabel;
        public GButton btn;

        public const string URL = "ui://8z69s5wthyzid70";

        public static WeaponChipNotEnoughNode CreateInstance() {
            return (WeaponChipNotEnoughNode) UIPackage.CreateObject("GameEducationUI", "WeaponChipNotEnoughNode");
        }

        public override void ConstructFromXML(XML xml) {
            base.ConstructFromXML(xml);

            bg = (GImage)GetChildAt(0);
            // The list is child 2, not 1, because the unbound child sits between it and the
            // background.
            list = (GList)GetChildAt(2);
            titleLabel = (GTextField)GetChildAt(3);
            btn = (GButton)GetChildAt(4);
        }
    }
}
