/*
 * Wraps the reward list shown inside MissionRewardNode. ConstructFromXML binds child 1 as
 * rewardList and leaves child 0 without a field.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace MissionRewardUI
{
    public class MissionRewardGetNode : GComponent
    {
        public GList rewardList;

        public const string URL = "ui://lqqlw1eqru6o6";

        public static MissionRewardGetNode CreateInstance()
        {
            return (MissionRewardGetNode)UIPackage.CreateObject("MissionRewardUI", "MissionRewardGetNode");
        }

        /// <summary>
        /// The factory creates registered extension types through this parameterless constructor.
        /// </summary>
        public MissionRewardGetNode()
        {
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            rewardList = (GList)GetChildAt(1);
        }
    }
}
