/*
 * WeaponUI cell that shows one BuffConfig. Reload stores the config and copies its icon URL,
 * localized title and description string into children bound by index. Construction calls Awake
 * after the base finishes, and Dispose calls OnDestroy before the base teardown.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace WeaponUI
{
    public class WeaponCellNode : GComponent
    {
        public GImage bg;
        public GLoader iconNode;
        public GRichTextField descLabel;
        public GTextField titleLabel;
        public GTextField levelLabel;
        public const string URL = "ui://m6jz49btf8hv3";

        /// <summary>
        /// Only Reload sets this, so it holds the config most recently shown.
        /// </summary>
        public BuffConfig buffConfig { get; private set; }

        public override void ConstructFromResource()
        {
            base.ConstructFromResource();
            Awake();
        }

        public override void Dispose()
        {
            // Runs before base.Dispose, so the children still exist while OnDestroy executes.
            OnDestroy();
            base.Dispose();
        }

        void Awake()
        {
        }

        void OnDestroy()
        {
        }

        public void Reload(BuffConfig buffConfig = null)
        {
            this.buffConfig = buffConfig;
            // Reload leaves levelLabel and bg unchanged, and only the icon, title and description
            // follow the config.
            iconNode.url = this.buffConfig.url;
            titleLabel.text = Common.LocalizedStringForKey(this.buffConfig.title, true);
            descLabel.text = this.buffConfig.getDescString();
        }

        public static WeaponCellNode CreateInstance()
        {
            return (WeaponCellNode)UIPackage.CreateObject("WeaponUI", "WeaponCellNode");
        }

        public WeaponCellNode()
        {
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            bg = (GImage)GetChildAt(0);
            iconNode = (GLoader)GetChildAt(1);
            descLabel = (GRichTextField)GetChildAt(2);
            titleLabel = (GTextField)GetChildAt(3);
            levelLabel = (GTextField)GetChildAt(4);
        }
    }
}
