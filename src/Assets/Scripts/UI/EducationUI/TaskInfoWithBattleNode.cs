/*
 * Wraps the EducationUI TaskInfoWithBattleNode button. CreateInstance builds it from the package,
 * and ConstructFromXML binds its background image and title text.
 */
namespace EducationUI
{
    using FairyGUI;
    using FairyGUI.Utils;

    public class TaskInfoWithBattleNode : GButton
    {
        public GImage bg;
        public GTextField titleLabel;
        public const string URL = "ui://i5c3g3lsu90utadjdy";

        public static TaskInfoWithBattleNode CreateInstance()
        {
            return (TaskInfoWithBattleNode)UIPackage.CreateObject("EducationUI", "TaskInfoWithBattleNode");
        }
        
        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);
            
            // Children 0 and 1 must be an image and a text field, or these casts throw.
            bg = (GImage)this.GetChildAt(0);
            titleLabel = (GTextField)this.GetChildAt(1);
        }
    }
}
