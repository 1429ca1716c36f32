/*
 * Middle layer between StageAdventureMainNode and the StageAdventureNode panel. It exposes the
 * panel as mainNode, taken from child 0 during construction.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace AdventureUI
{
    public class StageAdventureAdapterNode : GComponent
    {
        public StageAdventureNode mainNode;
        public const string URL = "ui://ibc5b2tdszix5";

        public static StageAdventureAdapterNode CreateInstance()
        {
            return (StageAdventureAdapterNode)UIPackage.CreateObject("AdventureUI", "StageAdventureAdapterNode");
        }

        public StageAdventureAdapterNode()
        {
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            // StageAdventureNode must be registered first, or child 0 is not of that type and the
            // cast throws.
            mainNode = (StageAdventureNode)GetChildAt(0);
        }
    }
}
