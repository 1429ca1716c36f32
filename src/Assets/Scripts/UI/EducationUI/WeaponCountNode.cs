/*
 * Binds the EducationUI WeaponCountNode progress bar. A controller, a background image, a text
 * label and an icon loader are taken by fixed index.
 */
namespace EducationUI
{
    using FairyGUI;
    using FairyGUI.Utils;

    public class WeaponCountNode : GProgressBar
    {
        public Controller buffIdStatus;
        public GImage bg;
        public GTextField healthLabel;
        public GLoader iconNode;
        public const string URL = "ui://i5c3g3lshu7dtadj6f";

        public static WeaponCountNode CreateInstance()
        {
            return (WeaponCountNode)UIPackage.CreateObject("EducationUI", "WeaponCountNode");
        }
        
        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);
            
            buffIdStatus = this.GetControllerAt(0);
            bg = (GImage)this.GetChildAt(0);
            // Child 1 is left unbound. Children 2 and 3 must be a text field and a loader.
            healthLabel = (GTextField)this.GetChildAt(2);
            iconNode = (GLoader)this.GetChildAt(3);
        }
    }
}
