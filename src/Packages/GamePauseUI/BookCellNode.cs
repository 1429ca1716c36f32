/*
 * Binds a book cell button from the GamePauseUI package. It extends GButton, so it keeps button
 * behaviour while exposing its status controller, level label and icon loader.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace GamePauseUI
{
    public class BookCellNode : GButton
    {
        public Controller status;
        public GTextField levelLabel;
        public GLoader iconNode;

        public const string URL = "ui://2e3p4kveeogg5";

        public static BookCellNode CreateInstance()
        {
            return (BookCellNode)UIPackage.CreateObject("GamePauseUI", "BookCellNode");
        }

        public BookCellNode()
        {
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            status = GetControllerAt(0);
            // Child 0 is left unbound. These indices must track the layout's child order.
            levelLabel = (GTextField)GetChildAt(1);
            iconNode = (GLoader)GetChildAt(2);
        }
    }
}
