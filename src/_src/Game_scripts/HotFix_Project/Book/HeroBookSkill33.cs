/*
 * Trades maximum health for attack and a dodge chance, and changes the hero's look. At level 1 or
 * below it applies the stat changes, registers a DodgeData, adds the skin and enters the
 * "HeroChange" state. It listens for dodges and shows a notice only for those that come from its
 * own DodgeData.
 */
using UnityEngine;

/* 
 * 自在@被动技能
 * 变成可以闪避的人形【左右移动】
 */
public class HeroBookSkill33 : HeroBookSkill
{
    public DodgeData dodgeData { get; private set; }

    public override void startWithUnit(Unit unit)
    {
        base.startWithUnit(unit);

        this.hero.triggerDodgeEvent += this.Hero_TriggerDodgeEvent;

        if (this.bookData.level <= 1)
        {
            var decreaseHealth = this.bookData.realValue;
            this.heroData.changeAdditionalHealthRate(decreaseHealth * -1, false, true, "evilSpirit");
            // The attack bonus is config.attackRate as it stands, with no accRate factor.
            this.heroData.changeAdditionalAttackRate(this.bookData.config.attackRate, false, true, "evilSpirit");

            // dodgeData stays null above level 1; stop checks for that before removing the dodge.
            this.dodgeData = this.heroData.addDodgeByBook(this.bookData);
            this.textObject.addText("bookSkill33",
                string.Format(
                    Common.LocalizedStringForKey("[color=#FF0000]血量上限-{0}[/color]换行攻击力+{1}换行闪避率+{2}%",
                        true),
                    (this.heroData.baseHealth * decreaseHealth).Floor(),
                    (this.bookData.config.attackRate * this.heroData.baseAttack).Floor(),
                    Mathf.FloorToInt(this.dodgeData.probability * 100)), 1.5f, 0);

            // The skin is added before entering "HeroChange".
            this.heroNode.addHeroSkin(this.bookData.config.skin);
            this.hero.stateMachine.TryEnter("HeroChange");
        }
    }

    public override void update(float dt)
    {
        base.update(dt);
    }

    public override void stop()
    {
        this.hero.triggerDodgeEvent -= this.Hero_TriggerDodgeEvent;
        if (this.dodgeData != null)
        {
            this.heroData.removeDodgeByBook(this.bookData);
        }

        base.stop();
    }

    private void Hero_TriggerDodgeEvent(DodgeData data)
    {
        // A reference comparison, so dodges from other sources show nothing.
        if (data == this.dodgeData)
        {
            this.textObject.addText("dodging",
                Common.LocalizedStringForKey("我闪", true), 0.75f, 0);
        }
    }
}
