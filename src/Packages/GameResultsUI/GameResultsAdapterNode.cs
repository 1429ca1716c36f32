/*
 * Middle layer of the results screen. ConstructFromXML exposes child 0 as the GameResultsNode,
 * linking GameResultsMainNode to the results content.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace GameResultsUI
{
    public class GameResultsAdapterNode : GComponent
    {
        public GameResultsNode mainNode;

        public const string URL = "ui://6wamib6mlf6p0";

        /// <summary>
        /// This needs the GameResultsUI package loaded and GameResultsUIBinder.BindAll run first.
        /// </summary>
        public static GameResultsAdapterNode CreateInstance()
        {
            return (GameResultsAdapterNode)UIPackage.CreateObject("GameResultsUI", "GameResultsAdapterNode");
        }

        public GameResultsAdapterNode()
        {
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            // This field holds null until ConstructFromXML has run.
            mainNode = (GameResultsNode)GetChildAt(0);
        }
    }
}
