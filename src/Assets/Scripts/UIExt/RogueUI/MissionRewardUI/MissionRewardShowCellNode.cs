/*
 * Binds one reward display cell: a page controller, plus the title, icon loader, weapon component
 * and count label taken as children 1 to 4 in that order.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace MissionRewardUI
{
    public class MissionRewardShowCellNode : GComponent
    {
        public Controller page;
        public GTextField titleLabel;
        public GLoader iconNode;
        public GComponent weaponNode;
        public GTextField countLabel;

        public const string URL = "ui://lqqlw1eqru6o3";

        public static MissionRewardShowCellNode CreateInstance()
        {
            return (MissionRewardShowCellNode)UIPackage.CreateObject("MissionRewardUI", "MissionRewardShowCellNode");
        }

        public MissionRewardShowCellNode()
        {
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            page = GetControllerAt(0);
            // Child 0 stays unbound. If the layout puts a different type at any of these indices,
            // the cast throws during construction.
            titleLabel = (GTextField)GetChildAt(1);
            iconNode = (GLoader)GetChildAt(2);
            weaponNode = (GComponent)GetChildAt(3);
            countLabel = (GTextField)GetChildAt(4);
        }
    }
}
