/*
 * Outer component of the chip-not-enough popup. It exposes child 0 as a
 * WeaponChipNotEnoughAdapterNode, so callers reach the buttons and panel through adapterNode and
 * its mainNode.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace GameEducationUI {
    public class WeaponChipNotEnoughMainNode : GComponent {
        public WeaponChipNotEnoughAdapterNode adapterNode;

        public const string URL = "ui://8z69s5wthyzid6z";

        public static WeaponChipNotEnoughMainNode CreateInstance() {
            return (WeaponChipNotEnoughMainNode) UIPackage.CreateObject("GameEducationUI", "WeaponChipNotEnoughMainNode");
        }

        public override void ConstructFromXML(XML xml) {
            base.ConstructFromXML(xml);

            adapterNode = (WeaponChipNotEnoughAdapterNode)GetChildAt(0);
        }
    }
}
