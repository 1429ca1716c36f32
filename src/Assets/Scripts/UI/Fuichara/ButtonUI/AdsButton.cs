/*
 * Button subclass from the ButtonUI package. It has two controllers, two icon images and a title
 * text, bound by index during construction.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace ButtonUI
{
    public class AdsButton : GButton
    {
        public Controller status;
        public Controller iconStatus;
        public GImage iconNode1;
        public GImage iconNode;
        public GTextField titleLabel;
        public const string URL = "ui://1urp4ybgsgr4tadiwr";

        public static AdsButton CreateInstance()
        {
            return (AdsButton)UIPackage.CreateObject("ButtonUI", "AdsButton");
        }

        public AdsButton()
        {
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            status = GetControllerAt(0);
            iconStatus = GetControllerAt(1);
            iconNode1 = (GImage)GetChildAt(0);
            iconNode = (GImage)GetChildAt(1);
            // Children 2 to 4 are unbound and the title sits at index 5, so adding or removing a
            // child before it moves the title.
            titleLabel = (GTextField)GetChildAt(5);
        }
    }
}
