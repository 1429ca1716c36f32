/*
 * Outer TestUI component that exposes its child 0 as adapterNode, cast to TestAdapterNode when the
 * package builds it.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace TestUI
{
    public class TestMainNode : GComponent
    {
        public TestAdapterNode adapterNode;

        public const string URL = "ui://szy81fhdqqb0f";

        /// <summary>
        /// Only forwards to the base, so construction behaves exactly as in GComponent.
        /// </summary>
        public override void ConstructFromResource()
        {
            base.ConstructFromResource();
        }

        public static TestMainNode CreateInstance()
        {
            return (TestMainNode)UIPackage.CreateObject("TestUI", "TestMainNode");
        }

        public TestMainNode()
        {
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            adapterNode = (TestAdapterNode)GetChildAt(0);
        }
    }
}
