/*
 * Moves an enemy with a two-part jump. "jump1" plays for its length; switching to DodgeOver starts
 * "jump2", moves the enemy and calls the data's dodge trigger; when "jump2" ends the machine
 * returns to hold. Update only times the two animations, and all movement happens in the status
 * setter.
 */
using UnityEngine;

public enum EnemyDodgeStatus
{
    None,
    DodgeAnime,//闪避
    DodgeOver,//闪避
    Over
}

public class EnemyDodge : EnemyState
{
    public float _currentDelay;
    public float _delay;

    public EnemyDodgeConfig dodgeConfig { get; private set; }

    private EnemyDodgeStatus _status;

    public override string stateType
    {
        get { return State.EnemyDodge; }
    }

    public EnemyDodgeStatus status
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
            if (_status == EnemyDodgeStatus.DodgeAnime)
            {
                _delay = enemy.enemyNode.sa.setAnimation("jump1", false, 0, 0);
            }else if(_status == EnemyDodgeStatus.DodgeOver)
            {
                _delay = enemy.enemyNode.sa.setAnimation("jump2", false, 0, 0);

                // A positive distance steps back against the facing set by scaleX: x 500, distance
                // 100 and scaleX 1 give 400. Otherwise the enemy is placed relative to the hero:
                // distance -100 with scaleX 1 gives hero x + 100, and the node then turns to face
                // -scaleX.
                if (dodgeConfig.distance > 0)
                {
                    enemy.enemyNode.x = enemy.enemyNode.x - dodgeConfig.distance * enemy.node.scaleX;
                }
                else
                {
                    enemy.enemyNode.x = hero.heroNode.x - dodgeConfig.distance * enemy.node.scaleX;
                    enemy.enemyNode.SetDirection(-enemy.node.scaleX);
                }
                // The dodge trigger on the data is called only after the reposition, once per
                // dodge.
                enemy.enemyData.triggerDodge();
            }
            else if(_status == EnemyDodgeStatus.Over)
            {
                machine.TryEnter(State.EnemyHold);
            }
        }
    }

    public override void DidEnter(State previousState)
    {
        base.DidEnter(previousState);

        dodgeConfig = enemy.enemyData.config.dodgeConfig;
        status = EnemyDodgeStatus.DodgeAnime;
    }

    public override bool IsValidNextState(State nextState)
    {
        // Dodge accepts any transition at any time.
        return true;
    }

    public override void Update(float dt)
    {
        if (_status == EnemyDodgeStatus.DodgeAnime)
        {
            _currentDelay += dt;
            if (_currentDelay >= _delay)
            {
                status = EnemyDodgeStatus.DodgeOver;
            }
        }else if(_status == EnemyDodgeStatus.DodgeOver)
        {
            _currentDelay += dt;
            if (_currentDelay >= _delay)
            {
                status = EnemyDodgeStatus.Over;
            }
        }
    }

    public override void WillExit(State nextState, bool disposed)
    {
        base.WillExit(nextState, disposed);
    }

}
