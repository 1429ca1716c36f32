/*
 * Binds one reward cell of the endless results list: a status controller plus an icon loader,
 * title, rich-text count label, weapon component and weapon chip component at children 1 to 5.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace GameResultsUI
{
    public class GameEndlessResultsRewardCellNode : GComponent
    {
        public Controller status;
        public GLoader iconNode;
        public GTextField titleLabel;
        public GRichTextField countLabel;
        public GComponent weaponNode;
        public GComponent weaponChipNode;

        public const string URL = "ui://6wamib6muarfi";

        public static GameEndlessResultsRewardCellNode CreateInstance()
        {
            return (GameEndlessResultsRewardCellNode)UIPackage.CreateObject("GameResultsUI", "GameEndlessResultsRewardCellNode");
        }

        public GameEndlessResultsRewardCellNode()
        {
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            status = GetControllerAt(0);
            iconNode = (GLoader)GetChildAt(1);
            titleLabel = (GTextField)GetChildAt(2);
            // This order differs from GameResultsRewardCellNode, where the count is child 2 and
            // titleLabel is child 5, so the two cells are not interchangeable.
            countLabel = (GRichTextField)GetChildAt(3);
            weaponNode = (GComponent)GetChildAt(4);
            weaponChipNode = (GComponent)GetChildAt(5);
        }
    }
}
