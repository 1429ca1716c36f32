/*
 * Binds the EducationUI StageInfoStatusNode, a progress bar component. After base construction,
 * two of its text children are picked out by fixed index.
 */
namespace EducationUI
{
    using FairyGUI;
    using FairyGUI.Utils;

    public class StageInfoStatusNode : GProgressBar
    {
        public GTextField stageLabel1;
        public GTextField stageLabel2;
        public const string URL = "ui://i5c3g3lsna3qtadj7m";

        public static StageInfoStatusNode CreateInstance()
        {
            return (StageInfoStatusNode)UIPackage.CreateObject("EducationUI", "StageInfoStatusNode");
        }
        
        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);
            
            // Children 0 to 2 and 4 are left unbound. Only indices 3 and 5 are fetched, and both
            // must be text fields.
            stageLabel1 = (GTextField)this.GetChildAt(3);
            stageLabel2 = (GTextField)this.GetChildAt(5);
        }
    }
}
