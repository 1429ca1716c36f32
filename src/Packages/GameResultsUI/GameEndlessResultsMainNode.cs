/*
 * Outermost layer of the endless results screen. ConstructFromXML binds child 0 as
 * GameEndlessResultsAdapterNode, and the results content is reached through its mainNode.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace GameResultsUI
{
    public class GameEndlessResultsMainNode : GComponent
    {
        public GameEndlessResultsAdapterNode adapterNode;

        public const string URL = "ui://6wamib6muarfg";

        public static GameEndlessResultsMainNode CreateInstance()
        {
            // This fails with an invalid cast unless GameResultsUIBinder.BindAll ran before the
            // call.
            return (GameEndlessResultsMainNode)UIPackage.CreateObject("GameResultsUI", "GameEndlessResultsMainNode");
        }

        public GameEndlessResultsMainNode()
        {
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            adapterNode = (GameEndlessResultsAdapterNode)GetChildAt(0);
        }
    }
}
