/*
 * Binds the WeaponReset adapter: a full-screen button at index 0, the WeaponResetNode panel at 1
 * and a close button at 2. WeaponResetMainNode holds this component as child 0.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace GameEducationUI {
    public class WeaponResetAdapterNode : GComponent {
        public GButton fullScreenCloseButton;
        public WeaponResetNode mainNode;
        public GButton closeButton;

        public const string URL = "ui://8z69s5wtwt4qd8u";

        public static WeaponResetAdapterNode CreateInstance() {
            return (WeaponResetAdapterNode) UIPackage.CreateObject("GameEducationUI", "WeaponResetAdapterNode");
        }

        public override void ConstructFromXML(XML xml) {
            base.ConstructFromXML(xml);

            fullScreenCloseButton = (GButton)GetChildAt(0);
            mainNode = (WeaponResetNode)GetChildAt(1);
            closeButton = (GButton)GetChildAt(2);
        }
    }
}
