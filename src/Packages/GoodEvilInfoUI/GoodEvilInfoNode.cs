/*
 * Binds the good-evil info content: title, rich-text effect description and tips labels, read from
 * children 2, 5 and 6.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace GoodEvilInfoUI
{
    public class GoodEvilInfoNode : GComponent
    {
        public GTextField titleLabel;
        public GRichTextField effectDescLabel;
        public GTextField tipsLabel;

        public const string URL = "ui://znwprpt1i4290";

        public static GoodEvilInfoNode CreateInstance()
        {
            return (GoodEvilInfoNode)UIPackage.CreateObject("GoodEvilInfoUI", "GoodEvilInfoNode");
        }

        public GoodEvilInfoNode()
        {
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            // Children 0, 1, 3 and 4 have no field. Shifting any child in the layout changes these
            // indices.
            titleLabel = (GTextField)GetChildAt(2);
            effectDescLabel = (GRichTextField)GetChildAt(5);
            tipsLabel = (GTextField)GetChildAt(6);
        }
    }
}
