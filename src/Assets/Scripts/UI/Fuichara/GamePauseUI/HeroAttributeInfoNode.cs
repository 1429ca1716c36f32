/*
 * Binds a PauseTitleCellNode title and the atkLabel and hpLabel text fields of a GamePauseUI
 * component, each by fixed child index.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace GamePauseUI
{
    public class HeroAttributeInfoNode : GComponent
    {
        public PauseTitleCellNode titleNode;
        public GTextField atkLabel;
        public GTextField hpLabel;
        public const string URL = "ui://2e3p4kveie11i";

        public static HeroAttributeInfoNode CreateInstance()
        {
            return (HeroAttributeInfoNode)UIPackage.CreateObject("GamePauseUI", "HeroAttributeInfoNode");
        }

        public HeroAttributeInfoNode()
        {
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            titleNode = (PauseTitleCellNode)GetChildAt(0);
            // Children 1 and 3 are left unbound, so the text fields sit at the even indices 2 and
            // 4.
            atkLabel = (GTextField)GetChildAt(2);
            hpLabel = (GTextField)GetChildAt(4);
        }
    }
}
