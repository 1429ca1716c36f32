/*
 * Makes an enemy vanish and reappear near the hero. The usual path is Prepare (play "jump1" and
 * flag the enemy hidden), then Anime (hide the node for the rest of hiddenTime), then either
 * Appear directly or, for a WarningEnemy, Warning, which moves the node beside the hero, creates a
 * warning and waits until that warning reports Over. Appear plays "jump2", and Over returns to
 * hold. Entering from the prepare state jumps straight to Warning. hideEnemy and showEnemy check
 * isHidden, so hideUICount changes at most once per hide.
 */
using UnityEngine;
using DG.Tweening;
using FairyGUI;

public enum EnemyHiddenStatus
{
    None,
    Prepare,
    Anime,
    Warning,
    Appear,
    Over
}

public class EnemyHidden : EnemyState
{
    public float _currentDelay;
    public float _delay;

    /// <summary>
    /// This is the total time from hiddenConfig that the enemy stays out, including the "jump1"
    /// animation.
    /// </summary>
    public float _hiddenTime;

    public EnemyHiddenConfig hiddenConfig { get; private set; }

    public WarningEnemy warningEnemy { get; private set; }

    private EnemyHiddenStatus _status;

    public override string stateType
    {
        get { return State.EnemyHidden; }
    }

    public EnemyHiddenStatus status
    {
        get { return _status; }
        set
        {
            if (_status == value)
            {
                return;
            }

            _status = value;
            _currentDelay = 0;
            if (_status == EnemyHiddenStatus.Prepare)
            {
                enemy.isHidden = true;
                enemy.hideUICount++;
                _hiddenTime = hiddenConfig.hiddenTime;
                _delay = enemy.enemyNode.sa.setAnimation("jump1", false, 0, 0);
            }else if(_status == EnemyHiddenStatus.Anime)
            {
                enemy.enemyNode.visible = false;
                // _delay still holds the "jump1" length here, so this is the hidden time left
                // over: hiddenTime 3 and a 0.8 animation leave 2.2.
                _delay = _hiddenTime - _delay;
            }else if (_status == EnemyHiddenStatus.Warning)
            {
                hideEnemy();
                resetEnemyPos();
                warningEnemy.createWarning(hiddenConfig.warningTime, hiddenConfig.damageWidth);
            }
            else if(_status == EnemyHiddenStatus.Appear)
            {
                _delay = enemy.enemyNode.sa.setAnimation("jump2", false, 0, 0);
                // Enemies without a warning are revealed and repositioned here; warning enemies
                // were already repositioned in Warning and only need their node made visible.
                if(warningEnemy == null)
                {
                    showEnemy();
                    resetEnemyPos();
                }
                else
                {
                    enemy.enemyNode.visible = true;
                }
            }
            else if(_status == EnemyHiddenStatus.Over)
            {
                machine.TryEnter(State.EnemyHold);
            }
        }
    }

    private void resetEnemyPos()
    {
        float posDistance = 0;
        // With "random", any entry of the distance list may be picked; otherwise the entries are
        // used in order and the index wraps, so with 3 entries it runs 0, 1, 2, 0.
        if(hiddenConfig.type == "random")
        {
            posDistance = ListConvert.getRandomOne(hiddenConfig.distance, false);
        }else
        {
            posDistance = hiddenConfig.distance[enemy.enemyHiddenIndex];
            enemy.enemyHiddenIndex++;
            if(enemy.enemyHiddenIndex >= hiddenConfig.distance.Count)
            {
                enemy.enemyHiddenIndex = 0;
            }
        }
        // dir is the sign of posDistance. A posDistance of 150 places the enemy 150 to the left of
        // the hero facing +1, and -150 places it 150 to the right facing -1.
        float dir = Mathf.Abs(posDistance) / posDistance;
        enemy.enemyNode.SetDirection(dir);
        enemy.enemyNode.x = hero.heroNode.x - posDistance;
    }

    public override void DidEnter(State previousState)
    {
        base.DidEnter(previousState);

        warningEnemy = enemy as WarningEnemy;
        enemy.enemyNode.sa.AnimationState.Event += AnimationEvent;
        hiddenConfig = enemy.enemyData.config.hiddenConfig;
        // This brings the stored index back into the list's range before resetEnemyPos reads from
        // it.
        enemy.enemyHiddenIndex = enemy.enemyHiddenIndex % hiddenConfig.distance.Count;
        // When the previous state was prepare, the jump-out is skipped and the enemy starts
        // straight at Warning.
        if (previousState.stateType == State.EnemyPrepare)
        {
            status = EnemyHiddenStatus.Warning;
        }
        else
        {
            status = EnemyHiddenStatus.Prepare;
        }

    }

    public override bool IsValidNextState(State nextState)
    {
        return nextState != null && (nextState.stateType == enemy.deathStateType || nextState.stateType == State.EnemyDodge ||
            nextState.stateType == State.EnemyHold);
    }

    public override void Update(float dt)
    {
        // The attack cooldown keeps counting throughout the hide.
        enemy.updateAttackDelay(dt);
        if(_status == EnemyHiddenStatus.Prepare)
        {
            _currentDelay += dt;
            if(_currentDelay >= _delay)
            {
                status = EnemyHiddenStatus.Anime;
            }
        }else if(_status == EnemyHiddenStatus.Anime)
        {
            _currentDelay += dt;
            if(_currentDelay >= _delay)
            {
                if(warningEnemy == null)
                {
                    status = EnemyHiddenStatus.Appear;
                }
                else
                {
                    status = EnemyHiddenStatus.Warning;
                }
            }
        }else if(_status == EnemyHiddenStatus.Warning)
        {
            // Warning has no timer; it waits on the warning enemy's own status.
            if(warningEnemy.warningStatus == EnemyWarningStatus.Over)
            {
                status = EnemyHiddenStatus.Appear;
            }
        }else if(_status == EnemyHiddenStatus.Appear)
        {
            _currentDelay += dt;
            if (_currentDelay >= _delay)
            {
                status = EnemyHiddenStatus.Over;
            }
        }
    }

    public override void WillExit(State nextState, bool disposed)
    {
        // Always showing on exit restores visibility and hideUICount even when the state is left
        // mid-hide, for example by death or dodge.
        showEnemy();
        status = EnemyHiddenStatus.None;
        enemy.enemyNode.sa.AnimationState.Event -= AnimationEvent;
        base.WillExit(nextState, disposed);
    }

    protected virtual void AnimationEvent(Spine.TrackEntry trackEntry, Spine.Event e)
    {
        if (e.Data.Name == "event.atk.trigger")
        {
            if (warningEnemy != null)
            {
                warningEnemy.deleteWarning();
            }
            // This uses the same horizontal hit test as the bomb, with hiddenConfig.damageWidth as
            // the width.
            if (hero != null &&
                Mathf.Abs(enemy.node.x - hero.node.x) <= enemy.enemyData.config.hiddenConfig.damageWidth / 2 + hero.node.width / 2)
            {
                hero.changeHealth(enemy, -enemy.enemyData.attack, 0, 0, true, true);
            }
        }
        else if (e.Data.Name == "event.show.trigger")
        {
            // This lets the animation reveal the enemy at a frame it chooses, ahead of the status
            // change.
            showEnemy();
        }
    }

    private void hideEnemy()
    {
        if(!enemy.isHidden)
        {
            enemy.enemyNode.visible = false;
            enemy.isHidden = true;
            enemy.hideUICount++;
        }
    }

    private void showEnemy()
    {
        if(enemy.isHidden)
        {
            enemy.enemyNode.visible = true;
            enemy.isHidden = false;
            enemy.hideUICount--;
        }
    }
}
