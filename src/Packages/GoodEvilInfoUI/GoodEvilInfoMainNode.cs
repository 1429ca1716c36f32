/*
 * Outermost layer of the good-evil info popup. ConstructFromXML binds child 0 as
 * GoodEvilInfoAdapterNode, through which the content and close buttons are reached.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace GoodEvilInfoUI
{
    public class GoodEvilInfoMainNode : GComponent
    {
        public GoodEvilInfoAdapterNode adapterNode;

        public const string URL = "ui://znwprpt1i4291";

        public static GoodEvilInfoMainNode CreateInstance()
        {
            // The cast fails unless GoodEvilInfoUIBinder.BindAll ran first.
            return (GoodEvilInfoMainNode)UIPackage.CreateObject("GoodEvilInfoUI", "GoodEvilInfoMainNode");
        }

        public GoodEvilInfoMainNode()
        {
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            adapterNode = (GoodEvilInfoAdapterNode)GetChildAt(0);
        }
    }
}
