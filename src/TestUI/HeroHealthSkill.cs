/*
 * Keeps a health bar above the hero in heroUINode for as long as the skill runs. startWithUnit
 * creates and places the bar, subscribes to the unit and hero-layer position events and to the
 * hero's health and hide-UI events, then calls both handlers once to match the current state.
 * onChangeHealth also switches mainNode's page to the warning state at low health, and stop
 * unsubscribes and removes the bar.
 */
using UnityEngine;
using System.Collections.Generic;
using FairyGUI;
using EducationUI;

public class HeroHealthSkill : SkillInterval
{
    public EnemyHealthNode2 healthNode { get; private set; }

    public HeroData heroData { get; private set; }
    public Hero hero { get; private set; }

    public override void initialize(Dictionary<string, object> parameters)
    {
        base.initialize(parameters);
    }

    public override void startWithUnit(Unit unit)
    {
        base.startWithUnit(unit);

        healthNode = EnemyHealthNode2.CreateInstance();
        mainNode.battleNode.heroUINode.AddChild(healthNode);
        healthNode.SetPivot(0.5f, 1f, true);
        healthNode.shieldNode.status.selectedIndex = 1;
        onPositionChanged();
        this.unit.node.onPositionChanged.Add(onPositionChanged);
        mainNode.heroLayer.onPositionChanged.Add(onPositionChanged);

        // hero is set before the first onChangeHealth call because that handler reads hero.active.
        hero = this.unit as Hero;
        hero.hideUIChangedEvent += new OnHealthNodeChanged(onHideUIChanged);
        heroData = hero.heroData;
        heroData.changeHealthEvent += new OnHealthChanged(onChangeHealth);
        onChangeHealth(heroData.health);
        onHideUIChanged(hero.hideUI);
    }

    public override void update(float dt)
    {
        base.update(dt);
    }

    public override void stop()
    {
        hero.heroData.changeHealthEvent -= new OnHealthChanged(onChangeHealth);
        hero.hideUIChangedEvent -= new OnHealthNodeChanged(onHideUIChanged);
        unit.node.onPositionChanged.Remove(onPositionChanged);
        mainNode.heroLayer.onPositionChanged.Remove(onPositionChanged);

        FairyGUIChild.removeFromParent(healthNode, true);
        healthNode = null;
        base.stop();
    }

    public override bool isDone()
    {
        return false;
    }

    void onChangeHealth(double health)
    {
        healthNode.healthLabel.text = ObjectConvert.toMPLString(Mathd.Ceil(health));
        // Fill is a 0 to 100 percentage of max health.
        healthNode.value = health / heroData.maxHealth * 100f;

        // Warning applies at 20% of max health or below while the hero is active: max 500 and
        // health 90 give 90 ≤ 100, so "warning".
        bool warning = health <= heroData.maxHealth * 0.2 && hero.active;
        mainNode.page.selectedPage = warning ? "warning" : "none";
    }

    void onPositionChanged()
    {
        if (healthNode == null) return;

        // Maps the top centre of the unit into heroUINode's space; with the pivot at the bottom
        // centre used as anchor, the bar sits on the head.
        Vector2 p = unit.node.TransformPoint(new Vector2(0f, -unit.node.height), mainNode.battleNode.heroUINode);
        healthNode.xy = p;
    }

    void onHideUIChanged(bool hide)
    {
        healthNode.visible = !hide;
    }
}
