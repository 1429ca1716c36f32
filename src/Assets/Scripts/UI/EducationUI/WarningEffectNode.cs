/*
 * Binds the EducationUI WarningEffectNode component. Two controllers, an icon loader, an image and
 * two transitions are taken by fixed index after the XML is built.
 */
namespace EducationUI
{
    using FairyGUI;
    using FairyGUI.Utils;

    public class WarningEffectNode : GComponent
    {
        public Controller page;
        public Controller type;
        public GLoader iconNode;
        public GImage warningIcon;
        public Transition showAni;
        public Transition warningAni;
        public const string URL = "ui://i5c3g3lspqzitadj8p";

        public static WarningEffectNode CreateInstance()
        {
            return (WarningEffectNode)UIPackage.CreateObject("EducationUI", "WarningEffectNode");
        }
        
        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);
            
            page = this.GetControllerAt(0);
            type = this.GetControllerAt(1);
            // Controllers, children and transitions are indexed in separate lists, so controller
            // 0, child 0 and transition 0 are unrelated entries.
            iconNode = (GLoader)this.GetChildAt(0);
            warningIcon = (GImage)this.GetChildAt(1);
            showAni = this.GetTransitionAt(0);
            warningAni = this.GetTransitionAt(1);
        }
    }
}
