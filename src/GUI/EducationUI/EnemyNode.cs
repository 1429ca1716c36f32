/*
 * Displays an enemy as a Spine skeleton. Setting foeData clears the old config's slot attachments,
 * then sets character, which loads the skeleton named "enemy" plus that number into the graph.
 * After that it applies the config's size and slot attachments. Shoot and hurt positions are read
 * from named bones of the loaded skeleton.
 */
using FairyGUI;
using UnityEngine;
using Spine.Unity;
using Spine;
using AnimationState = Spine.AnimationState;

namespace EducationUI
{
    public class EnemyNode : GComponent
    {
        public const string URL = "ui://i5c3g3lsrtimtadj40";

        private int _character = 0;

        public int character
        {
            get { return _character; }
            set
            {
                _character = value;

                // Character 7 loads "enemy7"; each assignment fetches a new skeleton into the same
                // graph.
                var skeletonDataAssetName = "enemy" + _character;
                this.sa = SkeletonAnimation_Init.getSkeletonAnimationGGraph(skeletonDataAssetName,1,this.graph,false);
            }
        }
        
        private FoeData _foeData;

        public FoeData foeData
        {
            get { return _foeData; }
            set
            {
                // Old attachments are cleared only when there was previous foe data and a skeleton
                // exists; assigning null clears them and loads nothing new.
                if (_foeData != null)
                {
                    if (sa != null)
                    {
                        // This must run before _foeData is replaced, because unloadSa reads the
                        // slot list from the current config.
                        unloadSa();
                    }
                }

                _foeData = value;

                if (_foeData != null)
                {
                    this.character = _foeData.config.basic.character;
                    reloadSa();
                }
            }
        }

        public GGraph graph;
        
        public SkeletonAnimation sa { get; private set; }

        #region 系统函数

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);
            graph = (GGraph)GetChildAt(0);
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
            // Detaches the skeleton's native object from the graph before the base disposal runs.
            graph.SetNativeObject(null);
            this.graph = null;
        }
        #endregion

        public Vector2 GetShootPos(GObject targetObject)
        {
            // Gets the "shoot" bone position through getBonePosition with the target object, and
            // keeps only its x and y.
            var p = sa.getBonePosition(targetObject, "shoot");
            return new Vector2(p.x, p.y);
        }

        public Vector2 GetHurtPos(GObject targetObject)
        {
            var p = sa.getBonePosition(targetObject, "hurt");
            return new Vector2(p.x, p.y);
        }

        public void reload(FoeData foeData)
        {
            this.foeData = foeData;
        }

        private void unloadSa()
        {
            if (foeData.config.spine != null)
            {
                foreach (var slot in foeData.config.spine.slots)
                {
                    // Clears each slot named in the config, undoing what reloadSa attached.
                    sa.setAttachment(slot.slot,null);
                }
            }
        }

        public void reloadSa()
        {
            this.size = foeData.config.basic.size;
            if (foeData.config.spine != null)
            {
                foreach (var slot in foeData.config.spine.slots)
                {
                    sa.setAttachment(slot.slot,slot.attachment);
                }
            }
        }

        /// <summary>
        /// A scale of -1 mirrors the enemy horizontally; the y scale stays 1.
        /// </summary>
        public void SetDirection(float scale)
        {
            this.SetScale(scale, 1);
        }
        public static EnemyNode CreateInstance()
        {
            return (EnemyNode) UIPackage.CreateObject("EducationUI", "EnemyNode");
        }
    }
}
