/*
 * Outer AdventureUI component whose child 0 is the StageAdventureAdapterNode. Callers reach the
 * stage panel through adapterNode.mainNode.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace AdventureUI
{
    public class StageAdventureMainNode : GComponent
    {
        public StageAdventureAdapterNode adapterNode;
        public const string URL = "ui://ibc5b2tdszixa";

        public static StageAdventureMainNode CreateInstance()
        {
            // The cast fails unless AdventureUIBinder.BindAll has run.
            return (StageAdventureMainNode)UIPackage.CreateObject("AdventureUI", "StageAdventureMainNode");
        }

        public StageAdventureMainNode()
        {
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            adapterNode = (StageAdventureAdapterNode)GetChildAt(0);
        }
    }
}
