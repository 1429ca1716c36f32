/*
 * Binds the WeaponUI weapon panel by fixed child index: a title image and text, a tips label, a
 * list and an ad button.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace WeaponUI
{
    public class WeaponNode : GComponent
    {
        public GImage titleBg;
        public GTextField titleLabel;
        public GTextField tipsLabel;
        public GList list;
        public GButton adBtn;
        public const string URL = "ui://m6jz49btf8hv1";

        public static WeaponNode CreateInstance()
        {
            return (WeaponNode)UIPackage.CreateObject("WeaponUI", "WeaponNode");
        }

        public WeaponNode()
        {
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            titleBg = (GImage)GetChildAt(0);
            titleLabel = (GTextField)GetChildAt(1);
            tipsLabel = (GTextField)GetChildAt(2);
            list = (GList)GetChildAt(3);
            // Child 4 is unbound, so the button is taken from index 5 and shifts if the children
            // before it change.
            adBtn = (GButton)GetChildAt(5);
        }
    }
}
