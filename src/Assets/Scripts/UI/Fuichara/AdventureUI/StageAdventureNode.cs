/*
 * Binds the stage adventure panel: a status controller, a title, a description block, a reward
 * block and five buttons, each found by fixed child index when the package builds it.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace AdventureUI
{
    public class StageAdventureNode : GComponent
    {
        public Controller status;
        public GTextField titleLabel;
        public StageAdventureDescNode descNode;
        public StageAdventureGetNode getNode;
        public GButton btn1;
        public GButton btn2;
        public GButton btn3;
        public GButton btn4;
        public GButton btn5;
        public const string URL = "ui://ibc5b2tdszix6";

        public static StageAdventureNode CreateInstance()
        {
            return (StageAdventureNode)UIPackage.CreateObject("AdventureUI", "StageAdventureNode");
        }

        public StageAdventureNode()
        {
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            status = GetControllerAt(0);
            // Children 0 and 1 are not bound, so the title starts at index 2.
            titleLabel = (GTextField)GetChildAt(2);
            // descNode and getNode need their classes registered by AdventureUIBinder, or these
            // casts throw.
            descNode = (StageAdventureDescNode)GetChildAt(3);
            getNode = (StageAdventureGetNode)GetChildAt(4);
            // btn1 to btn5 map to children 5 to 9, in that order.
            btn1 = (GButton)GetChildAt(5);
            btn2 = (GButton)GetChildAt(6);
            btn3 = (GButton)GetChildAt(7);
            btn4 = (GButton)GetChildAt(8);
            btn5 = (GButton)GetChildAt(9);
        }
    }
}
