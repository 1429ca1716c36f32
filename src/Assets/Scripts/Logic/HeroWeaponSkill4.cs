/*
 * Gives the hero extra attack in proportion to missing health, and shows an animation that follows
 * the hero's node. Each health change removes the old bonus and adds the new one under "extra".
 * Stop removes the bonus, the listeners and the animation.
 */
using Spine.Unity;

public class HeroWeaponSkill4 : HeroWeaponSkill
{
	public SkeletonAnimation sa { get; private set; }
	public double attack { get; private set; }

	public override void startWithUnit(Unit unit)
	{
		base.startWithUnit(unit);
		attack = 0;
		sa = SkeletonAnimation_Init.getSkeletonAnimationGGraph("eft_book_4");
		hero.heroNode.parent.AddChild(sa.graph);
		sa.graph.xy = hero.heroNode.xy;
		hero.heroData.changeHealthEvent += reloadHealth;

		hero.heroNode.onPositionChanged.Add(onPositionChanged);

		reloadHealth(hero.heroData.health);
	}

	public override void update(float dt)
	{
		base.update(dt);
	}

	public override void stop()
	{
		hero.heroData.changeHealthEvent -= reloadHealth;

		hero.heroNode.onPositionChanged.Remove(onPositionChanged);

		sa.graph.removeFromParent(true);

		resetAttack();
		base.stop();
	}

	public override bool isDone()
	{
		return false;
	}

	public void reloadHealth(double health)
	{
		// When the weapon's currentCount exceeds count, the previous bonus stays unchanged.
		if (weaponData.currentCount > weaponData.count) return;
		resetAttack();
		// Example: maxHealth 1000, health 600 and skillValue 0.05 give attack 20.
		attack = (hero.heroData.maxHealth - hero.heroData.health) * skillData.skillValue;
		hero.heroData.changeAdditionalAttack(attack, false, true, "extra");
	}

	private void resetAttack()
	{
		hero.heroData.changeAdditionalAttack(-attack, false, true, "extra");
	}

	private void onPositionChanged()
	{
		sa.graph.xy = hero.heroNode.xy;
	}
}
