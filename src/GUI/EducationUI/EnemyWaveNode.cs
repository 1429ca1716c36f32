/*
 * Shows the number of enemies left in a wave: Reload sets the count and killEnemy lowers it, each
 * time rewriting the label.
 */
using FairyGUI;
using UnityEngine;
using DG.Tweening;

namespace EducationUI
{
    public class EnemyWaveNode : GComponent
    {
        public const string URL = "ui://i5c3g3lsoss5tadj4u";

        public int enemyCount{get;private set;}

        public GRichTextField stageLabel;
        public GTextField titleLabel;
        public GImage iconNode;
        public GTextField waveLabel;
        public GGroup waveGroup;

        #region 系统函数

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);
            // Child 0 is not bound; binding starts at index 1.
            stageLabel = (GRichTextField)GetChildAt(1);
            titleLabel = (GTextField)GetChildAt(2);
            iconNode = (GImage)GetChildAt(3);
            waveLabel = (GTextField)GetChildAt(4);
            waveGroup = (GGroup)GetChildAt(5);
        }

        public override void ConstructFromResource()
        {
            base.ConstructFromResource();
            Awake();
        }

        public override void Dispose()
        {
            OnDestroy();
            base.Dispose();
        }

        private void Awake()
        {
        }

        private void OnDestroy()
        {
        }


        #endregion

        public void Reload(int count)
        {
            this.enemyCount = count;
            this.waveLabel.text = this.enemyCount.ToString();
        }

        public void killEnemy()
        {
            // Each call subtracts one, so Reload(5) followed by two kills shows 3.
            this.enemyCount--;
            this.waveLabel.text = this.enemyCount.ToString();
        }

        public static EnemyWaveNode CreateInstance()
        {
            return (EnemyWaveNode) UIPackage.CreateObject("EducationUI", "EnemyWaveNode");
        }
    }
}
