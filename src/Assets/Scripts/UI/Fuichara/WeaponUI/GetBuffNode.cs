/*
 * Binds the WeaponUI buff panel: a page controller, a title image and text, an icon loader, three
 * text fields, a plain get button and a GetBuffAdsButton, each by fixed index.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace WeaponUI
{
    public class GetBuffNode : GComponent
    {
        public Controller page;
        public GImage titleBg;
        public GTextField titleLabel;
        /// <summary>
        /// iconNode is a GLoader, so its image is set at runtime through its url rather than fixed
        /// in the package.
        /// </summary>
        public GLoader iconNode;
        public GTextField nameLabel;
        public GTextField descLabel;
        public GTextField funLabel;
        public GButton getBtn;
        public GetBuffAdsButton adsBtn;
        public const string URL = "ui://m6jz49btgpjsc";

        public static GetBuffNode CreateInstance()
        {
            return (GetBuffNode)UIPackage.CreateObject("WeaponUI", "GetBuffNode");
        }

        public GetBuffNode()
        {
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            page = GetControllerAt(0);
            titleBg = (GImage)GetChildAt(0);
            titleLabel = (GTextField)GetChildAt(1);
            iconNode = (GLoader)GetChildAt(2);
            nameLabel = (GTextField)GetChildAt(3);
            descLabel = (GTextField)GetChildAt(4);
            funLabel = (GTextField)GetChildAt(5);
            getBtn = (GButton)GetChildAt(6);
            // Index 7 must hold a GetBuffAdsButton registered by WeaponUIBinder, or this cast
            // throws.
            adsBtn = (GetBuffAdsButton)GetChildAt(7);
        }
    }
}
