/*
 * On each hero attack, deals extra damage equal to the hero's max health times the skill value to
 * a foe that is active and stunned or about to be stunned.
 */
using UnityEngine;
using FairyGUI;

public class HeroWeaponSkill12 : HeroWeaponSkill
{
    public override void startWithUnit(Unit unit)
    {
        base.startWithUnit(unit);

        hero.heroOnAttackEvent += new OnHeroOnAttack(heroOnAttackEvent);
    }

    public override void update(float dt)
    {
        base.update(dt);
    }

    public override void stop()
    {
        hero.heroOnAttackEvent -= new OnHeroOnAttack(heroOnAttackEvent);

        base.stop();
    }

    public override bool isDone()
    {
        return false;
    }

    void heroOnAttackEvent(Foe foe)
    {
        // && binds tighter than ||, so this reads as current state FoeStun or next state FoeStun.
        bool stun = foe.stateMachine.currentState != null && foe.stateMachine.currentState.stateType == "FoeStun" ||
                     foe.stateMachine.nextState != null && foe.stateMachine.nextState.stateType == "FoeStun";
        if (foe.active && stun)
        {
            // With max health 1000 and skill value 0.1, the change passed is −100.
            foe.changeHealth(hero, -hero.heroData.maxHealth * skillData.skillValue, 2);
        }
    }
}
