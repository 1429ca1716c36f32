/*
 * Middle layer of the good-evil info popup, binding a full-screen close button, the
 * GoodEvilInfoNode content and a close button at children 0 to 2.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace GoodEvilInfoUI
{
    public class GoodEvilInfoAdapterNode : GComponent
    {
        public GButton fullScreenCloseButton;
        public GoodEvilInfoNode mainNode;
        public GButton closeButton;

        public const string URL = "ui://znwprpt1i4292";

        public static GoodEvilInfoAdapterNode CreateInstance()
        {
            return (GoodEvilInfoAdapterNode)UIPackage.CreateObject("GoodEvilInfoUI", "GoodEvilInfoAdapterNode");
        }

        public GoodEvilInfoAdapterNode()
        {
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            fullScreenCloseButton = (GButton)GetChildAt(0);
            // The content's own children are already built when this field is set, because the
            // base call constructs the whole subtree.
            mainNode = (GoodEvilInfoNode)GetChildAt(1);
            closeButton = (GButton)GetChildAt(2);
        }
    }
}
