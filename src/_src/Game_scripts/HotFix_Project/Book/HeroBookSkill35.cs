/*
 * Reuses HeroBookSkill25 with its own damage text and text key. At level 1 or below it lowers
 * maximum health by config.decreaseHealth and shows the cost for three seconds.
 */
using UnityEngine;

/* 
 * 被动@双生之海
 */
public class HeroBookSkill35 : HeroBookSkill25
{
    public override string damageString => Common.LocalizedStringForKey("圣水的庇佑", true);

    public override string textKey => "bookSkill35";

    public override void startWithUnit(Unit unit)
    {
        base.startWithUnit(unit);

        if (this.bookData.level <= 1)
        {
            var decreaseHealth = this.bookData.config.decreaseHealth; // 减免生命上限
            this.heroData.changeAdditionalHealthRate(decreaseHealth * -1, false, true, "continueLife2");
            this.textObject.addText("bookSkill35",
                string.Format(Common.LocalizedStringForKey("[color=#FF0000]血量上限-{0}[/color]换行+额外一条命", true),
                    (this.heroData.baseHealth * decreaseHealth).Floor()), 3f, 0);
        }
    }

    /// <summary>
    /// The empty override means the base class's text action does not run.
    /// </summary>
    public override void playTextAction()
    {
    }
}
