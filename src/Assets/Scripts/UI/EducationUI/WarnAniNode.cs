/*
 * Binds the EducationUI WarnAniNode component. Its first transition is exposed as ani, for callers
 * to play.
 */
namespace EducationUI
{
    using FairyGUI;
    using FairyGUI.Utils;

    public class WarnAniNode : GComponent
    {
        public Transition ani;
        public const string URL = "ui://i5c3g3lsho0gtadjbw";

        public static WarnAniNode CreateInstance()
        {
            return (WarnAniNode)UIPackage.CreateObject("EducationUI", "WarnAniNode");
        }
        
        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);
            
            ani = this.GetTransitionAt(0);
        }
    }
}
