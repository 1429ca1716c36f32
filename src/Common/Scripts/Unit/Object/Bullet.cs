/*
 * Provides the base moving projectile. It takes a pooled node from mainNode and places it at
 * startPos, rotated by angle. On each enabled update it moves, tests contacts, and deletes itself
 * after it has entered and then left the bullet layer. Subclasses supply targets through
 * getTargetUnits and react in beginContact; they can also turn off the bounds checks, shift the
 * rotation, or replace movement and contact tests. contactUnits records units already hit, so each
 * target fires beginContact at most once per pooled use; the list is cleared when the bullet is
 * pushed or deleted.
 */
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;

public class Bullet : Unit
{
    #region define
    public DamageType damageType { get; protected set; }

    public BulletType bulletType { get; protected set; }

    public EducationUI.BulletNode bulletNode
    {
        get; private set;
    }

    public Vector2 startPos
    {
        get; protected set;
    }

    public float speed
    {
        get; protected set;
    }

    public float angle
    {
        get; protected set;
    }

    public float radius
    {
        get; protected set;
    }

    public List<Unit> contactUnits
    {
        get; private set;
    }

    public WeaponBulletConfig bulletConfig
    {
        get; protected set;
    }

    public HealthUnit sourceUnit
    {
        get; protected set;
    }

    /// <summary>
    /// Reads through sourceUnit, so a source must be set before this is used.
    /// </summary>
    public HealthData sourceData
    {
        get { return sourceUnit.unitData; }
    }
    #endregion

    #region consrol
    protected virtual bool checkOutSpaceX { get { return true; } }

    protected virtual bool checkOutSpaceY { get { return true; } }

    public bool hasEnterSpaceX
    {
        get;
        private set;
    }

    public bool hasEnterSpaceY
    {
        get;
        protected set;
    }

    public bool ignoreContact
    {
        get;
        protected set;
    }

    /// <summary>
    /// Degrees added to the node rotation in popNode; this does not change the movement direction.
    /// </summary>
    protected virtual float fixAngle { get { return 0; } }

    public float currentDelay
    {
        get;
        private set;
    }
    #endregion

    #region override methods
    public override bool supportStack
    {
        get
        {
            return true;
        }
    }

    protected override void prepareCreate()
    {
        base.prepareCreate();

        contactUnits = new List<Unit>();
    }

    protected override void createNode()
    {
        base.createNode();

        // The node comes from mainNode's pool, chosen by bulletConfig, and goes back to it in
        // deleteNode.
        bulletNode = mainNode.popBulletNode(bulletConfig);
        mainNode.bulletLayer.AddChild(bulletNode);

        node = bulletNode;
    }

    protected override void deleteNode()
    {
        mainNode.pushBulletNode(node);

        base.deleteNode();
    }

    public override void deleteNow()
    {
        contactUnits.Clear();

        base.deleteNow();
    }

    /// <summary>
    /// Per-use state is reset here because pooled bullets are reused; the subclasses shown call
    /// base first and then override damageType or ignoreContact.
    /// </summary>
    public override void popPrepare()
    {
        base.popPrepare();

        currentDelay = 0f;

        damageType = DamageType.Once;

        hasEnterSpaceX = false;
        hasEnterSpaceY = false;
        ignoreContact = false;
    }

    public override void popNode()
    {
        // After base.popNode, position, rotation and radius are taken from this use's values.
        // Rotation is negated because movement negates the sine, so angle 90 points up the screen.
        // The radius is half the smaller node side, so a 40 by 20 node gives 10.
        base.popNode();

        // set bullet node pos
        bulletNode.SetPivot(0.5f, 0.5f, true);
        bulletNode.xy = startPos;
        bulletNode.rotation = -angle + fixAngle;

        // update bullet radius
        radius = Mathf.Min(bulletNode.width / 2, bulletNode.height / 2);
    }

    public override void pushExtraParts()
    {
        contactUnits.Clear();

        base.pushExtraParts();
    }

    public virtual IEnumerable<Unit> getTargetUnits()
    {
        return null;
    }

    public virtual void beginContact(Unit unit)
    {
    }
    
    public override void enableUpdate(float dt)
    {
        base.enableUpdate(dt);

        // Movement runs before contact, so hits are tested at the new position; the bounds checks
        // run last and can mark a bullet for deletion after it has already hit something.
        updateNodePosition(dt);
        updateContact(dt);

        if (checkOutSpaceX)
        {
            var tmpX = bulletNode.x + mainNode.bulletLayer.x;
            // The bullet counts as outside when it is more than one width past either edge: with
            // width 20, layer x 0 and layer width 800, that means tmpX below -20 or above 820.
            if (tmpX < -bulletNode.width || tmpX > bulletNode.width + mainNode.bulletLayer.width)
            {
                // Only a bullet that has once been inside is deleted, so one spawned off screen
                // survives until it enters.
                if (hasEnterSpaceX)
                {
                    deleteDirty();
                }
            }
            else
            {
                hasEnterSpaceX = true;
            }
        }

        if (checkOutSpaceY)
        {
            var tmpY = bulletNode.y + mainNode.bulletLayer.y;
            if (tmpY < -bulletNode.height ||
                tmpY > bulletNode.height + mainNode.bulletLayer.height)
            {
                if (hasEnterSpaceY)
                {
                    deleteDirty();
                }
            }
            else
            {
                hasEnterSpaceY = true;
            }
        }
    }

    protected virtual void updateContact(float dt)
    {
        if (ignoreContact)
            return;

        // The base getTargetUnits returns null, which foreach cannot iterate, so a subclass that
        // leaves ignoreContact false must override it.
        foreach (var item in getTargetUnits())
        {
            if (deleteLater)
                continue;

            if (!item.assailable)
                continue;

            // A unit already hit, or passed to excludeContactUnit, never triggers again while it
            // stays in the list.
            if (contactUnits.Contains(item))
                continue;

            if (checkContact(item))
            {
                contactUnits.Add(item);
                beginContact(item);
            }
        }
    }
    protected virtual void updateEffectTime(float dt)
    {
        // Only MultiplyTime bullets expire by time: an effectTime of 2 deletes the bullet once 2
        // has built up from the 0 set in popPrepare.
        if (damageType == DamageType.MultiplyTime)
        {
            currentDelay += dt;
            if (currentDelay >= bulletConfig.effectTime)
            {
                deleteDirty();
            }
        }
    }
    #endregion

    #region checkContact
    protected virtual bool checkContact(Unit unit)
    {
        if (ignoreContact)
            return false;

        if (bulletType == BulletType.Circle)
        {
            // The circle test measures from the unit's center to the bullet node's position; it
            // does not compare hit rectangles.
            return Vector2.Distance(unit.center, node.xy) <= radius;
        }
        else
        {
            var bulletArea = bulletNode.getArea();
            var unitArea = unit.node.getArea();
            return bulletArea.Overlaps(unitArea);
        }
    }
    #endregion

    protected virtual void updateNodePosition(float dt)
    {
        // Angle is in degrees: with speed 300 and dt 0.1, angle 0 moves 30 to the right and angle
        // 90 moves 30 up, because the y term is negated.
        bulletNode.xy += speed * dt *
            new Vector2(Mathf.Cos(angle.toRadian()), -Mathf.Sin(angle.toRadian()));
    }

    #region api
    public void excludeContactUnit(Unit unit)
    {
        // Marking a unit as contacted in advance keeps it from ever reaching beginContact; a null
        // unit is ignored.
        if (unit == null)
            return;
        contactUnits.Add(unit);
    }
    #endregion
}
