/*
 * Binds the reset-result adapter, which has no full-screen button. Child 0 is the
 * WeaponResetResultNode panel and child 1 the close button, so both indices are one lower than in
 * WeaponResetAdapterNode.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace GameEducationUI {
    public class WeaponResetResultAdapterNode : GComponent {
        public WeaponResetResultNode mainNode;
        public GButton closeButton;

        public const string URL = "ui://8z69s5wtwt4qd8y";

        public static WeaponResetResultAdapterNode CreateInstance() {
            return (WeaponResetResultAdapterNode) UIPackage.CreateObject("GameEducationUI", "WeaponResetResultAdapterNode");
        }

        public override void ConstructFromXML(XML xml) {
            base.ConstructFromXML(xml);

            mainNode = (WeaponResetResultNode)GetChildAt(0);
            closeButton = (GButton)GetChildAt(1);
        }
    }
}
