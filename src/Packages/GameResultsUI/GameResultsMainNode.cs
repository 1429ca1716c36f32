/*
 * Outermost layer of the results screen. ConstructFromXML binds child 0 as GameResultsAdapterNode,
 * the path to the GameResultsNode content.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace GameResultsUI
{
    public class GameResultsMainNode : GComponent
    {
        public GameResultsAdapterNode adapterNode;

        public const string URL = "ui://6wamib6mlf6p7";

        public static GameResultsMainNode CreateInstance()
        {
            // The cast holds only after GameResultsUIBinder.BindAll has registered this type.
            return (GameResultsMainNode)UIPackage.CreateObject("GameResultsUI", "GameResultsMainNode");
        }

        public GameResultsMainNode()
        {
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            adapterNode = (GameResultsAdapterNode)GetChildAt(0);
        }
    }
}
