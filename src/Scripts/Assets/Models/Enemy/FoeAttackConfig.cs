/*
 * Defines the attack config types for foes. A base class reads the attack name, damage range and
 * speed, and subclasses add fields for melee dashes, shot and dropout bullets, skills, shields,
 * and UmbrellaFoeAttack1Config's warning time. Each subclass calls the base initialize first, so
 * every attack keeps the shared fields. FoeConfig creates the concrete class by name and passes it
 * the attack's parameter dictionary.
 */
using System.Collections.Generic;

public class FoeAttackConfig : NSObject
{
    public float damageRange { get; private set; }
    public string atkName { get; private set; }
    public float speed { get; private set; }

    public override void initialize(Dictionary<string, object> parameters)
    {
        base.initialize(parameters);
        this.atkName = DictionaryConvert.stringValue(parameters, "atkName");
        // The data key is "range", but it fills damageRange.
        this.damageRange = DictionaryConvert.floatValue(parameters, "range");
        this.speed = DictionaryConvert.floatValue(parameters, "speed");
    }
}

public class FoeMeleeAttackConfig : FoeAttackConfig
{
    public float dash { get; private set; }
    public float dashSpeed { get; private set; }
    public float dashTime { get; private set; }
    public float warningTime { get; private set; }
    public int count { get; private set; }
    public float moveDistance { get; private set; }

    public override void initialize(Dictionary<string, object> parameters)
    {
        base.initialize(parameters);
        this.dash = DictionaryConvert.floatValue(parameters, "dash");
        this.dashSpeed = DictionaryConvert.floatValue(parameters, "dashSpeed");
        this.dashTime = DictionaryConvert.floatValue(parameters, "dashTime");
        this.warningTime = DictionaryConvert.floatValue(parameters, "warningTime");
        // count defaults to 1 when absent; the other melee fields take floatValue's default.
        this.count = DictionaryConvert.intValue(parameters, "count", 1);
        this.moveDistance = DictionaryConvert.floatValue(parameters, "moveDistance");
    }
}

public class FoeShootAttackConfig : FoeAttackConfig
{
    public WeaponBulletConfig bullet { get; private set; }
    public WeaponBulletConfig dropout { get; private set; }

    public override void initialize(Dictionary<string, object> parameters)
    {
        base.initialize(parameters);
        this.bullet = new WeaponBulletConfig();
        this.bullet.initialize(DictionaryConvert.dictionaryValue(parameters, "bullet"));
        // A bullet with no class set falls back to "EnemyBullet".
        if (this.bullet.bulletClass == null)
        {
            this.bullet.bulletClass = "EnemyBullet";
        }
        // dropout stays null unless the "dropout" key is present.
        if (parameters.ContainsKey("dropout") == true)
        {
            this.dropout = new WeaponBulletConfig();
            this.dropout.initialize(ObjectConvert.toDictionary(parameters["dropout"]));
        }
    }
}

public class FoeSkillAttackConfig : FoeAttackConfig
{
    public float damageInterval { get; private set; }
    public List<float> holdTime { get; private set; }
    public float moveTime { get; private set; }
    public float warningTime { get; private set; }

    public override void initialize(Dictionary<string, object> parameters)
    {
        base.initialize(parameters);
        this.damageInterval = DictionaryConvert.floatValue(parameters, "damageInterval");
        // holdTime is read as a list of floats, not as a single value.
        this.holdTime = DictionaryConvert.floatListValue(parameters, "holdTime");
        this.moveTime = DictionaryConvert.floatValue(parameters, "moveTime");
        this.warningTime = DictionaryConvert.floatValue(parameters, "warningTime");
    }
}

public class FoeShieldAttackConfig : FoeAttackConfig
{
    public int hitCount { get; private set; }
    public float bloody { get; private set; }
    public override void initialize(Dictionary<string, object> parameters)
    {
        base.initialize(parameters);
        this.hitCount = DictionaryConvert.intValue(parameters, "hitCount");
        this.bloody = DictionaryConvert.floatValue(parameters, "bloody");
    }
}

public class UmbrellaFoeAttack1Config : FoeAttackConfig {
    public float warningTime { get; private set; }
    public override void initialize(Dictionary<string, object> parameters)
    {
        base.initialize(parameters);
        this.warningTime = DictionaryConvert.floatValue(parameters, "warningTime");
    }
}
