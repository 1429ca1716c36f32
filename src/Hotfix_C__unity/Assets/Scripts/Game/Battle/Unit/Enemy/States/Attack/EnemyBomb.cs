/*
 * Plays a self-destruct sequence. On entry the enemy is flagged hidden and a looping "boom1" plays
 * for bombConfig.bombTime seconds, then a one-shot "boom2" plays for its own length, and when that
 * ends the enemy is marked for deletion. Blast damage comes from the "event.atk.trigger" animation
 * event, which also clears the enemy's warning through its WarningEnemy side. The only accepted
 * transition is into the prepare state, and WillExit undoes the hidden flag and the hideUICount
 * increment made in DidEnter.
 */
using UnityEngine;

public enum EnemyBombStatus
{
    None,
    Prepare,
    Anime,
    Over
}

public class EnemyBomb : EnemyState
{
    public float _currentDelay;
    public float _delay;

    private EnemyBombStatus _status;

    public override string stateType
    {
        get { return State.EnemyBomb; }
    }

    public EnemyBombStatus status
    {
        get { return _status; }
        set
        {
            if (_status == value)
            {
                return;
            }

            _currentDelay = 0;
            _status = value;
            if (_status == EnemyBombStatus.Prepare)
            {
                runPrepareAction();
            }
            else if (_status == EnemyBombStatus.Anime)
            {
                runBombAction();
            }
            else if (_status == EnemyBombStatus.Over)
            {
                runOverAction();
            }
        }
    }

    protected virtual void runPrepareAction()
    {
        // The animation loops, so its returned length is ignored and the wait comes from config
        // instead.
        enemy.enemyNode.sa.setAnimation("boom1", true, 0, 0);
        _delay = enemy.enemyData.config.bombConfig.bombTime;
    }

    protected virtual void runBombAction()
    {
        _delay = enemy.enemyNode.sa.setAnimation("boom2", false, 0, 0);
    }

    protected virtual void runOverAction()
    {
        enemy.deleteDirty();
    }

    public override void DidEnter(State previousState)
    {
        base.DidEnter(previousState);

        enemy.isHidden = true;
        // This is paired with the decrement in WillExit, which keeps hideUICount balanced across
        // entry and exit.
        enemy.hideUICount++;
        enemy.enemyNode.sa.AnimationState.Event += AnimationEvent;
        status = EnemyBombStatus.Prepare;
    }

    public override bool IsValidNextState(State nextState)
    {
        // Once started, the bomb can only be reset into the prepare state.
        return nextState != null && nextState.stateType == State.EnemyPrepare;
    }

    public override void Update(float dt)
    {
        if (status == EnemyBombStatus.Prepare)
        {
            _currentDelay += dt;

            if (_currentDelay >= _delay)
            {
                status = EnemyBombStatus.Anime;
            }
        }
        else if (status == EnemyBombStatus.Anime)
        {
            _currentDelay += dt;

            if (_currentDelay >= _delay)
            {
                status = EnemyBombStatus.Over;
            }
        }
    }

    public override void WillExit(State nextState, bool disposed)
    {
        enemy.enemyNode.sa.AnimationState.Event -= AnimationEvent;
        enemy.isHidden = false;
        enemy.hideUICount--;
        status = EnemyBombStatus.None;
        base.WillExit(nextState, disposed);
    }

    protected virtual void AnimationEvent(Spine.TrackEntry trackEntry, Spine.Event e)
    {
        if (e.Data.Name == "event.atk.trigger")
        {
            (enemy as WarningEnemy).deleteWarning();
            // The hit test is horizontal only: the hero is hit when the distance between x
            // positions is within half the bomb width plus half the hero width. For example,
            // bombWidth 200 and hero width 60 hit when the gap is 130 or less.
            if (hero != null &&
                Mathf.Abs(enemy.node.x - hero.node.x) <= enemy.enemyData.config.bombConfig.bombWidth / 2 + hero.node.width / 2)
            {
                hero.changeHealth(enemy, -enemy.enemyData.attack, 0, 0, true, true);
            }
        }
    }
}
