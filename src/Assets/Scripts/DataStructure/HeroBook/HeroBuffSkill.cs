/*
 * Base for buff-driven skills. initialize and resetElapsed take the BuffData from
 * parameters["data"], and while the buff has a positive count, a pooled WeaponCountNode above the
 * hero shows remaining/total. The hero's changeBuffCountEvent refreshes that node for this buff
 * only, and returns the node to the pool when the remaining count reaches zero. Position handlers
 * on the unit node and on the hero layer keep the node's x in line with the unit.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Spine;
using EducationUI;
using FairyGUI;

public class HeroBuffSkill: HeroBaseSkill
{
    protected float _currentDelay;

    protected float _delay;


    /// <summary>
    /// 技能指向的BUFF基础数据
    /// </summary>
    public BuffData buffData { get; protected set; }
    /// <summary>
    /// 显示前方BUFF剩余次数的节点
    /// </summary>
    public WeaponCountNode buffNode { get; protected set; }

    /// <summary>
    /// 用于让buffNode在节点身上从上至下排列的优先级，数字越大离英雄越远
    /// </summary>
    public virtual int buffPriority
    {
        get
        {
            return 3;
        }
    }

    public override void initialize(Dictionary<string, object> parameters)
    {
        base.initialize(parameters);
        buffData = parameters["data"] as BuffData;
    }

    public override void startWithUnit(Unit unit)
    {
        base.startWithUnit(unit);
        this.unit.node.onPositionChanged.Add(onPositionChanged);
        mainNode.heroLayer.onPositionChanged.Add(onPositionChanged);
        hero.heroData.changeBuffCountEvent += onBuffCountChanged;

        createBuffNode();
        onBuffCountChanged(buffData);
    }

    public override void update(float dt)
    {
        base.update(dt);
    }

    public override void stop()
    {
        hero.heroData.changeBuffCountEvent -= onBuffCountChanged;
        unit.node.onPositionChanged.Remove(onPositionChanged);
        mainNode.heroLayer.onPositionChanged.Remove(onPositionChanged);
        deleteBuffNode();
        base.stop();
    }

    public override void resetElapsed(Dictionary<string, object> parameters)
    {
        base.resetElapsed(parameters);
        buffData = parameters["data"] as BuffData;
        // createBuffNode returns early when a node already exists, so a live node is reused and
        // only its text and bar are refreshed.
        createBuffNode();
        onBuffCountChanged(buffData);
    }

    private void onPositionChanged()
    {
        if (buffNode == null) 
        {
            return;
        }
        buffNode.x = unit.node.x + mainNode.heroLayer.x;
    }


    private void onBuffCountChanged(BuffData buffData)
    {
        // The event is raised for any of the hero's buffs; the reference check keeps other buffs'
        // counts off this node.
        if (this.buffData != buffData) 
        {
            return;
        }
        int remainCount = this.buffData.remainingCount;
        if (buffNode == null) 
        {
            return;
        }
        buffNode.healthLabel.text = string.Format("{0}/{1}", remainCount, this.buffData.count);
        // The bar is a percentage; remaining 2 of count 5 shows "2/5" and 40.
        buffNode.value = (float)remainCount / (float)this.buffData.count * 100;
        if (remainCount <= 0) 
        {
            // Once the count is empty the node goes back to the pool; a later resetElapsed can
            // create a new one.
            deleteBuffNode();
        }
    }

    private void createBuffNode() 
    {
        if (buffNode != null) 
        {
            return;
        }

        // A buff with count 0 or less gets no node, so the handlers find buffNode null and do
        // nothing.
        if (buffData.count > 0)
        {
            buffNode = mainNode.popWeaponCountNode();
            mainNode.battleNode.heroUINode.AddChild(buffNode);
            buffNode.SetPivot(0.5f, 1);
            // The unit node's local point (0, -height) is mapped into heroUINode, and the node's y
            // is that point's y minus 60; x is the unit's x plus its parent's x.
            Vector2 p = unit.node.TransformPoint(new Vector2(0, -unit.node.height), mainNode.battleNode.heroUINode);
            buffNode.xy = new Vector2(unit.node.x + unit.node.parent.x, p.y - 60f);
            buffNode.buffIdStatus.selectedPage = buffData.config.iconId.ToString();
            hero.addHeadNode(buffNode, buffPriority);
        }

    }

    private void deleteBuffNode()
    {
        if (buffNode == null)
        {
            return;
        }

        // The node is removed with the same priority that addHeadNode used, and nulling buffNode
        // lets createBuffNode make a new one.
        hero.removeHeadNode(buffNode, buffPriority);
        mainNode.pushWeaponCountNode(buffNode);
        buffNode = null;
    }
}
