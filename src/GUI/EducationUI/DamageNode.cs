/*
 * Shows floating damage text, with or without a weapon icon: the hadIcon controller goes to index
 * 1 when a weapon is given and to 0 when none is. Both damage labels always get the same text.
 */
using FairyGUI;
using UnityEngine;
using DG.Tweening;

namespace EducationUI
{
    public class DamageNode : GComponent
    {
        public const string URL = "ui://i5c3g3lse0iotadj58";

        public void showText(string text, int weaponId)
        {
            // A weapon id of 0 means no weapon, so the plain text overload runs instead.
            if (weaponId == 0)
            {
                showText(text);
                return;
            }

            // The weapon config comes from the EducationNode singleton, so that instance must
            // exist when a non-zero weapon id is passed.
            var config = EducationNode.Instance.mainData.getWeaponConfig(weaponId);
            hadIcon.selectedIndex = 1;
            damageNode.damageLabel.text = text;
            damageNode.damageLabel1.text = text;
            damageNode.weaponNode.weaponNode.reload(config);
        }

        public void showText(string text)
        {
            hadIcon.selectedIndex = 0;
            damageNode.damageLabel.text = text;
            damageNode.damageLabel1.text = text;
        }

        public Controller page;
        public Controller hadIcon;
        public DamageNode1 damageNode;
        public Transition damageAni;
        public Transition shineAni;
        public Transition textAni;
        public Transition ani;

        /// <summary>
        /// Controllers, the child and the transitions are bound by index, so their order must match
        /// the package layout.
        /// </summary>
        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);
            page = GetControllerAt(0);
            hadIcon = GetControllerAt(1);
            damageNode = (DamageNode1)GetChildAt(0);
            damageAni = GetTransitionAt(0);
            shineAni = GetTransitionAt(1);
            textAni = GetTransitionAt(2);
            ani = GetTransitionAt(3);
        }

        public static DamageNode CreateInstance()
        {
            return (DamageNode) UIPackage.CreateObject("EducationUI", "DamageNode");
        }
    }
}
