/*
 * Plays an enemy's death. DidEnter strips skills tagged Freeze, BookDot or Dot, then the Anime
 * status shakes the main node, heals the hero if the enemy has a chest config, and starts the
 * death animation, whose length becomes _delay. Once Update has counted past that time, the status
 * becomes Over and the unit is marked for deletion. After that, the only transition allowed is
 * into the prepare state.
 */
using Spine;
using System.Collections.Generic;
using UnityEngine;

public enum EnemyDeathStatus
{
    None,
    Anime,
    Over
}

public class EnemyDeath : EnemyState
{
    public float _currentDelay;
    public float _delay;

    private EnemyDeathStatus _status;

    public override string stateType
    {
        get { return State.EnemyDeath; }
    }

    /// <summary>
    /// This static set is shared by every death state and holds the tags of skills stripped as the
    /// enemy dies.
    /// </summary>
    public static HashSet<string> DidEnterRemoveTags = new HashSet<string>() { "Freeze", "BookDot", "Dot" };

    public EnemyDeathStatus status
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
            if (_status == EnemyDeathStatus.Anime)
            {
                mainNode.runShakeAnimation();
                EnemyChestConfig chestConfig = enemy.enemyData.config.chestConfig;
                if (chestConfig != null)
                {
                    // A chest enemy heals the hero by baseHealth times healthRate, for example
                    // 1000 × 0.1 = 100.
                    hero.changeHealth(enemy, hero.heroData.baseHealth * chestConfig.healthRate, 0, 0, true, true);
                }
                runDeathAction();
            }
            else if (_status == EnemyDeathStatus.Over)
            {
                runOverAction();
            }
        }
    }

    public override void DidEnter(State previousState)
    {
        base.DidEnter(previousState);
        enemy.removeSkillsByTags(DidEnterRemoveTags);
        status = EnemyDeathStatus.Anime;
    }

    public override bool IsValidNextState(State nextState)
    {
        return nextState != null && nextState.stateType == State.EnemyPrepare;
    }

    public override void Update(float dt)
    {
        if (status == EnemyDeathStatus.Anime)
        {
            _currentDelay += dt;

            if (_currentDelay >= _delay)
            {
                status = EnemyDeathStatus.Over;
            }
        }
    }

    public override void WillExit(State nextState, bool disposed)
    {
        // Resetting to None makes the Anime assignment fire again on the next entry.
        status = EnemyDeathStatus.None;
        base.WillExit(nextState, disposed);
    }

    public virtual void runDeathAction()
    {
        _delay = enemy.enemyNode.sa.setAnimation(enemy.deadAnime, false, 0, 0);
    }

    public virtual void runOverAction()
    {
        unit.deleteDirty();
    }
}
