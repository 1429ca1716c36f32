/*
 * A FairyGUI loading-screen component. When the component is built from XML, ConstructFromXML
 * binds its controller, its transition and its children to typed fields by position.
 * LoadingUIBinder registers URL with this type, so package creation yields a LoadingAdapterNode.
 * CreateInstance asks the LoadingUI package for such an object.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace LoadingUI
{
    public class LoadingAdapterNode : GComponent
    {
        public Controller hadTipsStatus;
        public GLoader bg;
        public GTextField versionLabel;
        public GTextField userIdLabel;
        public GGroup idGroup;
        public GTextField tipsLabel1;
        public GTextField loadingTipsLabel;
        public GTextField tipsLabel3;
        public GTextField tipsLabel4;
        public Transition ani;
        public const string URL = "ui://qzw832siw63ky";

        public static LoadingAdapterNode CreateInstance()
        {
            return (LoadingAdapterNode)UIPackage.CreateObject("LoadingUI", "LoadingAdapterNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            this.hadTipsStatus = this.GetControllerAt(0);
            this.bg = (GLoader)this.GetChildAt(0);
            this.versionLabel = (GTextField)this.GetChildAt(1);
            this.userIdLabel = (GTextField)this.GetChildAt(2);
            this.idGroup = (GGroup)this.GetChildAt(3);
            // Index 4 is skipped. Every index must match the package layout, or a cast throws or a
            // field points at the wrong child.
            this.tipsLabel1 = (GTextField)this.GetChildAt(5);
            this.loadingTipsLabel = (GTextField)this.GetChildAt(6);
            this.tipsLabel3 = (GTextField)this.GetChildAt(7);
            this.tipsLabel4 = (GTextField)this.GetChildAt(8);
            this.ani = this.GetTransitionAt(0);
        }
    }
}
