/*
 * Maps the AdEnergyUI panel's first controller and its children to typed fields, so other code can
 * set the labels, icon and ad button and switch the page controller.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace AdEnergyUI
{
    public class AdEnergyNode : GComponent
    {
        public Controller page;
        public GImage bg;
        public GImage iconNode;
        public GButton adsBtn;
        public GTextField titleLabel;
        public GTextField countLabel;
        public GTextField limitLabel;
        public GTextField timeErrorLabel;
        public const string URL = "ui://wuuwf903rwp03";

        public static AdEnergyNode CreateInstance()
        {
            return (AdEnergyNode)UIPackage.CreateObject("AdEnergyUI", "AdEnergyNode");
        }

        public AdEnergyNode()
        {
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            // Controllers and children are indexed separately, so controller 0 and child 0 are
            // unrelated.
            page = GetControllerAt(0);
            // Indices 0 to 6 must follow the child order in the package, and reordering children
            // there breaks these casts.
            bg = (GImage)GetChildAt(0);
            iconNode = (GImage)GetChildAt(1);
            adsBtn = (GButton)GetChildAt(2);
            titleLabel = (GTextField)GetChildAt(3);
            countLabel = (GTextField)GetChildAt(4);
            limitLabel = (GTextField)GetChildAt(5);
            timeErrorLabel = (GTextField)GetChildAt(6);
        }
    }
}
