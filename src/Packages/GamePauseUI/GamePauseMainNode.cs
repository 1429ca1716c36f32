/*
 * Outermost layer of the pause screen, holding the GamePauseAdapterNode that in turn holds the
 * pause content.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace GamePauseUI
{
    public class GamePauseMainNode : GComponent
    {
        public GamePauseAdapterNode adapterNode;

        public const string URL = "ui://2e3p4kveeogg1";

        public static GamePauseMainNode CreateInstance()
        {
            return (GamePauseMainNode)UIPackage.CreateObject("GamePauseUI", "GamePauseMainNode");
        }

        public GamePauseMainNode()
        {
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            // Unlike the other main nodes, the adapter here is child 1, not child 0. Child 0 has
            // no field.
            adapterNode = (GamePauseAdapterNode)GetChildAt(1);
        }
    }
}
