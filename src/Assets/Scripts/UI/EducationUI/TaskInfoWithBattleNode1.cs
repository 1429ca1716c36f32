/*
 * Wraps the EducationUI TaskInfoWithBattleNode1 button. Its binding matches
 * TaskInfoWithBattleNode, with a separate package URL and item name.
 */
namespace EducationUI
{
    using FairyGUI;
    using FairyGUI.Utils;

    public class TaskInfoWithBattleNode1 : GButton
    {
        public GImage bg;
        public GTextField titleLabel;
        public const string URL = "ui://i5c3g3lssat2tadje6";

        public static TaskInfoWithBattleNode1 CreateInstance()
        {
            return (TaskInfoWithBattleNode1)UIPackage.CreateObject("EducationUI", "TaskInfoWithBattleNode1");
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
