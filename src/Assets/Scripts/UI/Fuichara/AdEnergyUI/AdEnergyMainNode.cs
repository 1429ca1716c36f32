/*
 * Outer layer of the AdEnergyUI nesting. Child 0 is an AdEnergyAdapterNode, which holds the
 * AdEnergyNode panel, so callers reach the panel through adapterNode.mainNode.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace AdEnergyUI
{
    public class AdEnergyMainNode : GComponent
    {
        public AdEnergyAdapterNode adapterNode;
        public const string URL = "ui://wuuwf903rwp02";

        public static AdEnergyMainNode CreateInstance()
        {
            return (AdEnergyMainNode)UIPackage.CreateObject("AdEnergyUI", "AdEnergyMainNode");
        }

        public AdEnergyMainNode()
        {
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            adapterNode = (AdEnergyAdapterNode)GetChildAt(0);
        }
    }
}
