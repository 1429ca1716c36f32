/*
 * Extends GLabel and binds two images after base construction: line1 at child 0 and line2 at child
 * 2, with child 1 left unbound. CreateInstance builds one from the GameEducationUI package.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace GameEducationUI {
    public class WeaponOtherNode : GLabel {
        public GImage line1;
        public GImage line2;

        public const string URL = "ui://8z69s5wts36nd8j";

        public static WeaponOtherNode CreateInstance() {
            return (WeaponOtherNode) UIPackage.CreateObject("GameEducationUI", "WeaponOtherNode");
        }

        public override void ConstructFromXML(XML xml) {
            base.ConstructFromXML(xml);

            line1 = (GImage)GetChildAt(0);
            line2 = (GImage)GetChildAt(2);
        }
    }
}
