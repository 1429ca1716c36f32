/*
 * Binds the background image at child 0 of a WeaponEquipInit cell. CreateInstance's cast needs
 * this class registered as that package item's extension.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace GameEducationUI {
    public class WeaponEquipInitCellNode : GComponent {
        public GImage bg;

        public const string URL = "ui://8z69s5wtl3zed8l";

        public static WeaponEquipInitCellNode CreateInstance() {
            return (WeaponEquipInitCellNode) UIPackage.CreateObject("GameEducationUI", "WeaponEquipInitCellNode");
        }

        public override void ConstructFromXML(XML xml) {
            base.ConstructFromXML(xml);

            bg = (GImage)GetChildAt(0);
        }
    }
}
