/*
 * Wraps the EducationUI StageInfoNode component. CreateInstance builds it from the package.
 * ConstructFromXML then binds the first controller, the text fields at child indices 1 and 2, and
 * the first transition.
 */
namespace EducationUI
{
    using FairyGUI;
    using FairyGUI.Utils;

    public class StageInfoNode : GComponent
    {
        public Controller status;
        public GTextField stageLabel;
        public GTextField stageTipsLabel;
        public Transition flipAni;
        public const string URL = "ui://i5c3g3lsoss5tadj4z";

        public static StageInfoNode CreateInstance()
        {
            return (StageInfoNode)UIPackage.CreateObject("EducationUI", "StageInfoNode");
        }
        
        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);
            
            status = this.GetControllerAt(0);
            // Child 0 is left unbound. These indices must match the package layout, or the casts
            // throw.
            stageLabel = (GTextField)this.GetChildAt(1);
            stageTipsLabel = (GTextField)this.GetChildAt(2);
            flipAni = this.GetTransitionAt(0);
        }
    }
}
