/*
 * Binds one reward cell of the results list: a status controller, an icon loader, a rich-text
 * count label, weapon and weapon chip components, and a title at children 1 to 5.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace GameResultsUI
{
    public class GameResultsRewardCellNode : GComponent
    {
        public Controller status;
        public GLoader iconNode;
        public GRichTextField countLabel;
        public GComponent weaponNode;
        public GComponent weaponChipNode;
        public GTextField titleLabel;

        public const string URL = "ui://6wamib6mlf6p8";

        public static GameResultsRewardCellNode CreateInstance()
        {
            return (GameResultsRewardCellNode)UIPackage.CreateObject("GameResultsUI", "GameResultsRewardCellNode");
        }

        public GameResultsRewardCellNode()
        {
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            status = GetControllerAt(0);
            iconNode = (GLoader)GetChildAt(1);
            countLabel = (GRichTextField)GetChildAt(2);
            weaponNode = (GComponent)GetChildAt(3);
            weaponChipNode = (GComponent)GetChildAt(4);
            // The title is the last child here but child 2 in GameEndlessResultsRewardCellNode, so
            // the two cell types cannot share index-based code.
            titleLabel = (GTextField)GetChildAt(5);
        }
    }
}
