/*
 * Binds a WeaponReset cell: controller 0 as status, an icon loader at child 1 and a count label at
 * child 2, with child 0 unbound. WeaponResetResultNode uses one of these as its costNode.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace GameEducationUI {
    public class WeaponResetCellNode : GComponent {
        public Controller status;
        public GLoader iconNode;
        public GTextField countLabel;

        public const string URL = "ui://8z69s5wtuzdtd99";

        public static WeaponResetCellNode CreateInstance() {
            return (WeaponResetCellNode) UIPackage.CreateObject("GameEducationUI", "WeaponResetCellNode");
        }

        public override void ConstructFromXML(XML xml) {
            base.ConstructFromXML(xml);

            status = GetControllerAt(0);
            iconNode = (GLoader)GetChildAt(1);
            countLabel = (GTextField)GetChildAt(2);
        }
    }
}
