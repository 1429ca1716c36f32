/*
 * Binds the GamePauseUI pause panel from children 0 to 3 in order: a title text, a list, an exit
 * button and a continue button.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace GamePauseUI
{
    public class GamePauseNode : GComponent
    {
        public GTextField titleLabel;
        public GList bookList;
        public GButton exitBtn;
        public GButton continueBtn;
        public const string URL = "ui://2e3p4kveeogg2";

        public static GamePauseNode CreateInstance()
        {
            return (GamePauseNode)UIPackage.CreateObject("GamePauseUI", "GamePauseNode");
        }

        public GamePauseNode()
        {
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            titleLabel = (GTextField)GetChildAt(0);
            // These four casts depend on this exact child order, so a child inserted before index
            // 3 breaks them.
            bookList = (GList)GetChildAt(1);
            exitBtn = (GButton)GetChildAt(2);
            continueBtn = (GButton)GetChildAt(3);
        }
    }
}
