/*
 * GLabel subclass for a GamePauseUI title cell. Its text goes through GLabel's title property, and
 * this class adds a status controller and two line images.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace GamePauseUI
{
    public class PauseTitleCellNode : GLabel
    {
        public Controller status;
        public GImage line1;
        public GImage line2;
        public const string URL = "ui://2e3p4kvejez3f";

        public static PauseTitleCellNode CreateInstance()
        {
            return (PauseTitleCellNode)UIPackage.CreateObject("GamePauseUI", "PauseTitleCellNode");
        }

        public PauseTitleCellNode()
        {
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            status = GetControllerAt(0);
            // Child 0 is not bound here, and the two lines are children 1 and 2.
            line1 = (GImage)GetChildAt(1);
            line2 = (GImage)GetChildAt(2);
        }
    }
}
