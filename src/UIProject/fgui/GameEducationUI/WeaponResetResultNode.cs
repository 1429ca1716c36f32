/*
 * Binds the reset-result panel: controller 0 as status, then two background images, an icon
 * component, and rate, title, name and range labels. After those come an ad button and an OK
 * button at children 7 and 8, and a WeaponResetCellNode at child 9 as costNode.
 * WeaponResetResultAdapterNode holds this panel as mainNode.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace GameEducationUI {
    public class WeaponResetResultNode : GComponent {
        public Controller status;
        public GImage bg;
        public GImage bg2;
        public GComponent iconNode;
        public GTextField rateLabel;
        public GTextField titleLabel;
        public GTextField nameLabel;
        public GTextField rangeLabel;
        public GButton adBtn;
        public GButton okBtn;
        public WeaponResetCellNode costNode;

        public const string URL = "ui://8z69s5wtwt4qd90";

        public static WeaponResetResultNode CreateInstance() {
            return (WeaponResetResultNode) UIPackage.CreateObject("GameEducationUI", "WeaponResetResultNode");
        }

        public override void ConstructFromXML(XML xml) {
            base.ConstructFromXML(xml);

            status = GetControllerAt(0);
            bg = (GImage)GetChildAt(0);
            bg2 = (GImage)GetChildAt(1);
            iconNode = (GComponent)GetChildAt(2);
            rateLabel = (GTextField)GetChildAt(3);
            titleLabel = (GTextField)GetChildAt(4);
            nameLabel = (GTextField)GetChildAt(5);
            rangeLabel = (GTextField)GetChildAt(6);
            adBtn = (GButton)GetChildAt(7);
            okBtn = (GButton)GetChildAt(8);
            // This cast needs child 9 to be created as WeaponResetCellNode, which requires that
            // class to be registered as the extension for its package item; otherwise it throws.
            costNode = (WeaponResetCellNode)GetChildAt(9);
        }
    }
}
