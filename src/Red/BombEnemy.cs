
/// <summary>
/// Runs a suicide countdown. Entering the attack state only arms a timer. Once the frame time added
/// up in enableUpdate reaches the configured suicide time, the unit forces its BombEnemyDeath
/// state. The timer and flag are reset on every pop from the pool, and pushing the unit back
/// disarms the timer.
/// </summary>
public class BombEnemy : WarningEnemy
{
    public bool _startBomb = false;
    public float _currentBombTime = 0.0f;
    public float _bombTime;

    public override string[] stateTypes
    {
        get { return new string[] { attackStateType, "EnemyBomb", deathStateType, "EnemyDodge", "EnemyHold", "EnemyHurt", "EnemyMove", "EnemyPrepare" }; }
    }
    public override string deathStateType
    {
        get { return "BombEnemyDeath"; }
    }

    public override void popPrepare() {
        base.popPrepare();

        atkMax = 1;
        _startBomb = false;
        _currentBombTime = 0.0f;
        _bombTime = enemyData.config.bombConfig.suicideTime;
    }

    public override void pushExtraParts() {
        base.pushExtraParts();
        _startBomb = false;
    }

    public override void enableUpdate(float dt) {
        base.enableUpdate(dt);

        if (_startBomb) {
            _currentBombTime += dt;
            // Example: with a suicideTime of 2 and 0.5-second frames, death is requested on the
            // fourth update. The flag is then cleared, so death is requested only once.
            if (_currentBombTime >= _bombTime) {
                stateMachine.TryEnter("BombEnemyDeath");
                _startBomb = false;
            }
        }
    }
    public override void enterAttackState() {
        _startBomb = true;
    }

    public void createWarning(float animeTime) {
        createWarning(animeTime + enemyData.config.bombConfig.bombTime, enemyData.config.bombConfig.bombWidth);
    }
}
