/*
 * Binds the EducationUI StageInfoBarIconNode component to code. After FairyGUI builds the
 * component from XML, its first child image is exposed as bar.
 */
namespace EducationUI
{
    using FairyGUI;
    using FairyGUI.Utils;

    public class StageInfoBarIconNode : GComponent
    {
        public GImage bar;
        public const string URL = "ui://i5c3g3lsjhc1tadjbv";

        public static StageInfoBarIconNode CreateInstance()
        {
            return (StageInfoBarIconNode)UIPackage.CreateObject("EducationUI", "StageInfoBarIconNode");
        }
        
        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);
            
            bar = (GImage)this.GetChildAt(0);
        }
    }
}
