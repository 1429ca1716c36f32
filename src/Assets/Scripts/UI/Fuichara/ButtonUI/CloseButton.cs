/*
 * Button subclass from the ButtonUI package that exposes its first child, an image, as closeIcon,
 * which is set when the package constructs the button.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace ButtonUI
{
    public class CloseButton : GButton
    {
        public GImage closeIcon;
        public const string URL = "ui://1urp4ybglb8ha66";

        public static CloseButton CreateInstance()
        {
            return (CloseButton)UIPackage.CreateObject("ButtonUI", "CloseButton");
        }

        public CloseButton()
        {
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            closeIcon = (GImage)GetChildAt(0);
        }
    }
}
