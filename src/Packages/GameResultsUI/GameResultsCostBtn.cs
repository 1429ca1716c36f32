/*
 * Extends GButton to expose the count text field at child 3, keeping normal button click and state
 * behaviour.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace GameResultsUI
{
    public class GameResultsCostBtn : GButton
    {
        public GTextField countLabel;

        public const string URL = "ui://6wamib6mlf6p9";

        public static GameResultsCostBtn CreateInstance()
        {
            return (GameResultsCostBtn)UIPackage.CreateObject("GameResultsUI", "GameResultsCostBtn");
        }

        public GameResultsCostBtn()
        {
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            // Only child 3 is bound; children 0 to 2 have no field.
            countLabel = (GTextField)GetChildAt(3);
        }
    }
}
