/*
 * Button subclass from the WeaponUI package that exposes its first child image as iconNode.
 * GetBuffNode binds one of these as its adsBtn.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace WeaponUI
{
    public class GetBuffAdsButton : GButton
    {
        public GImage iconNode;
        public const string URL = "ui://m6jz49btgpjse";

        public static GetBuffAdsButton CreateInstance()
        {
            return (GetBuffAdsButton)UIPackage.CreateObject("WeaponUI", "GetBuffAdsButton");
        }

        public GetBuffAdsButton()
        {
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            iconNode = (GImage)GetChildAt(0);
        }
    }
}
