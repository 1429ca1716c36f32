/*
 * Middle layer of the pause screen. ConstructFromXML exposes its first child as mainNode, cast to
 * GamePauseNode.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace GamePauseUI
{
    public class GamePauseAdapterNode : GComponent
    {
        public GamePauseNode mainNode;

        public const string URL = "ui://2e3p4kveeogg0";

        public static GamePauseAdapterNode CreateInstance()
        {
            return (GamePauseAdapterNode)UIPackage.CreateObject("GamePauseUI", "GamePauseAdapterNode");
        }

        public GamePauseAdapterNode()
        {
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            // This cast succeeds only when GamePauseNode is registered for that child's package
            // item before creation.
            mainNode = (GamePauseNode)GetChildAt(0);
        }
    }
}
