/// <summary>
/// Shows "broken_" variants of the walk, hold, hurt, stun, hit-back and hit-fly animations once the
/// shield is gone, and the base names while it lasts. Unlike the base Enemy, it may attack while
/// shielded, and its attack animation is always atk1. It attacks through the
/// FallingShieldEnemyAttack state and registers the hidden, stun and hit-fly states along with the
/// usual ones.
/// </summary>
public class FallingShieldEnemy : WarningEnemy
{
    public override string walkAnime
    {
        get
        {
            // The shield is checked on every read, so the name changes as soon as the shield
            // amount drops to zero.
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
        get { return new string[] { attackStateType, deathStateType, "EnemyDodge", "EnemyHidden", "EnemyHold", "EnemyHurt", "EnemyMove", "EnemyStun", "EnemyHitFly", "EnemyHitFlyOver", "EnemyHitBack", "EnemyPrepare" }; }
    }


    public override string attackStateType
    {
        get { return "FallingShieldEnemyAttack"; }
    }

    public override string attackAnime
    {
        get { return "atk1"; }
    }

    /// <summary>
    /// Overrides the base rule that blocks attacking while a shield is up.
    /// </summary>
    public override bool canAttack
    {
        get { return true; }
    }
}
