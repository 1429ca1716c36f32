/*
 * Shows a remaining/total use counter above the hero for a weapon that has uses and is being
 * tried. The WeaponUIData comes from the "data" parameter in initialize and resetElapsed.
 * createWeaponNode takes a WeaponCountNode from mainNode's pool, the weapon-changed handlers
 * refresh its text and fill, and updateWeaponNode gives the node back once no uses remain.
 * Position handlers keep its x in line with the unit as the unit or the hero layer moves, and stop
 * undoes the subscriptions and returns the node.
 */
using UnityEngine;
using System.Collections.Generic;
using EducationUI;
using FairyGUI;

public class HeroEquipSkill : HeroBaseSkill
{
    protected float _currentDelay;
    protected float _delay;

    public WeaponUIData weaponData { get; protected set; }
    public EducationUI.WeaponCountNode weaponNode { get; protected set; }

    public override void initialize(Dictionary<string, object> parameters)
    {
        base.initialize(parameters);
        weaponData = parameters["data"] as WeaponUIData;
    }

    public override void startWithUnit(Unit unit)
    {
        base.startWithUnit(unit);

        this.unit.node.onPositionChanged.Add(onPositionChanged);
        mainNode.heroLayer.onPositionChanged.Add(onPositionChanged);

        hero.heroData.weaponAttackChangedEvent += new OnWeaponChanged(onWeaponAttackChanged);
        hero.heroData.weaponDefenseChangedEvent += new OnWeaponChanged(onWeaponAttackChanged);
        createWeaponNode();
        // The node is created first because both handlers return without doing anything while
        // weaponNode is null.
        onWeaponAttackChanged(weaponData);
        onWeaponDefenseChanged(weaponData);
    }

    public override void update(float dt)
    {
        base.update(dt);
    }

    public override void stop()
    {
        hero.heroData.weaponAttackChangedEvent -= new OnWeaponChanged(onWeaponAttackChanged);
        hero.heroData.weaponDefenseChangedEvent -= new OnWeaponChanged(onWeaponAttackChanged);
        this.unit.node.onPositionChanged.Remove(onPositionChanged);
        mainNode.heroLayer.onPositionChanged.Remove(onPositionChanged);
        deleteWeaponNode();

        base.stop();
    }

    public override void resetElapsed(Dictionary<string, object> parameters)
    {
        base.resetElapsed(parameters);
        weaponData = parameters["data"] as WeaponUIData;

        // An existing node is kept, so this only creates one when none is shown, for example after
        // the previous one was removed at zero remaining uses.
        createWeaponNode();
        onWeaponAttackChanged(weaponData);
        onWeaponDefenseChanged(weaponData);
    }

    void createWeaponNode()
    {
        if (weaponNode != null) return;

        // A node is only shown for a weapon with at least one use that is flagged tryToUse.
        if (weaponData.count > 0 && weaponData.tryToUse)
        {
            weaponNode = mainNode.popWeaponCountNode();
            mainNode.battleNode.heroUINode.AddChild(weaponNode);
            weaponNode.SetPivot(0.5f, 1, true);
            // Maps the top centre of the unit into heroUINode's space; with the pivot at the
            // bottom centre used as anchor, the counter sits 60 units above the head.
            Vector2 p = unit.node.TransformPoint(new Vector2(0f, -unit.node.height), mainNode.battleNode.heroUINode);
            weaponNode.xy = new Vector2(unit.node.x + (unit.node.parent as GComponent).x, p.y - 60f);
            weaponNode.buffIdStatus.selectedPage = "0";

            hero.addHeadNode(weaponNode, 4);
        }
    }

    void deleteWeaponNode()
    {
        if (weaponNode == null) return;

        hero.removeHeadNode(weaponNode, 4);
        mainNode.pushWeaponCountNode(weaponNode);
        weaponNode = null;
    }

    void onPositionChanged()
    {
        if (weaponNode == null) return;

        weaponNode.x = unit.node.x + mainNode.heroLayer.x;
    }

    void onWeaponAttackChanged(WeaponUIData weaponData)
    {
        // Events carry the weapon that changed, and any other WeaponUIData is ignored by reference
        // comparison.
        if (this.weaponData != weaponData) return;

        int c = weaponData.remainingCount;
        if (weaponNode == null) return;
        weaponNode.healthLabel.text = string.Format("{0}/{1}", c, this.weaponData.count);
        // Fill is a 0 to 100 percentage: 3 of 5 remaining shows "3/5" and 60.
        weaponNode.value = (float)c / this.weaponData.count * 100f;

        updateWeaponNode();
    }

    void onWeaponDefenseChanged(WeaponUIData weaponData)
    {
        if (this.weaponData != weaponData) return;

        int c = this.weaponData.remainingCount;
        if (weaponNode == null) return;
        weaponNode.healthLabel.text = string.Format("{0}/{1}", c, this.weaponData.count);
        weaponNode.value = (float)c / this.weaponData.count * 100f;

        updateWeaponNode();
    }

    void updateWeaponNode()
    {
        if (this.weaponNode == null || this.weaponData == null) return;

        // At zero or fewer remaining uses, the node leaves the head list and goes back to the
        // pool.
        if (this.weaponData.remainingCount <= 0)
        {
            deleteWeaponNode();
        }
    }
}
