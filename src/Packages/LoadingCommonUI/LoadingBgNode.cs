/*
 * Wraps a loading background whose only bound part is the GLoader at child 0, through which the
 * loaded image can be set.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace LoadingCommonUI
{
    public class LoadingBgNode : GComponent
    {
        public GLoader bg;

        public const string URL = "ui://wo6ic6sipeaw10";

        public static LoadingBgNode CreateInstance()
        {
            return (LoadingBgNode)UIPackage.CreateObject("LoadingCommonUI", "LoadingBgNode");
        }

        public LoadingBgNode()
        {
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            // This throws during construction if child 0 is not a GLoader.
            bg = (GLoader)GetChildAt(0);
        }
    }
}
