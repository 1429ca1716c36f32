/*
 * Drives an umbrella foe's move cycle as a small status machine. After a hold pause, it waits
 * until the attack target is within distance on x, plays the back animation while tweening to a
 * point distance away from the target, and then waits for the target to be in attack range before
 * calling stateOver, which leads to the attack state. Setting status runs that status's entry
 * action in the same frame and zeroes _currentDelay, and an entry action may set status again.
 * needAttack and moveCount live on the UmbrellaFoe and persist between entries, so a foe whose
 * last stay queued an attack resumes at CheckAttack.
 */
using UnityEngine;
using FairyGUI;

public enum UmbrellaFoeMoveStatus
{
    None,
    Prepare,
    Stay,
    CheckAttack,
    Over
}

// 移动
public class UmbrellaFoeMove : FoeState
{
    public UmbrellaFoe umbrellaFoe;
    public UmbrellaFoeMoveConfig config { get; private set; }
    private UmbrellaFoeMoveStatus _status;
    public UmbrellaFoeMoveStatus status
    {
        get
        {
            return _status;
        }
        set
        {
            // Re-assigning the current status is ignored, so each entry action runs once per real
            // change.
            if (_status == value)
            {
                return;
            }

            // 从previousStatus转换到currentStatus,此处先做一些在同一帧必须执行的操作
            _status = value;
            // Each status measures its own wait from zero; Stay counts its animation time from
            // here.
            _currentDelay = 0;

            if (_status == UmbrellaFoeMoveStatus.Prepare)
            {
                runPrepareAction();
            }
            else if (_status == UmbrellaFoeMoveStatus.Stay)
            {
                runStayAction();
            }
            else if (_status == UmbrellaFoeMoveStatus.Over)
            {
                runOverAction();
            }
            else if (_status == UmbrellaFoeMoveStatus.CheckAttack)
            {
                runCheckAttackAction();
            }
        }
    }

    public override string stateType { get { return State.UmbrellaFoeMove; } }
    public float _currentDelay;
    public float _delay;
    public float distance;
    public override string _nextStateType
    {
        get
        {
            return enemyData.attackStateType;
        }
    }
    /// <summary>
    /// Death is always accepted and null never is. Outside Stay only hurt is refused, while inside
    /// Stay every non-death state is refused, so the dash cannot be cut off.
    /// </summary>
    public override bool IsValidNextState(State nextState)
    {
        return nextState != null && (nextState.stateType == enemyData.deathStateType || !(nextState.stateType == enemyData.hurtStateType || _status == UmbrellaFoeMoveStatus.Stay));
    }

    public override void DidEnter(State previousState)
    {
        base.DidEnter(previousState);
        // Cast on each entry and cleared in WillExit; the entry actions dereference it, so status
        // must be set only after this line.
        umbrellaFoe = (UmbrellaFoe)enemy;
        // Only the first entry of config.distance is used, as an absolute value, both for the
        // trigger range and for the dash offset.
        distance = Mathf.Abs(config.distance[0]);
        // A foe that queued an attack on its previous stay skips the pause and goes straight to
        // checking range.
        if (umbrellaFoe.needAttack)
        {
            status = UmbrellaFoeMoveStatus.CheckAttack;
        }
        else
        {
            status = UmbrellaFoeMoveStatus.Prepare;
        }
    }

    public override void Update(float dt)
    {
        // 移动准备
        if (_status == UmbrellaFoeMoveStatus.Prepare)
        {
            enemy.updateMoveDelay(dt);
            // Fires only once the move delay exceeds showTime and the target is strictly within
            // distance on either side. For example, with distance 200 and the foe at x 500, a
            // target at 350 triggers and one at 700 does not; a target at the same x never does.
            if (enemy.currentMoveDelay > _delay && ((attackTarget.node.x > enemy.node.x && attackTarget.node.x - enemy.node.x < distance) ||
                (attackTarget.node.x < enemy.node.x && enemy.node.x - attackTarget.node.x < distance)))
            {
                enemy.resetMoveDelay();
                status = UmbrellaFoeMoveStatus.Stay;
            }
        }
        // 驻扎
        else if (_status == UmbrellaFoeMoveStatus.Stay)
        {
            _currentDelay += dt;
            // Here _delay is the value returned for the back animation in runStayAction, so Stay
            // lasts until that time has passed.
            if (_currentDelay >= _delay)
            {
                status = UmbrellaFoeMoveStatus.CheckAttack;
            }
        }
        // 移动完成,判断是否可以攻击
        else if (_status == UmbrellaFoeMoveStatus.CheckAttack)
        {
            if (enemy.inAttackRange(attackTarget))
            {
                status = UmbrellaFoeMoveStatus.Over;
            }
        }
    }

    public override void WillExit(State nextState, bool disposed)
    {
        umbrellaFoe = null;
        // None has no entry action and differs from Prepare and CheckAttack, so the next DidEnter
        // always makes a real transition.
        status = UmbrellaFoeMoveStatus.None;
        base.WillExit(nextState, disposed);
    }

    public override void LoadConfig()
    {
        base.LoadConfig();

        config = (UmbrellaFoeMoveConfig)enemyData.moveConfig;
    }

    public override void UnloadConfig()
    {
        base.UnloadConfig();

        config = null;
    }

    public void runPrepareAction()
    {
        _delay = config.showTime;
        enemy.playHoldAnime();
    }

    public void runStayAction()
    {
        // The value returned by setAnimation for the back animation becomes the Stay wait.
        _delay = enemyNode.sa.setAnimation(enemy.backAnime, false, 0);
        // Tweens over a third of a second to a point distance away from the target's x, on the
        // side given by the sign of the x scale. With scale.x 1, the target at 600 and distance
        // 200, the foe ends at 400.
        enemyNode.TweenMoveX(attackTarget.node.x - enemy.node.scale.x * distance, 1 / 3f).SetEase(EaseType.QuintOut);
        // Attack keys cycle with moveCount. With keys [0, 5], the first stay queues nothing and
        // the second queues attack 5; a key of 0 queues no attack.
        int attackKey = config.attack[umbrellaFoe.moveCount % config.attack.Count];
        if (attackKey != 0)
        {
            enemyData.setAttack(FoeAttackType.Normal, attackKey);
            umbrellaFoe.needAttack = true;
        }
        umbrellaFoe.moveCount++;
    }

    public void runCheckAttackAction()
    {
        // With no queued attack, the cycle returns to Prepare in the same frame and re-runs
        // Prepare's entry action.
        if (umbrellaFoe.needAttack)
        {
            enemy.playHoldAnime();
        }
        else
        {
            status = UmbrellaFoeMoveStatus.Prepare;
        }
    }

    public void runOverAction()
    {
        // Cleared before stateOver so that the next entry begins at Prepare.
        umbrellaFoe.needAttack = false;
        stateOver();
    }
}
