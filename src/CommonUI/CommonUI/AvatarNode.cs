/*
 * Button showing a player avatar. It keeps the chosen avatar id and points its icon loader at the
 * matching EducationUI image, alongside a background and a selection image bound from the XML.
 */
namespace CommonUI
{
    using FairyGUI;
    using FairyGUI.Utils;
    
    public class AvatarNode : GButton
    {
        
        public GImage bg;
        
        public GLoader iconNode;
        
        public GImage selectIcon;
        
        public const string URL = "ui://qplaitbvp4hxtadj00";
        
        public int avatarId {get;set;}

        /// <summary>
        /// base.ConstructFromResource binds the child fields through ConstructFromXML before awake
        /// is called.
        /// </summary>
        public override void ConstructFromResource()
        {
            base.ConstructFromResource();
            
            this.awake();
        }
        public override void Dispose()
        {
            this.onDestroy();
            base.Dispose();
        }
        private void awake()
        {
        }
        private void onDestroy()
        {
        }
        public void reload(int avatar)
        {
            this.avatarId = avatar;
            this.iconNode.url = $"ui://EducationUI/PlayerIcon{this.avatarId}";
        }
        public static AvatarNode CreateInstance()
        {
            return (AvatarNode)UIPackage.CreateObject("CommonUI", "AvatarNode");
        }
        /// <summary>
        /// Children 0 to 2 must be an image, a loader and an image, in that order.
        /// </summary>
        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);
            
            bg = (GImage)this.GetChildAt(0);
            iconNode = (GLoader)this.GetChildAt(1);
            selectIcon = (GImage)this.GetChildAt(2);
        }
    }
}
