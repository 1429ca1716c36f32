/// <summary>
/// Swaps each walk, hold, hit and stun animation name for a "broken_" variant once the shield is
/// gone, and uses the base WarningFoe names while it lasts. The shield counts as present only while
/// the shield type is not None and the shield amount is above zero, so failing either condition
/// switches the animation set. Attacking is always allowed. Popping the extra parts also fires the
/// shield skill after the base pop has run.
/// </summary>
public class FallingShieldFoe : WarningFoe
{
    public override bool hasShield
    {
        // Example: a shield type other than None with a shield amount of 0 reports no shield, so
        // the broken animations play.
        get { return enemyData.shieldType != FoeShieldType.None && enemyData.shield > 0; }
    }

    protected override string walkAnime(float speed)
    {
        if (!hasShield)
            return "broken_walk";

        return base.walkAnime(speed);
    }

    protected override string holdAnime
    {
        get
        {
            if (!hasShield)
                return "broken_hold";

            return base.holdAnime;
        }
    }

    protected override string hurtAnime
    {
        get
        {
            if (!hasShield)
                return "broken_hurt";

            return base.hurtAnime;
        }
    }

    protected override string stunAnime
    {
        get
        {
            if (!hasShield)
                return "broken_stun";

            return base.stunAnime;
        }
    }

    protected override string hitbackAnime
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

    protected override string hitflyAnime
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

    protected override string hitflyOverAnime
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

    protected override string attackAnime(FoeAttackConfig attackConfig)
    {
        // Calls the base method twice and falls back to the fixed "atk1" name when it returns
        // null.
        if (base.attackAnime(attackConfig) != null)
            return base.attackAnime(attackConfig);

        return "atk1";
    }

    public override bool canAttack
    {
        get { return true; }
    }

    public override void popExtraParts()
    {
        base.popExtraParts();
        triggerShieldSkill();
    }

    public override void pushExtraParts()
    {
        base.pushExtraParts();
    }
}
