/*
 * Top layer of the mission get-reward screen, which only exposes its first child as the
 * MissionGetRewardAdapterNode type registered by MissionRewardUIBinder.BindAll.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace MissionRewardUI
{
    public class MissionGetRewardMainNode : GComponent
    {
        public MissionGetRewardAdapterNode adapterNode;

        public const string URL = "ui://lqqlw1equ90uc";

        public static MissionGetRewardMainNode CreateInstance()
        {
            return (MissionGetRewardMainNode)UIPackage.CreateObject("MissionRewardUI", "MissionGetRewardMainNode");
        }

        public MissionGetRewardMainNode()
        {
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            // This cast succeeds only if that registration ran before this component was built.
            adapterNode = (MissionGetRewardAdapterNode)GetChildAt(0);
        }
    }
}
