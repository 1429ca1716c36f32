/*
 * Binds the EducationUI UserSettingNode component. Its name and goodevil text fields, two buttons
 * and a nested UserLevelProgressNode are taken from fixed child indices once the XML is built.
 */
namespace EducationUI
{
    using FairyGUI;
    using FairyGUI.Utils;

    public class UserSettingNode : GComponent
    {
        public GTextField nickNameLabel;
        public GTextField goodevilTitleLabel;
        public GTextField goodevilLabel;
        public GTextField goodevilTitleLabel1;
        public GButton infoBtn;
        public UserLevelProgressNode levelProgressNode;
        public GButton settingBtn;
        public const string URL = "ui://i5c3g3lsk9cwtadjc5";

        public static UserSettingNode CreateInstance()
        {
            return (UserSettingNode)UIPackage.CreateObject("EducationUI", "UserSettingNode");
        }
        
        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);
            
            nickNameLabel = (GTextField)this.GetChildAt(0);
            goodevilTitleLabel = (GTextField)this.GetChildAt(1);
            goodevilLabel = (GTextField)this.GetChildAt(2);
            goodevilTitleLabel1 = (GTextField)this.GetChildAt(3);
            infoBtn = (GButton)this.GetChildAt(4);
            // Child 5 is skipped. Child 6 must be created as UserLevelProgressNode, whose own
            // ConstructFromXML then binds its images and level label.
            levelProgressNode = (UserLevelProgressNode)this.GetChildAt(6);
            settingBtn = (GButton)this.GetChildAt(7);
        }
    }
}
