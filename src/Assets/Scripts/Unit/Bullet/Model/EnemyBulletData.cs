/*
 * Holds what an enemy shot needs: the weapon and foe attack configs, the shooting unit, the start
 * position, the angle and a damage multiplier that defaults to 1.
 */
using UnityEngine;


public class EnemyBulletData
{
    public WeaponBulletConfig config { get; private set; }

    public FoeAttackConfig atttackCon { get; private set; }
    public HealthUnit unit { get; private set; }
    public Vector2 pos { get; private set; }
    /// <summary>
    /// angle and the warning fields have public setters, so they can change after construction.
    /// </summary>
    public float angle { get; set; }
    public int count { get; private set; }
    public bool warningEffect { get; set; }
    public float warningEffectX { get; set; }

    public float attackRate { get; private set; }

    public EnemyBulletData(WeaponBulletConfig config,FoeAttackConfig attack, HealthUnit unit, Vector2 pos, float angle,float attackRate = 1)
    {
        this.config = config;
        atttackCon = attack;
        
        this.unit = unit;
        this.pos = pos;
        this.angle = angle;
        this.attackRate = attackRate;
    }
}
