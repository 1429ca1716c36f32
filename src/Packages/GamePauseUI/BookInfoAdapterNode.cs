/*
 * Middle layer of the book info popup, between BookInfoMainNode and BookInfoNode. It exposes a
 * full-screen close button, the content node and a close button as children 0 to 2.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace GamePauseUI
{
    public class BookInfoAdapterNode : GComponent
    {
        public GButton fullScreenCloseButton;
        public BookInfoNode mainNode;
        public GButton closeButton;

        public const string URL = "ui://2e3p4kvegntx9";

        public static BookInfoAdapterNode CreateInstance()
        {
            return (BookInfoAdapterNode)UIPackage.CreateObject("GamePauseUI", "BookInfoAdapterNode");
        }

        public BookInfoAdapterNode()
        {
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            // These fields stay null until ConstructFromXML runs, so read them only after creation
            // finishes.
            fullScreenCloseButton = (GButton)GetChildAt(0);
            mainNode = (BookInfoNode)GetChildAt(1);
            closeButton = (GButton)GetChildAt(2);
        }
    }
}
