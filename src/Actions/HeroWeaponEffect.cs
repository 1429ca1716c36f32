/*
 * Plays a one-time announcement when the hero gets a weapon, then reports itself done. initialize
 * reads the weapon and the fromAdventrue and tryToUse flags. startWithUnit can first float a title
 * node reading try or obtained plus the weapon title, then queues the pooled effectNode to appear
 * after a one-second lead-in and float up with the weapon's attack or max-health bonus. update
 * waits out the sequence length, returns the node to the pool and sets _normalOver, which isDone
 * reports.
 */
using UnityEngine;
using System.Collections.Generic;
using FairyGUI;
using DG.Tweening;
using EducationUI;

public class HeroWeaponEffect : SkillInterval
{
    protected bool _normalOver;

    protected float _currentDelay;
    protected float _delay;

    public Hero hero { get; protected set; }
    public WeaponUIData weaponData { get; protected set; }
    public bool fromAdventrue { get; private set; }
    public bool tryToUse { get; private set; }
    public WeaponEffectNode effectNode { get; protected set; }

    public override void initialize(Dictionary<string, object> parameters)
    {
        base.initialize(parameters);
        weaponData = parameters["data"] as WeaponUIData;
        fromAdventrue = DictionaryConvert.boolValue(parameters, "fromAdventrue", false);
        tryToUse = DictionaryConvert.boolValue(parameters, "tryToUse", false);
    }

    public override void startWithUnit(Unit unit)
    {
        base.startWithUnit(unit);
        hero = this.unit as Hero;

        // One second of lead-in applies only when the title is shown, so the bonus text follows
        // it.
        float delay = 0f;
        if (fromAdventrue)
        {
            WeaponEffectNode node = mainNode.popWeaponEffectNode();
            mainNode.heroLayer.AddChild(node);
            node.SetPivot(0.5f, 0.5f, true);

            string title = Common.LocalizedStringForKey(weaponData.config.objectConfig.Title);
            node.damageLabel.text = tryToUse ? Common.LocalizedStringForKey("试用") + title : Common.LocalizedStringForKey("获得") + title;

            node.xy = this.unit.node.xy - new Vector2(0, this.unit.node.height);
            Sequence titleSequence = FairyGUIAction.CreateSequence(node);
            titleSequence.Append(GObjectConvert.DoTweenMoveY(node, node.y - 200f, 1.5f));
            // The title node removes itself when its tween ends and is not tracked by this action.
            titleSequence.AppendCallback(FairyGUIAction.removeCallBack(node));

            delay = 1f;
        }

        effectNode = mainNode.popWeaponEffectNode();
        mainNode.heroLayer.AddChild(effectNode);
        effectNode.SetPivot(0.5f, 0.5f, true);
        effectNode.visible = false;

        double attack = hero.heroData.getWeaponAttack(weaponData);
        double health = hero.heroData.getWeaponHealth(weaponData);
        // Attack is checked first, so a weapon with both bonuses shows only the attack line; the
        // value is rounded up through Mathd.Ceil.
        if (attack > 0)
        {
            effectNode.damageLabel.text = string.Format(Common.LocalizedStringForKey("攻击额外+{0}"), Mathd.Ceil(attack));
        }
        else if (health > 0)
        {
            effectNode.damageLabel.text = string.Format(Common.LocalizedStringForKey("血量上限额外+{0}"), Mathd.Ceil(health));
        }

        effectNode.xy = this.unit.node.xy - new Vector2(0, this.unit.node.height);
        Sequence sequence = FairyGUIAction.CreateSequence(effectNode);
        sequence.AppendInterval(delay);
        sequence.AppendCallback(FairyGUIAction.showCallBack(effectNode));
        sequence.Append(GObjectConvert.DoTweenMoveY(effectNode, effectNode.y - 200f, 1.5f));
        // Sequence length is the lead-in plus the move; with a 1.5-second move that is 1 + 1.5 =
        // 2.5 s from an adventure and 1.5 s otherwise.
        _delay = Mathf.Max(_delay, sequence.Duration());
        _currentDelay = 0f;
    }

    public override void update(float dt)
    {
        base.update(dt);

        _currentDelay += dt;
        if (_currentDelay >= _delay)
        {
            removeEffectNode();
        }
    }

    public override void stop()
    {
        removeEffectNode();
        
        base.stop();
    }

    /// <summary>
    /// True once the node has been returned, either by the timeout in update or by stop.
    /// </summary>
    public override bool isDone()
    {
        return _normalOver;
    }

    void removeEffectNode()
    {
        if (this.effectNode != null)
        {
            mainNode.pushWeaponEffectNode(this.effectNode);
            this.effectNode = null;
        }

        _normalOver = true;
    }
}
