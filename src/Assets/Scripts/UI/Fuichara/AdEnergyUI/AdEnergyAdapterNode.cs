/*
 * Wraps an AdEnergyUI package component. Its two close buttons and the inner AdEnergyNode panel
 * are exposed as fields, each filled from a fixed child index when the package builds the object.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace AdEnergyUI
{
    public class AdEnergyAdapterNode : GComponent
    {
        public GButton fullScreenCloseButton;
        public AdEnergyNode mainNode;
        public GButton closeButton;
        public const string URL = "ui://wuuwf903rwp01";

        public static AdEnergyAdapterNode CreateInstance()
        {
            return (AdEnergyAdapterNode)UIPackage.CreateObject("AdEnergyUI", "AdEnergyAdapterNode");
        }

        public AdEnergyAdapterNode()
        {
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            fullScreenCloseButton = (GButton)GetChildAt(0);
            // This cast throws unless AdEnergyUIBinder.BindAll registered AdEnergyNode before this
            // object was created.
            mainNode = (AdEnergyNode)GetChildAt(1);
            closeButton = (GButton)GetChildAt(2);
        }
    }
}
