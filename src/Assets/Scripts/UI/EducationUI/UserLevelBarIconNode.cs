/*
 * Binds the EducationUI UserLevelBarIconNode component. After FairyGUI builds it from XML, the
 * first child image is exposed as bar.
 */
namespace EducationUI
{
    using FairyGUI;
    using FairyGUI.Utils;

    public class UserLevelBarIconNode : GComponent
    {
        public GImage bar;
        public const string URL = "ui://i5c3g3lsjhc1tadjbr";

        public static UserLevelBarIconNode CreateInstance()
        {
            return (UserLevelBarIconNode)UIPackage.CreateObject("EducationUI", "UserLevelBarIconNode");
        }
        
        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);
            
            bar = (GImage)this.GetChildAt(0);
        }
    }
}
