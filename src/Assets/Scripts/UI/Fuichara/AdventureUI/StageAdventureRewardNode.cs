/*
 * Binds one AdventureUI reward entry: two controllers, plus slots for an icon, a weapon view, a
 * chip view and three text labels, all taken by fixed index.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace AdventureUI
{
    public class StageAdventureRewardNode : GComponent
    {
        public Controller page;
        public Controller useStatus;
        public GLoader iconNode;
        public GComponent weaponNode;
        public GTextField titleLabel;
        public GTextField countLabel;
        public GTextField tipsLabel;
        public GComponent chipNode;
        public const string URL = "ui://ibc5b2tdszix7";

        public static StageAdventureRewardNode CreateInstance()
        {
            return (StageAdventureRewardNode)UIPackage.CreateObject("AdventureUI", "StageAdventureRewardNode");
        }

        public StageAdventureRewardNode()
        {
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            page = GetControllerAt(0);
            useStatus = GetControllerAt(1);
            // Child 0 is skipped, so the loader at index 1 is the first bound child.
            iconNode = (GLoader)GetChildAt(1);
            // weaponNode and chipNode are cast only to GComponent, so these slots accept any
            // component type.
            weaponNode = (GComponent)GetChildAt(2);
            titleLabel = (GTextField)GetChildAt(3);
            countLabel = (GTextField)GetChildAt(4);
            tipsLabel = (GTextField)GetChildAt(5);
            chipNode = (GComponent)GetChildAt(6);
        }
    }
}
