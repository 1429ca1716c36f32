/*
 * Middle layer of the mission reward screen, between MissionRewardMainNode and MissionRewardNode.
 * ConstructFromXML exposes its first child as mainNode.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace MissionRewardUI
{
    public class MissionRewardAdapterNode : GComponent
    {
        public MissionRewardNode mainNode;

        public const string URL = "ui://lqqlw1eqru6o0";

        public static MissionRewardAdapterNode CreateInstance()
        {
            return (MissionRewardAdapterNode)UIPackage.CreateObject("MissionRewardUI", "MissionRewardAdapterNode");
        }

        public MissionRewardAdapterNode()
        {
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            // This throws InvalidCastException unless MissionRewardNode was registered for that
            // child's package item.
            mainNode = (MissionRewardNode)GetChildAt(0);
        }
    }
}
