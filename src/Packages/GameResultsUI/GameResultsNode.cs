/*
 * Binds the results panel: status and page controllers, a new icon, title, tips and nothing
 * labels, the reward list, a GameResultsCostBtn, unlock and back buttons, and three description
 * labels. All are fetched by child index after the base build.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace GameResultsUI
{
    public class GameResultsNode : GComponent
    {
        public Controller status;
        public Controller page;
        public GImage newIcon;
        public GTextField titleLabel;
        public GRichTextField tipsLabel;
        public GTextField nothingLabel;
        public GList rewardList;
        public GameResultsCostBtn costBtn;
        public GButton unlockBtn;
        public GButton backBtn;
        public GTextField descLabel;
        public GTextField descLabel2;
        public GTextField descLabel1;

        public const string URL = "ui://6wamib6mlf6p1";

        public static GameResultsNode CreateInstance()
        {
            return (GameResultsNode)UIPackage.CreateObject("GameResultsUI", "GameResultsNode");
        }

        public GameResultsNode()
        {
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            // Here status is controller 0 and page is controller 1, the opposite of
            // GameEndlessResultsNode. Code shared between the two panels cannot use the same
            // controller index.
            status = GetControllerAt(0);
            page = GetControllerAt(1);
            newIcon = (GImage)GetChildAt(3);
            titleLabel = (GTextField)GetChildAt(4);
            tipsLabel = (GRichTextField)GetChildAt(5);
            nothingLabel = (GTextField)GetChildAt(6);
            rewardList = (GList)GetChildAt(7);
            // Child 8 must be created as GameResultsCostBtn through its binder registration, or
            // this cast throws.
            costBtn = (GameResultsCostBtn)GetChildAt(8);
            unlockBtn = (GButton)GetChildAt(9);
            backBtn = (GButton)GetChildAt(10);
            descLabel = (GTextField)GetChildAt(11);
            descLabel2 = (GTextField)GetChildAt(12);
            descLabel1 = (GTextField)GetChildAt(13);
        }
    }
}
