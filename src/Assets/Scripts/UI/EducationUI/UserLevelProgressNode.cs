/*
 * Binds the EducationUI UserLevelProgressNode progress bar. After base construction, two images
 * and a level text field are picked out by fixed index.
 */
namespace EducationUI
{
    using FairyGUI;
    using FairyGUI.Utils;

    public class UserLevelProgressNode : GProgressBar
    {
        public GImage bg;
        public GImage bg1;
        public GTextField levelLabel;
        public const string URL = "ui://i5c3g3lss6rstadj5p";

        public static UserLevelProgressNode CreateInstance()
        {
            return (UserLevelProgressNode)UIPackage.CreateObject("EducationUI", "UserLevelProgressNode");
        }
        
        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);
            
            bg = (GImage)this.GetChildAt(0);
            // Child 1 is left unbound, so bg and bg1 are not adjacent children.
            bg1 = (GImage)this.GetChildAt(2);
            levelLabel = (GTextField)this.GetChildAt(3);
        }
    }
}
