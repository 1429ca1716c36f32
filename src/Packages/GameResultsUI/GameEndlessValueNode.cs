/*
 * Extends GLabel, keeping its built-in label handling, and adds a direct reference to the text
 * field at child 1.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace GameResultsUI
{
    public class GameEndlessValueNode : GLabel
    {
        public GTextField valueLabel;

        public const string URL = "ui://6wamib6muarfk";

        public static GameEndlessValueNode CreateInstance()
        {
            return (GameEndlessValueNode)UIPackage.CreateObject("GameResultsUI", "GameEndlessValueNode");
        }

        public GameEndlessValueNode()
        {
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            // If the layout changes child 1 to a non-text type, this cast throws during
            // construction.
            valueLabel = (GTextField)GetChildAt(1);
        }
    }
}
