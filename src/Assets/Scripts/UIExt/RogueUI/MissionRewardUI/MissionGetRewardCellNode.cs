/*
 * Binds one reward cell of the MissionRewardUI package to typed fields. FairyGUI builds the
 * component first, then ConstructFromXML picks its first controller and children 1 to 5 by
 * position.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace MissionRewardUI
{
    public class MissionGetRewardCellNode : GComponent
    {
        public Controller page;
        public GLoader iconNode;
        public GComponent chipNode;
        public GComponent weaponNode;
        public GTextField countLabel;
        public GTextField titleLabel;

        public const string URL = "ui://lqqlw1equ90ua";

        public static MissionGetRewardCellNode CreateInstance()
        {
            return (MissionGetRewardCellNode)UIPackage.CreateObject("MissionRewardUI", "MissionGetRewardCellNode");
        }

        public MissionGetRewardCellNode()
        {
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            page = GetControllerAt(0);
            // Child 0 has no field. These indices follow the child order in the package layout, so
            // reordering children there would make these casts throw or bind the wrong node.
            iconNode = (GLoader)GetChildAt(1);
            chipNode = (GComponent)GetChildAt(2);
            weaponNode = (GComponent)GetChildAt(3);
            countLabel = (GTextField)GetChildAt(4);
            titleLabel = (GTextField)GetChildAt(5);
        }
    }
}
