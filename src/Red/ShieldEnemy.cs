
/// <summary>
/// Enemy that fights behind a shield. While the shield holds, a request to attack enters
/// EnemyShield instead, and every shield value change counts as a hit. Once enough hits land while
/// some shield remains, it forces the attack state and resets the count; on the first such cycle
/// only, it also fires the bloody skill. A shield type change sends it to EnemyShieldOver. Every
/// walk, hold, hit and attack animation name switches to a "broken_" form once the shield is gone.
/// The shield event handlers are attached on pop and detached on push.
/// </summary>
public class ShieldEnemy : Enemy
{
    public override string walkAnime
    {
        get
        {
            if (!hasShield)
                return "broken_walk";

            return base.walkAnime;
        }
    }
    public override string holdAnime
    {
        get
        {
            if (!hasShield)
                return "broken_hold";

            return base.holdAnime;
        }
    }

    public override string hurtAnime
    {
        get
        {
            if (!hasShield)
                return "broken_hurt";

            return base.hurtAnime;
        }
    }

    /// <summary>
    /// Returns atk or broken_atk directly and never the cycling name built in the base class.
    /// </summary>
    public override string attackAnime
    {
        get
        {
            if (!hasShield)
                return "broken_atk";

            return "atk";
        }
    }

    public override string stunAnime
    {
        get
        {
            if (!hasShield)
                return "broken_stun";

            return base.stunAnime;
        }
    }

    public override string hitbackAnime
    {
        get
        {
            if (!hasShield)
            {
                return "broken_hitback";
            }
            return base.hitbackAnime;
        }
    }

    public override string hitflyAnime
    {
        get
        {
            if (!hasShield)
            {
                return "broken_hitfly1";
            }
            return base.hitflyAnime;
        }
    }

    public override string hitflyOverAnime
    {
        get
        {
            if (!hasShield)
            {
                return "broken_hitfly2";
            }
            return base.hitflyOverAnime;
        }
    }

    public override string[] stateTypes
    {
        get { return new string[] { attackStateType, deathStateType, "EnemyDodge", "EnemyHold", "EnemyHurt", "EnemyMove", "EnemyStun", "EnemyHitFly", "EnemyHitFlyOver", "EnemyHitBack", "EnemyPrepare", "EnemyShield", "EnemyShieldOver" }; }
    }

    /// <summary>
    /// 触发护盾技能计数
    /// </summary>
    public int shieldCycle = 0;
    /// <summary>
    /// 命中计数
    /// </summary>
    public int shieldCount = 0;

    public override void popPrepare()
    {
        base.popPrepare();

        atkMax = 1;

        // Both counters restart on every pop, so a reused unit fires the bloody skill again on its
        // first cycle.
        shieldCycle = 0;
        shieldCount = 0;
    }

    public override void popExtraParts() {
        base.popExtraParts();

        enemyData.changeShieldEvent += EnemyData_ChangeShieldEvent;
        enemyData.changeShieldTypeEvent += EnemyData_ChangeShieldTypeEvent;
    }

    public override void pushExtraParts() {
        // Handlers are detached before the base push runs.
        enemyData.changeShieldEvent -= EnemyData_ChangeShieldEvent;
        enemyData.changeShieldTypeEvent -= EnemyData_ChangeShieldTypeEvent;
        base.pushExtraParts();
    }

    public override void enterAttackState() {
        if (hasShield)
        {
            stateMachine.TryEnter("EnemyShield");
        }
        else
        {
            base.enterAttackState();
        }
    }
  
    private void EnemyData_ChangeShieldEvent(double health)
    {
        // Events are ignored while the shield type is none. The count keeps growing after the
        // shield amount reaches zero, but it can no longer trigger an attack.
        if (enemyData.shieldType == Config.ShieldType.none)
            return;

        shieldCount += 1;
        // Example: with a hitCount of 3, the third counted change with shield left enters the
        // attack state, and counting then starts again from 0.
        if (enemyData.shield > 0 && shieldCount >= enemyData.config.shieldConfig.hitCount)
        {
            stateMachine.TryEnter(attackStateType);

            {
                // The bloody skill fires only on the first cycle; later cycles only enter the
                // attack state.
                if (shieldCycle == 0)
                    triggerBloodySkill(enemyData.config.shieldConfig.bloody);

                shieldCycle += 1;
                shieldCount = 0;
            }
        }
    }

    private void EnemyData_ChangeShieldTypeEvent()
    {
        stateMachine.TryEnter("EnemyShieldOver");
    }
}
