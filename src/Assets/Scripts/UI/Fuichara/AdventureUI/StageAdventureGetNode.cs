/*
 * Exposes the reward title and reward list of the AdventureUI block that StageAdventureNode binds
 * as getNode.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace AdventureUI
{
    public class StageAdventureGetNode : GComponent
    {
        public GTextField rewardTitleLabel;
        public GList rewardList;
        public const string URL = "ui://ibc5b2tdhu7db";

        public static StageAdventureGetNode CreateInstance()
        {
            return (StageAdventureGetNode)UIPackage.CreateObject("AdventureUI", "StageAdventureGetNode");
        }

        public StageAdventureGetNode()
        {
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            // Child 0 is left unbound, so binding starts at index 1, and inserting a child before
            // these shifts both indices.
            rewardTitleLabel = (GTextField)GetChildAt(1);
            rewardList = (GList)GetChildAt(2);
        }
    }
}
