/*
 * Counts hero attacks, and on every triggerCount-th attack it rolls against config.probability; on
 * success it calls triggerVampireRate with realValue.
 */
using Spine;
using Spine.Unity;

/* 
 * 锦囊[战]
 * 攻击一定次数后吸血
 */
public class HeroBookSkill4 : HeroBookSkill
{
    public int attackCount { get; private set; }

    public override void startWithUnit(Unit unit)
    {
        base.startWithUnit(unit);
        this.hero.heroData.killEnemyEvent += this.onHeroKillEnemyEvent;
        this.hero.heroAttackEvent += this.onHeroAttackEvent;
    }

    public override void update(float dt)
    {
        base.update(dt);
    }

    public override void stop()
    {
        this.hero.heroData.killEnemyEvent -= this.onHeroKillEnemyEvent;
        this.hero.heroAttackEvent -= this.onHeroAttackEvent;
        base.stop();
    }

    private void onHeroAttackEvent(Unit target, float attackRate)
    {
        this.attackCount++;

        // Example: triggerCount 3 makes attacks one and two return here, and the third resets the
        // count and rolls.
        if (this.attackCount < this.bookData.config.triggerCount)
        {
            return;
        }

        this.attackCount = 0;

        // The roll succeeds when toCCRandom01(1) is at or below probability.
        if (FloatConvert.toCCRandom01(1) <= this.bookData.config.probability)
        {
            this.hero.triggerVampireRate(this.bookData.realValue, 0, 0);
        }
    }

    private void onHeroKillEnemyEvent()
    {
    }
}
