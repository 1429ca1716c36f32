/*
 * Attack state for an enemy that charges and is then stunned. Animation events drive skillStatus:
 * the start event moves it to Attack, which removes the warning and lets Update move the enemy
 * toward the hero. The end event moves it to Hold. While the base status is Hold, Update times the
 * stun set by runHoldAction and then sets Over. Over either ends the attack or turns the enemy
 * round and sets the base status to Anime.
 */
using UnityEngine;
using Spine;

public enum ComboEnemyAttackStatus
{
    None,
    Hold,
    Attack,
    Over
}
   
public class ComboEnemyAttack : EnemyAttack
{
    /// <summary>
    /// Next index into holdTime, reset on entry. With holdTime [1.5, 2], the first stun lasts 1.5
    /// and the index becomes 1, so Over restarts the attack. The second stun lasts 2 and the index
    /// becomes 2, so Over ends the attack.
    /// </summary>
    private int             _holdIndex;

    public ComboEnemyAttackStatus   _skillStatus;
    public WarningEnemy             warningEnemy { get; private set; }
    public EnemySkillConfig         skillConfig { get;private set; }
    public override string          stateType => State.ComboEnemyAttack;

    public ComboEnemyAttackStatus skillStatus
    {
        get
        {
            return _skillStatus;
        }
        set
        {
            // Setting the current value again does nothing, so the side effects run once per
            // change.
            if (_skillStatus == value)
            {
                return;
            }

            _skillStatus = value;

            if (_skillStatus == ComboEnemyAttackStatus.Attack)
            {
                warningEnemy.deleteWarning();
            }
            else if (_skillStatus == ComboEnemyAttackStatus.Over)
            {
                if (_holdIndex >= enemy.enemyData.config.skillConfig.holdTime.Count)
                {
                    status = EnemyAttackStatus.Over;
                    return;
                }

                enemy.enemyNode.SetDirection(-enemy.node.scaleX);
                status  = EnemyAttackStatus.Anime;
            }
        }
    }

    public override void Init(StateMachine machine)
    {
        base.Init(machine);
        
        warningEnemy   = enemy as WarningEnemy;
        skillConfig    = enemy.enemyData.config.skillConfig;
    }

    public override void DidEnter(State previousState)
    {
        base.DidEnter(previousState);
        _holdIndex = 0;
    }

    protected override void runAtkAction()
    {
        if (skillConfig.warningTime > 0)
        {
            // The warning length is the charge distance plus the range: speed 5, time 2 and range
            // 3 give 13.
            warningEnemy.createWarning(skillConfig.warningTime, skillConfig.moveSpeed * skillConfig.moveTime + skillConfig.range);
            warningEnemy.effectNode.SetPivot((warningEnemy.direction > 0) ? 0 : 1, 1, true);
        }
        _delay      = enemy.enemyNode.sa.setAnimation(skillConfig.atkName, false, 0);
    }

    public override void Update(float dt)
    {
        base.Update(dt);

        if (status == EnemyAttackStatus.Hold)
        {
            _currentDelay += dt;
            if (_currentDelay >= _delay)
            {
                skillStatus = ComboEnemyAttackStatus.Over;
            }
        }

        if (skillStatus == ComboEnemyAttackStatus.Attack)
        {
            updatePosition(dt);
        }
    }
    
    public override void WillExit(State nextState, bool disposed)
    { 
        // Resetting to None on exit means the next entry's change to Attack runs its side effects
        // again.
        skillStatus = ComboEnemyAttackStatus.None;
        base.WillExit(nextState, disposed);
    }

    protected void updatePosition(float dt)
    {
        var x   = enemy.node.x + (enemy.node.scale.x) * enemy.enemyData.config.skillConfig.moveSpeed * dt;
        enemy.node.x = x;

        // 接触
        if ((enemy.isFaceRight && enemy.node.x <= hero.node.x) ||
            (!enemy.isFaceRight && enemy.node.x >= hero.node.x))
        {
            // Once the enemy reaches or passes the hero's x, it is placed at getTargetX(hero)
            // instead.
            enemy.node.x = enemy.getTargetX(hero);
        }
    }

    protected override void AnimationEvent(TrackEntry trackEntry, Event e) 
    {
        if (e.Data.Name == "event.atk.start")
        {
            enemy.enemyData.addCooldownIndex();
            skillStatus = ComboEnemyAttackStatus.Attack;
        }
        else if (e.Data.Name == "event.atk.trigger")
        {
            triggerAttack();
        }
        else if (e.Data.Name == "event.atk.end")
        {
            skillStatus = ComboEnemyAttackStatus.Hold;
            
        }
    }

    protected override void runHoldAction()
    {
        enemy.enemyNode.sa.setAnimation("yun", true, 0);

        if (_holdIndex >= enemy.enemyData.config.skillConfig.holdTime.Count)
        {
            // Wraps to the start so the index into holdTime stays in range.
            _holdIndex      = 0;
        }
        
        _delay  = enemy.enemyData.config.skillConfig.holdTime[_holdIndex];
        _holdIndex++;
    }
}
