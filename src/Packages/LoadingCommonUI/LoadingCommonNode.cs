/*
 * Binds the shared loading screen: a LoadingBgNode at child 0, with a graph and a door image above
 * it in draw order 0 to 2.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace LoadingCommonUI
{
    public class LoadingCommonNode : GComponent
    {
        public LoadingBgNode bg;
        public GGraph entranceGraph;
        public GImage door;

        public const string URL = "ui://wo6ic6siirdrz";

        public static LoadingCommonNode CreateInstance()
        {
            return (LoadingCommonNode)UIPackage.CreateObject("LoadingCommonUI", "LoadingCommonNode");
        }

        public LoadingCommonNode()
        {
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            // This requires LoadingBgNode to be registered by LoadingCommonUIBinder, or the cast
            // fails.
            bg = (LoadingBgNode)GetChildAt(0);
            entranceGraph = (GGraph)GetChildAt(1);
            door = (GImage)GetChildAt(2);
        }
    }
}
