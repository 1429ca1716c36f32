/*
 * Wraps an AdventureUI description component and binds a single rich text field, so descNode in
 * StageAdventureNode can show formatted text.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace AdventureUI
{
    public class StageAdventureDescNode : GComponent
    {
        public GRichTextField descLabel;
        public const string URL = "ui://ibc5b2tdeh0ef";

        public static StageAdventureDescNode CreateInstance()
        {
            return (StageAdventureDescNode)UIPackage.CreateObject("AdventureUI", "StageAdventureDescNode");
        }

        public StageAdventureDescNode()
        {
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            // The cast requires child 0 in the package to be a rich text field.
            descLabel = (GRichTextField)GetChildAt(0);
        }
    }
}
