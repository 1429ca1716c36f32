/*
 * Binds the book info content panel: a background image, rate, title and level labels, an icon
 * loader, two weapon icon components and a second label. All are read by child index after the
 * base build.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace GamePauseUI
{
    public class BookInfoNode : GComponent
    {
        public GImage bg;
        public GTextField rateLabel;
        public GTextField titleLabel;
        public GLoader iconNode;
        public GTextField levelLabel;
        public GComponent weaponIcon1;
        public GComponent weaponIcon2;
        public GTextField label2;

        public const string URL = "ui://2e3p4kvegntxa";

        public static BookInfoNode CreateInstance()
        {
            return (BookInfoNode)UIPackage.CreateObject("GamePauseUI", "BookInfoNode");
        }

        public BookInfoNode()
        {
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            bg = (GImage)GetChildAt(0);
            // Child 1 is skipped, so the indices jump from 0 to 2; the rest follow the layout
            // order 2 to 8.
            rateLabel = (GTextField)GetChildAt(2);
            titleLabel = (GTextField)GetChildAt(3);
            iconNode = (GLoader)GetChildAt(4);
            levelLabel = (GTextField)GetChildAt(5);
            weaponIcon1 = (GComponent)GetChildAt(6);
            weaponIcon2 = (GComponent)GetChildAt(7);
            label2 = (GTextField)GetChildAt(8);
        }
    }
}
