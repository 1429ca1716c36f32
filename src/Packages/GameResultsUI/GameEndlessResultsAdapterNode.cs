/*
 * Middle layer of the endless results screen. It binds a graph background at child 0 and the
 * GameEndlessResultsNode content at child 1, giving the main node a path to the content.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace GameResultsUI
{
    public class GameEndlessResultsAdapterNode : GComponent
    {
        public GGraph bg;
        public GameEndlessResultsNode mainNode;

        public const string URL = "ui://6wamib6muarff";

        public static GameEndlessResultsAdapterNode CreateInstance()
        {
            return (GameEndlessResultsAdapterNode)UIPackage.CreateObject("GameResultsUI", "GameEndlessResultsAdapterNode");
        }

        public GameEndlessResultsAdapterNode()
        {
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            bg = (GGraph)GetChildAt(0);
            // The content draws above bg because later children draw on top in FairyGUI.
            mainNode = (GameEndlessResultsNode)GetChildAt(1);
        }
    }
}
