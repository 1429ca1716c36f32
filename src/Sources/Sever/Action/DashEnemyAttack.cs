/*
 * Dash attack state that steps through Prepare, Anime1, Warning, Anime2 and Over. Each phase lasts
 * _dashDelay, counted up from zero in _currentDashDelay. Prepare loops the hold animation while
 * tracking the target's x. Anime2 plays the second animation and moves the enemy toward the x
 * captured when Prepare ended. Over sets the base status to Over; runAtkAction starts the sequence
 * and WillExit resets it to None.
 */
using UnityEngine;
using Spine;

public enum DashEnemyAttackStatus
{
    None,
    Prepare,
    Warning,
    Anime1,
    Anime2,
    Over
}

public class DashEnemyAttack : EnemyAttack
{
    private     float   _dashDelay;
    private     float   _currentDashDelay;

    public      float   _targetX;
    public DashEnemyAttackStatus _dashStatus;

    public      override    string  stateType => State.DashEnemyAttack;
    
    public DashEnemyAttackStatus dashStatus
    {
        get
        {
            return _dashStatus;
        }
        set
        {
            if (_dashStatus == value)
            {
                return;
            }

            // Resetting the timer here makes each phase time from zero.
            _currentDashDelay   = 0;
            _dashStatus = value;
            
            if (_dashStatus == DashEnemyAttackStatus.Prepare)
            {
                _targetX    = target.node.x;
                _dashDelay = enemy.enemyNode.sa.setAnimation("hold", true, 0);
                // Prepare lasts at least dashTime: an animation of 0.8 with a dashTime of 1.2
                // gives 1.2.
                _dashDelay = Mathf.Max(enemy.enemyData.config.meleeConfig.dashTime, _dashDelay);
            }
            else if (_dashStatus == DashEnemyAttackStatus.Anime1)
            {
                _dashDelay = enemy.enemyNode.sa.setAnimation("atk1", false, 0);
            }
            else if (_dashStatus == DashEnemyAttackStatus.Warning)
            {
                _dashDelay = enemy.enemyData.config.meleeConfig.warningTime;
            }
            else if (_dashStatus == DashEnemyAttackStatus.Anime2)
            {
                _dashDelay = enemy.enemyNode.sa.setAnimation("atk2", false, 0);
            }
            else if (_dashStatus == DashEnemyAttackStatus.Over)
            {
                status = EnemyAttackStatus.Over;
            }
        }
    }

    public override void DidEnter(State previousState)
    {
        base.DidEnter(previousState);
    }

    public override void Update(float dt)
    {
        base.Update(dt);

        if (dashStatus == DashEnemyAttackStatus.Prepare)
        {
            _currentDashDelay   += dt;
            // Updated only during Prepare, so the dash aims where the target stood when Prepare
            // ended.
            _targetX            = target.node.x;
            if (_currentDashDelay >= _dashDelay)
            {
                dashStatus  = DashEnemyAttackStatus.Anime1;
            }
        }
        else if (dashStatus == DashEnemyAttackStatus.Anime1)
        {
            _currentDashDelay   += dt;
            if (_currentDashDelay >= _dashDelay)
            {
                dashStatus  = DashEnemyAttackStatus.Warning;
            }
        }
        else if (dashStatus == DashEnemyAttackStatus.Warning)
        {
            _currentDashDelay   += dt;
            if (_currentDashDelay >= _dashDelay)
            {
                dashStatus  = DashEnemyAttackStatus.Anime2;
            }
        }
        else if (dashStatus == DashEnemyAttackStatus.Anime2)
        {
            _currentDashDelay   += dt;
            updatePosition(dt);
            if (_currentDashDelay >= _dashDelay)
            {
                dashStatus  = DashEnemyAttackStatus.Over;
            }
        }
    }
    
    public override void WillExit(State nextState, bool disposed)
    {
        dashStatus = DashEnemyAttackStatus.None;
        base.WillExit(nextState, disposed);
    }

    protected void updatePosition(float dt)
    {
        // With no target the enemy stays put, though the phase timer in Update still runs.
        if (target == null)
        {
            return;
        }
        
        var x       = enemy.node.x + enemy.node.scale.x * enemy.enemyData.config.meleeConfig.dashSpeed * dt;
        if (enemy.node.scale.x > 0)
        {
            // Clamped so the enemy never passes _targetX: at x 10, scale 1, speed 20 and dt 0.1
            // the step reaches 12, but a _targetX of 11 stops it at 11.
            x     = Mathf.Min(x, _targetX);
        }
        else
        {
            x     = Mathf.Max(x, _targetX);
        }
        enemy.node.x = x;
    }

    protected override void runAtkAction()
    {
        dashStatus  = DashEnemyAttackStatus.Prepare;
    }

    /// <summary>
    /// Left empty because this attack has no hold phase of its own.
    /// </summary>
    protected override void runHoldAction()
    {
    }
}
