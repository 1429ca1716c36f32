/*
 * Binds the mission reward panel: a status controller, the title, a nested MissionRewardGetNode
 * holding the reward list, and two buttons. All are fetched by index after the base build.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace MissionRewardUI
{
    public class MissionRewardNode : GComponent
    {
        public Controller status;
        public GTextField titleLabel;
        public MissionRewardGetNode getNode;
        public GButton btn4;
        public GButton btn5;

        public const string URL = "ui://lqqlw1eqru6o1";

        public static MissionRewardNode CreateInstance()
        {
            return (MissionRewardNode)UIPackage.CreateObject("MissionRewardUI", "MissionRewardNode");
        }

        public MissionRewardNode()
        {
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            status = GetControllerAt(0);
            titleLabel = (GTextField)GetChildAt(1);
            // Child 2 is built during the base call, so its own ConstructFromXML has already bound
            // rewardList by the time this field is set. It must be created as MissionRewardGetNode
            // or the cast throws.
            getNode = (MissionRewardGetNode)GetChildAt(2);
            btn4 = (GButton)GetChildAt(3);
            btn5 = (GButton)GetChildAt(4);
        }
    }
}
