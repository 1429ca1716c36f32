/*
 * Binds the endless-mode results panel: two controllers, a new icon, title, tips and nothing
 * labels, reward and results lists, a back button, three description labels and a dev label. Each
 * is read by a fixed child index after the base build.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace GameResultsUI
{
    public class GameEndlessResultsNode : GComponent
    {
        public Controller page;
        public Controller status;
        public GImage newIcon;
        public GTextField titleLabel;
        public GRichTextField tipsLabel;
        public GTextField nothingLabel;
        public GList rewardList;
        public GButton backBtn;
        public GTextField descLabel;
        public GTextField descLabel2;
        public GTextField descLabel1;
        public GList resultsList;
        public GTextField devLabel;

        public const string URL = "ui://6wamib6muarfh";

        public static GameEndlessResultsNode CreateInstance()
        {
            return (GameEndlessResultsNode)UIPackage.CreateObject("GameResultsUI", "GameEndlessResultsNode");
        }

        public GameEndlessResultsNode()
        {
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            // Controller order matters: page is controller 0 and status is controller 1, the
            // reverse of GameResultsNode.
            page = GetControllerAt(0);
            status = GetControllerAt(1);
            newIcon = (GImage)GetChildAt(5);
            titleLabel = (GTextField)GetChildAt(6);
            tipsLabel = (GRichTextField)GetChildAt(7);
            nothingLabel = (GTextField)GetChildAt(8);
            rewardList = (GList)GetChildAt(9);
            backBtn = (GButton)GetChildAt(10);
            descLabel = (GTextField)GetChildAt(11);
            descLabel2 = (GTextField)GetChildAt(12);
            descLabel1 = (GTextField)GetChildAt(13);
            // Children 0 to 4, 14 to 16, 18 and 19 have no field; only the listed indices are
            // bound.
            resultsList = (GList)GetChildAt(17);
            devLabel = (GTextField)GetChildAt(20);
        }
    }
}
