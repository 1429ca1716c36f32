/*
 * Outermost layer of the mission reward screen. ConstructFromXML binds child 0 as the
 * MissionRewardAdapterNode, whose mainNode in turn holds the MissionRewardNode.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace MissionRewardUI
{
    public class MissionRewardMainNode : GComponent
    {
        public MissionRewardAdapterNode adapterNode;

        public const string URL = "ui://lqqlw1eqru6o5";

        /// <summary>
        /// This needs the MissionRewardUI package loaded and MissionRewardUIBinder.BindAll run
        /// first, or the cast fails.
        /// </summary>
        public static MissionRewardMainNode CreateInstance()
        {
            return (MissionRewardMainNode)UIPackage.CreateObject("MissionRewardUI", "MissionRewardMainNode");
        }

        public MissionRewardMainNode()
        {
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            adapterNode = (MissionRewardAdapterNode)GetChildAt(0);
        }
    }
}
