/*
 * Sizes an EducationUI screen to the root view and places its single EducationNode child inside
 * it. Construction binds child 0 to adapterNode, then ConstructFromResource calls Awake, which
 * runs ReloadView. ReloadView can be called again later to redo the layout from the current
 * Global.Instance values.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace EducationUI {
    public class EducationAdapterNode : GComponent {
        public EducationNode adapterNode;

        public const string URL = "ui://i5c3g3ls7xqrtadiwy";

        public override void ConstructFromResource() {
            base.ConstructFromResource();
            // This runs after base construction because ReloadView dereferences adapterNode, which
            // is bound from the child list.
            Awake();
        }

        public override void Dispose() {
            base.Dispose();
        }

        void Awake() {
            ReloadView();
        }

        public void ReloadView() {
            Vector2 test = Global.Instance.GRootWH;
            if(Global.Instance.isBang) {
                this.size = test;
                // For example, GRootWH 750x1624 with top 88 and bottom 68 gives a 750x1468 child
                // placed at y 88.
                adapterNode.SetSize(test.x,  test.y- ScreenParams.IphoneXTopHeight - ScreenParams.IphoneXBottomHeight);
                adapterNode.xy = new Vector2(0, ScreenParams.IphoneXTopHeight);
            } else {
                this.size = test;
                adapterNode.size = test;
                adapterNode.xy = new Vector2(0, 0);
            }
        }

        public static EducationAdapterNode CreateInstance() {
            return (EducationAdapterNode) UIPackage.CreateObject("EducationUI", "EducationAdapterNode");
        }

        public override void ConstructFromXML(XML xml) {
            base.ConstructFromXML(xml);

            adapterNode = (EducationNode)GetChildAt(0);
        }
    }
}
