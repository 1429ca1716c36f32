/*
 * Binds the mission get-reward panel. After the base class builds the children and controllers,
 * ConstructFromXML stores the status controller, background, list, labels and button by child
 * index so game code can fill them.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace MissionRewardUI
{
    public class MissionGetRewardNode : GComponent
    {
        public Controller status;
        public GImage bg;
        public GList list;
        public GTextField titleLabel;
        public GButton btn;
        public GTextField descLabel;
        public GTextField missionDescLabel;
        public GTextField missionTimeLabel;

        public const string URL = "ui://lqqlw1equ90ud";

        public static MissionGetRewardNode CreateInstance()
        {
            return (MissionGetRewardNode)UIPackage.CreateObject("MissionRewardUI", "MissionGetRewardNode");
        }

        public MissionGetRewardNode()
        {
        }

        public override void ConstructFromXML(XML xml)
        {
            // This call must come first, because the children and controllers read below exist
            // only after the base build.
            base.ConstructFromXML(xml);

            status = GetControllerAt(0);
            bg = (GImage)GetChildAt(0);
            // Child 1 is skipped and left unbound.
            list = (GList)GetChildAt(2);
            titleLabel = (GTextField)GetChildAt(3);
            btn = (GButton)GetChildAt(4);
            descLabel = (GTextField)GetChildAt(5);
            missionDescLabel = (GTextField)GetChildAt(6);
            missionTimeLabel = (GTextField)GetChildAt(7);
        }
    }
}
