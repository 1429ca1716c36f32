/*
 * Binds the three children of the WeaponChipNotEnough adapter: a full-screen button at index 0,
 * the WeaponChipNotEnoughNode panel at 1 and a close button at 2. WeaponChipNotEnoughMainNode
 * holds this component as its own child 0.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace GameEducationUI {
    public class WeaponChipNotEnoughAdapterNode : GComponent {
        public GButton fullScreenCloseButton;
        public WeaponChipNotEnoughNode mainNode;
        public GButton closeButton;

        public const string URL = "ui://8z69s5wthyzid6w";

        public static WeaponChipNotEnoughAdapterNode CreateInstance() {
            return (WeaponChipNotEnoughAdapterNode) UIPackage.CreateObject("GameEducationUI", "WeaponChipNotEnoughAdapterNode");
        }

        public override void ConstructFromXML(XML xml) {
            base.ConstructFromXML(xml);

            fullScreenCloseButton = (GButton)GetChildAt(0);
            mainNode = (WeaponChipNotEnoughNode)GetChildAt(1);
            closeButton = (GButton)GetChildAt(2);
        }
    }
}
