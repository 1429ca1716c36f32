/*
 * Holds the launch values for one hero shot, built from a weapon shoot config. These are the owner
 * unit, start position, angle, bullet count, speed and attack rate, plus the health source and
 * parameter that the hits should report.
 */
using UnityEngine;

public class HeroBulletData
{
   
    public WeaponShootConfig shoot { get; private set; }

    public HealthUnit unit { get; private set; }
    public Vector2 pos { get; private set; }
    public int count { get; private set; }
    /// <summary>
    /// 弹头角度
    /// </summary>
    public float angle { get; private set; }
    /// <summary>
    /// 子弹速度
    /// </summary>
    public float speed { get; set; }
    /// <summary>
    /// 攻击率
    /// </summary>
    public double attackRate { get; set; }

    /// <summary>
    /// 是否触发音效
    /// </summary>
    public bool triggerSound { get; set; }
    /// <summary>
    /// 是否触发特效
    /// </summary>
    public bool triggerEffect { get; set; }
    public int healthSource { get; private set; }
    public int sourceParam { get; private set; }

    public HeroBulletData(WeaponShootConfig shootConfig, HealthUnit unit, Vector2 pos, float angle, bool weaponOver = false, double attackRate = 1.0, bool triggerSound = false, bool triggerEffect = false)
    {
        this.shoot = shootConfig;
        this.unit = unit;
        this.pos = pos;
        this.angle = angle;
        // A weaponOver shot fires one bullet; otherwise the count comes from the config.
        this.count = weaponOver ? 1 : this.shoot.count;
        this.speed = this.shoot.speed;
        // The rate multiplies the caller's rate by the config rate; for example, 1.5 times 0.8
        // gives 1.2.
        this.attackRate = attackRate * this.shoot.attackRate;
        this.triggerSound = triggerSound;
        this.triggerEffect = triggerEffect;
    }

    /// <summary>
    /// Both values stay at 0 until this is called.
    /// </summary>
    public void updateSource(int healthSource, int sourceParam)
    {
        this.healthSource = healthSource;
        this.sourceParam = sourceParam;
    }
}
