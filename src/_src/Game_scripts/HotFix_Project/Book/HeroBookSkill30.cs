/*
 * 枯荣@被动技能
 */
public class HeroBookSkill30 : HeroBookSkill
{
    public override void startWithUnit(Unit unit)
    {
        base.startWithUnit(unit);

        // The stat changes and the notice apply only at level 1 or below.
        if (this.bookData.level <= 1)
        {
            var decreaseHealth = this.bookData.realValue;
            // Lowers the additional health rate by realValue, under the "finishFight" tag.
            this.heroData.changeAdditionalHealthRate(decreaseHealth * -1, false, true, "finishFight");

            // The attack bonus is config.attackRate scaled by accRate.
            var increaseAttackRate = this.bookData.config.attackRate *
                                     this.bookData.accRate;
            this.heroData.changeAdditionalAttackRate(increaseAttackRate, false, true, "finishFight");
            // Shows floored absolute amounts: base health 1000 with realValue 0.2 shows 200.
            this.textObject.addText("bookSkill30",
                string.Format(Common.LocalizedStringForKey("[color=#FF0000]血量上限-{0}[/color]换行攻击力+{1}", true),
                    (this.heroData.baseHealth * decreaseHealth).Floor(),
                    (increaseAttackRate * this.heroData.baseAttack).Floor()), 1.5f, 0);
        }
    }

    public override void update(float dt)
    {
        base.update(dt);
    }


    public override void stop()
    {
        base.stop();
    }
}
