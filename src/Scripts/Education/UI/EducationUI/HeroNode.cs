/*
 * Displays a hero as a Spine skeleton hosted in a graph child, with optional skin and equipment
 * attachments and helpers that find named bones. reload stores the education and hero data, hooks
 * one handler to both the weapon equip and unequip events, and builds the skeleton through
 * reloadSa. Every rebuild creates a new SkeletonAnimation, so the skin and equipment attachments
 * are reapplied each time. A weapon change also restarts the looping hold animation and raises
 * changeHoldAnimationEvent.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;
using Spine.Unity;

namespace EducationUI
{
    public class HeroNode : GComponent
    {
        public Controller page;
        public GGraph graph;
        public HeroDialogNode dialogNode;

        public EducationData educationData { get; private set; }
        public HeroData heroData { get; private set; }
        public SkeletonAnimation sa { get; private set; }
        public HeroSkinConfig skinConfig { get; private set; }

        public event OnChangeHoldAnimation changeHoldAnimationEvent;

        public const string URL = "ui://i5c3g3lsrtimtadj3x";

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
	        if (educationData != null)
	        {
	            educationData.weaponEquippedEvent -= weaponEquippedEvent;
	            educationData.weaponUnequippedEvent -= weaponEquippedEvent;
	            educationData = null;
	        }

            // Detaches the native skeleton object from the graph before the graph reference is
            // dropped.
            graph.SetNativeObject(null);
            graph = null;
		}

        /// <summary>
        /// Returns a rect of the given size, centred horizontally on x and vertically on y minus
        /// half the node height. For example, x 100, y 300, height 200 and size 40x60 give origin
        /// (80, 170).
        /// </summary>
        public Rect getContactArea(Vector2 size)
		{
            float x = this.x - size.x / 2;
            float y = this.y - this.height / 2 - size.y / 2;
            Rect rect = new Rect { x = x, y = y, size = size };

            return rect;
		}

        /// <summary>
        /// Each bone getter reads a named bone's position through sa, passing targetObject along
        /// and dropping z. sa must already have been built by reloadSa or reloadSa1.
        /// </summary>
        public Vector2 GetHurtPos(GObject targetObject)
        {
            Vector3 pos = sa.getBonePosition(targetObject, "hurt");
            return new Vector2(pos.x, pos.y);
        }

        public Vector2 GetShootPos(GObject targetObject)
        {
            Vector3 pos = sa.getBonePosition(targetObject, "shoot");
            return new Vector2(pos.x, pos.y);
        }

        public Vector2 GetShoot1Pos(GObject targetObject)
        {
            Vector3 pos = sa.getBonePosition(targetObject, "shoot1");
            return new Vector2(pos.x, pos.y);
        }

        public Vector2 GetHeadPos(GObject targetObject)
        {
            Vector3 pos = sa.getBonePosition(targetObject, "tou");
            return new Vector2(pos.x, pos.y);
        }

        public void reload(EducationData educationData, HeroData heroData)
        {
            this.educationData = educationData;
            this.heroData = heroData;

            // Removing before adding stops repeated reloads from attaching the handler twice.
            educationData.weaponEquippedEvent -= weaponEquippedEvent;
            educationData.weaponUnequippedEvent -= weaponEquippedEvent;

            educationData.weaponEquippedEvent += weaponEquippedEvent;
            educationData.weaponUnequippedEvent += weaponEquippedEvent;

            reloadSa();
        }

	    public void reloadSa()
	    {
            // Node size follows the hero config. The skeleton is chosen by the equipped weapon's
            // animation name.
            this.size = heroData.config.size;
            string animationName = this.heroData.weaponData.config.aniName;
            sa = SkeletonAnimation_Init.getSkeletonAnimationGGraph(animationName, 1, this.graph);
	        // Passing the current skinConfig reapplies that skin to the new skeleton. addHeroSkin
	        // keeps its argument even after removeHeroSkin clears the field.
	        addHeroSkin(skinConfig);

	        // Equipment with an anime config sets slot attachments after the skin is applied, so
	        // equipment wins on shared slots.
	        foreach (WeaponUIData data in heroData.equipDatas)
	        {
	            if (data.config.anime != null)
	            {
	                foreach (var config in data.config.anime.slots)
	                {
	                    sa.setAttachment(config.slot, config.attachment);
	                }
	            }
	        }
	    }

	    public void reloadSa1()
	    {
	        this.size = heroData.config.size;
	        // Same as reloadSa, except the skeleton is always hero1, whatever the weapon.
	        string animationName = "hero1";
	        sa = SkeletonAnimation_Init.getSkeletonAnimationGGraph(animationName, 1, this.graph);
	        addHeroSkin(skinConfig);

	        foreach (WeaponUIData data in heroData.equipDatas)
	        {
	            if (data.config.anime != null)
	            {
	                foreach (var config in data.config.anime.slots)
	                {
	                    sa.setAttachment(config.slot, config.attachment);
	                }
	            }
	        }
	    }

        public void addHeroSkin(HeroSkinConfig skinConfig)
        {
            // Reverts any current skin first, so its attachments are undone before the new one is
            // stored.
            removeHeroSkin();

            if (skinConfig == null)
            {
                return;
            }

            this.skinConfig = skinConfig;
            resetHeroSkin(true);
        }

        public void removeHeroSkin()
        {
            if (skinConfig == null)
            {
                return;
            }

            resetHeroSkin(false);
            skinConfig = null;
        }

        /// <summary>
        /// Works in two passes. First, slots whose open flag differs from the argument are cleared;
        /// then slots whose flag matches get their attachment. With true, open slots are attached
        /// and closed ones emptied; with false it is the reverse, which is how removeHeroSkin
        /// undoes a skin. Needs both skinConfig and sa to be set.
        /// </summary>
        public void resetHeroSkin(bool open)
        {
            foreach (HeroSlotConfig config in skinConfig.slots)
            {
                if (config.open == open)
                {
                    continue;
                }
                sa.setAttachment(config.slot, null);
            }
            foreach (HeroSlotConfig config in skinConfig.slots)
            {
                if (config.open != open)
                {
                    continue;
                }

                sa.setAttachment(config.slot, config.attachment);
            }
        }

        /// <summary>
        /// Mirrors the whole node horizontally; for example, -1 faces the other way. changeHeroSa
        /// mirrors only the skeleton graph.
        /// </summary>
        public void setDirection(float direction)
        {
            this.SetScale(direction, 1.0f);
        }

        public void changeHeroSa(float direction)
        {
            this.graph.SetScale(direction, 1.0f);
        }

        /// <summary>
        /// Handles both equip and unequip: rebuilds the skeleton, loops hold from the start, then
        /// notifies listeners.
        /// </summary>
        private void weaponEquippedEvent(int id)
        {
            reloadSa();
            sa.setAnimation("hold", true, 0, 0);

            changeHoldAnimationEvent?.Invoke();
        }

        public static HeroNode CreateInstance()
        {
            return (HeroNode)UIPackage.CreateObject("EducationUI", "HeroNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            page = GetControllerAt(0);
            graph = (GGraph)GetChildAt(0);
            dialogNode = (HeroDialogNode)GetChildAt(1);
        }
    }
}
