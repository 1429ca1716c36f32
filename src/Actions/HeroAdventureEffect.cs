/*
 * Shows floating text above the hero whenever its bonus attack, attack rate, current health or
 * health-rate values change and the event asks for animation. startWithUnit subscribes handlers to
 * the hero and heroData events and takes a hidden WeaponEffectNode from mainNode's pool. Each
 * handler formats a signed number into a localized string and hands it to playEffectNode, which
 * shows the node, tweens it upward and restarts the hide timer that update checks. stop returns
 * the node to the pool and removes the same handlers.
 */
using UnityEngine;
using EducationUI;
using DG.Tweening;
using FairyGUI;

public class HeroAdventureEffect : HeroBaseSkill
{
    public WeaponEffectNode effectNode { get; protected set; }

    /// <summary>
    /// Seconds since the last text was shown; update hides the node once this reaches _delay.
    /// </summary>
    protected float _currentDelay;
    /// <summary>
    /// Hide timeout in seconds; it starts at 0, so update keeps the node hidden until a text is
    /// played.
    /// </summary>
    protected float _delay;

    public override void startWithUnit(Unit unit)
    {
        base.startWithUnit(unit);

        hero.adventureWeaponGetEvent += new OnAdventureWeaponGet(getAdventureWeapon);
        hero.heroData.additionalAttackChangedEvent += new OnChangeAdditionalAttack(this.changeAdditionalAttack);
        hero.heroData.additionAttackRateChangedEvent += new OnChangeAdditionalAttackRate(this.changeAdditionalAttackRate);
        hero.heroData.changeCurrentHealthEvent += new OnChangeCurrentHealth(this.changeCurrentHealth);
        hero.heroData.additionHealthRateChangedEvent += new OnChangeAdditionalHealthRate(this.changeAdditionHealthRate);

        this.effectNode = mainNode.popWeaponEffectNode();
        mainNode.heroLayer.AddChild(this.effectNode);
        this.effectNode.SetPivot(0.5f, 0.5f, true);
        this.effectNode.visible = false;
    }

    public override void update(float dt)
    {
        base.update(dt);

        _currentDelay += dt;
        if (_currentDelay >= _delay)
        {
            this.effectNode.visible = false;
        }
    }

    public override void stop()
    {
        removeEffectNode();

        // Removing with a new delegate instance works because C# delegates compare equal by target
        // and method, so these lines undo the subscriptions made in startWithUnit.
        hero.adventureWeaponGetEvent -= new OnAdventureWeaponGet(getAdventureWeapon);
        hero.heroData.additionalAttackChangedEvent -= new OnChangeAdditionalAttack(this.changeAdditionalAttack);
        hero.heroData.additionAttackRateChangedEvent -= new OnChangeAdditionalAttackRate(this.changeAdditionalAttackRate);
        hero.heroData.changeCurrentHealthEvent -= new OnChangeCurrentHealth(this.changeCurrentHealth);
        hero.heroData.additionHealthRateChangedEvent -= new OnChangeAdditionalHealthRate(this.changeAdditionHealthRate);
        base.stop();
    }

    void removeEffectNode()
    {
        // The null check keeps a second call from pushing the same node into the pool twice.
        if (this.effectNode != null)
        {
            mainNode.pushWeaponEffectNode(this.effectNode);
            this.effectNode = null;
        }

        // Set on every call, whether or not a node was held.
        _normalOver = true;
    }

    void playEffectNode(string text)
    {
        // The TestUI.TestNode flag can keep the node hidden while the label and hide timer still
        // update.
        this.effectNode.visible = !TestUI.TestNode.HideEffectInBattle;
        this.effectNode.damageLabel.text = text;

        // Starts at the unit's position raised by its height, above its head on FairyGUI's
        // downward y axis; the tween then lifts it another 200 units.
        this.effectNode.xy = this.unit.node.xy - new Vector2(0, this.unit.node.height);
        Sequence sequence = FairyGUIAction.CreateSequence(this.effectNode);
        sequence.Append(GObjectConvert.DoTweenMoveY(this.effectNode, this.effectNode.y - 200f, 1.5f));
        // Taking the max keeps the hide timeout at least as long as the longest sequence played so
        // far, and restarting the counter measures it from this text.
        _delay = Mathf.Max(_delay, sequence.Duration());
        _currentDelay = 0f;
    }

    void getAdventureWeapon(WeaponInstanceData data)
    {

    }

    void changeAdditionalAttack(double attack, bool showAni)
    {
        if (!showAni) return;

        // The "+#;-#;0" format writes 12 as "+12", -4 as "-4" and 0 as "0".
        string str = string.Format(Common.LocalizedStringForKey("攻击{0}"), Mathd.Floor(attack).ToString("+#;-#;0"));
        playEffectNode(str);
    }

    void changeAdditionalAttackRate(double attack, bool showAni)
    {
        if (!showAni) return;

        string str = string.Format(Common.LocalizedStringForKey("攻击{0}"), Mathd.Floor(attack).ToString("+#;-#;0"));
        playEffectNode(str);
    }

    void changeCurrentHealth(double health, bool showAni)
    {
        if (!showAni) return;

        string str = string.Empty;
        // Positive values use the restore key and zero or negative values the loss key; both keep
        // the signed format, so a change of -30 reads "-30".
        if (health > 0) str = string.Format(Common.LocalizedStringForKey("恢复血量{0}"), Mathd.Floor(health).ToString("+#;-#;0"));
        else str = string.Format(Common.LocalizedStringForKey("损失血量{0}"), Mathd.Floor(health).ToString("+#;-#;0"));

        playEffectNode(str);
    }

    void changeAdditionHealthRate(double health, bool showAni)
    {
        if (!showAni) return;

        string str = string.Format(Common.LocalizedStringForKey("血量上限{0}"), Mathd.Floor(health).ToString("+#;-#;0"));
        playEffectNode(str);
    }
}
