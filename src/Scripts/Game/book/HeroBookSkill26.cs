/*
 * Raises the hero's attack rate by realValue on each attack, up to maxValue, and resets it to zero
 * when the hero takes damage. A cooldown follows the reset, during which nothing stacks. The rate
 * is saved in bookData so a resumed run keeps it, and it is re-applied in full under the "book26"
 * key after every change. Kills made by the hero's hits are also reported to the battle task
 * counter.
 */
using FairyGUI;
using Spine.Unity;

public enum HeroBookSkill26Status
{
    Stay,
    Cooldown
}

public class HeroBookSkill26 : HeroBookSkill
{
    public SkeletonAnimation sa { get; private set; }
    
    private double _rate;

    private HeroBookSkill26Status _status;

    private HeroBookSkill26Status status
    {
        get { return _status; }
        set
        {
            _status = value;
            _currentDelay = 0;
            if (_status == HeroBookSkill26Status.Stay)
            {
            }
            else if (_status == HeroBookSkill26Status.Cooldown)
            {
                _delay = bookData.config.cooldown;
            }
        }
    }

    private float _currentDelay;
    private float _delay;

    public override void startWithUnit(Unit unit)
    {
        base.startWithUnit(unit);
        hero.heroAttackEvent += onHeroAttackEvent;
        hero.heroOnAttackEvent += onHeroOnAttackEvent;
        sa = SkeletonAnimation_Init.getSkeletonAnimationGGraph("eft_book_10");
        mainNode.heroLayer.AddChild(sa.graph);
        sa.setAnimation("book1");
        sa.graph.xy = hero.heroNode.xy;
        sa.graph.visible = false;
        
        // Stays at zero unless reloadValue restores a saved rate. The rate is applied right away
        // so a resumed bonus is active from the start.
        _rate = 0.0;
        reloadValue();
        heroData.changeAdditionalAttackRate(_rate, false, false, "book26");
        status = HeroBookSkill26Status.Stay;
    }
    
    #region Logic
    private void reloadValue()
    {
        if (bookData.loadSaveData)
        {
            _rate = bookData.value;
        }
        else
        {
            bookData.saveValue(_rate);
        }
    }

    public override void update(float dt)
    {
        base.update(dt);
        if (_status == HeroBookSkill26Status.Stay)
        {
            
        }
        else if (_status == HeroBookSkill26Status.Cooldown)
        {
            _currentDelay += dt;
            if (_currentDelay >= _delay)
            {
                status = HeroBookSkill26Status.Stay;
            }
        }

        sa.graph.xy = hero.heroNode.xy;
    }

    public override void stop()
    {
        hero.heroAttackEvent -= onHeroAttackEvent;
        hero.heroOnAttackEvent -= onHeroOnAttackEvent;
        FairyGUIChild.removeFromParent(sa.graph, true);
        base.stop();
    }
    #endregion
    #region Event
    private void onHeroAttackEvent(Unit target, float attackRate)
    {
        if (_status != HeroBookSkill26Status.Stay)
        {
            return;
        }

        // Already at the cap, so there is no change and no text.
        if (Mathd.isZero(bookData.maxValue - _rate))
        {
            return;
        }
        _rate += bookData.realValue;
        // For example, with realValue 0.05 and maxValue 0.2, four attacks reach 0.2 and the fifth
        // returns early.
        _rate = Mathd.Min(_rate, bookData.maxValue);
        bookData.saveValue(_rate);
        // Passes the accumulated rate, not the step; the returned value, floored, is shown in the
        // popup.
        var attackValue = heroData.changeAdditionalAttackRate(_rate, false,  false, "book26");
        
        if (!Mathd.isZero(attackValue))
        {
            hero.triggerTextEffect(string.Format(Common.LocalizedStringForKey("攻击力+{0}"), attackValue.Floor()), 0.7f, 1f, "heal");
            textObject.addText("book26", Common.LocalizedStringForKey("战斗大师"), 1.5f);
        }
        sa.graph.visible = true;
    }

    void onHeroOnAttackEvent(Foe target)
    {
        // A target that is inactive after the hit counts as a kill for the task.
        if (false == target.active)
        {
            mainData.updateBattleTask("killEnemyByBook", 1, bookData.config.id);
        }
    }
    #endregion
    public override void changeHealth(HealthObject healthObject)
    {
        if (false == healthObject.isHurt)
            return;
        
        // Hits during Cooldown leave the rate at zero and do not restart the cooldown.
        if (_status != HeroBookSkill26Status.Stay)
        {
            return;
        }

        _rate = 0;
        bookData.saveValue(_rate);
        heroData.changeAdditionalAttackRate(_rate, false, false, "book26");
        sa.graph.visible = false;
        status = HeroBookSkill26Status.Cooldown;
    }
}
