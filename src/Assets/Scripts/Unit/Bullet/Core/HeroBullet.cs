/*
 * Base for hero-fired bullets. On creation and on every reuse from the pool it copies position,
 * angle, source, speed and shot config from the HeroBulletData in its config. It targets the
 * active enemies and on contact damages the foe by the source's attack times the bullet's attack
 * rate.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HeroBullet : Bullet
{
    public HeroBulletData bulletData { get; private set; }

    public override UnitStackObject stackObject
    {
        get
        {
            // Pools are keyed first by bullet class, then by character from the shot config.
            return unitMgr.heroBulletStacks[bulletData.shoot.bulletClass][bulletData.shoot.character];
        }
    }

    protected override void prepareCreate()
    {
        base.prepareCreate();
        bulletData = _config["bulletData"] as HeroBulletData;
        startPos = bulletData.pos;
        angle = bulletData.angle;
        sourceUnit = bulletData.unit;
        speed = bulletData.speed;
        bulletConfig = bulletData.shoot;
    }
    public override void popPrepare()
    {
        base.popPrepare();
        bulletData = _config["bulletData"] as HeroBulletData;
        startPos = bulletData.pos;
        angle = bulletData.angle;
        sourceUnit = bulletData.unit;
        speed = bulletData.speed;
        bulletConfig = bulletData.shoot;
    }
    public override IEnumerable<Unit> getTargetUnits()
    {
        return unitMgr.activeEnemies();
    }
    public override void beginContact(Unit unit)
    {
        Foe foe = unit as Foe;
        foe.changeHealth(null, -sourceData.attack * bulletData.attackRate,bulletData.healthSource,bulletData.sourceParam,true,bulletData.triggerSound);

        // The on-attack trigger runs only when the source is a Hero and the bullet data enables
        // it.
        Hero hero = sourceUnit as Hero;
        if(hero != null && bulletData.triggerEffect)
        hero.triggerOnAttack(foe);
    }
}
