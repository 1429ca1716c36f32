/*
 * Base for battle units, which are built by reflection. getUnit sets mainNode, and the fixed
 * create sequence then calls virtual hooks that subclasses fill in. The enable flag marks a unit
 * in play from popPrepare until push. The deleteLater flag marks it for removal, and deleteNow
 * carries that out either by recycling the unit into stackObject or by a full teardown. Each
 * unpaused update while the unit is enabled ticks its StateMachine and then its UnitSkillManager.
 */
using System;
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;

/// <summary>
/// 战斗单位基类 (英雄, 敌人, 子弹, 宠物)
/// 创建: prepareCreate -> createNode -> pop(popPrepare -> popNode -> popExtraParts) -> createExtraParts
/// 回收: push(pushExtraParts -> pushNode -> pushOver), 支持堆栈的单位放回 stackObject.stack 等待下次 pop
/// 删除: deleteExtraParts -> deleteNode
/// </summary>
public abstract class Unit
{
    #region 对象数据
    public EducationUI.EducationNode mainNode;
    public EducationData mainData { get { return mainNode.mainData; } }
    public UnitManager unitMgr { get { return mainNode.unitMgr; } }

    /// <summary>
    /// Subclasses set this in createNode. popNode and pushNode dereference it, and deleteNode
    /// clears it.
    /// </summary>
    public GComponent node { get; protected set; }
    public int group;
    /// <summary>
    /// Created once in prepareCreate and kept across push and pop; only deleteExtraParts disposes
    /// it.
    /// </summary>
    public StateMachine stateMachine { get; private set; }
    public UnitSkillManager skillManager { get; private set; }

    protected Dictionary<string, object> _config;
    #endregion

    #region 状态
    public bool enable { get; private set; }//场上使用中
    public bool deleteLater { get; private set; }//本帧结束后删除(或回收)
    public bool paused { get; private set; }

    public virtual bool active { get { return enable; } }
    public virtual bool assailable { get { return active && enable && !deleteLater; } }
    public virtual bool inScene { get { return enable && !deleteLater; } }

    //节点中心点 (节点父坐标系)
    public Vector2 center
    {
        get
        {
            // Example: x 100, width 40 and pivotX 0 give a center x of 120, and with pivotX 0.5
            // the center x is 100.
            return new Vector2(node.x + (0.5f - node.pivotX) * node.width, node.y + (0.5f - node.pivotY) * node.height);
        }
    }
    #endregion

    #region 堆栈
    /// <summary>
    /// A subclass that returns true must also return a non-null stackObject, because popUnit,
    /// pushOver and deleteNow dereference it.
    /// </summary>
    public virtual bool supportStack { get { return false; } }
    public virtual UnitStackObject stackObject { get { return null; } }
    #endregion

    #region 创建
    /// <summary>
    /// 按类名反射创建单位
    /// </summary>
    public static Unit getUnit(EducationUI.EducationNode mainNode, string className, Dictionary<string, object> parameters)
    {
        Type type = Type.GetType(className);
        Unit unit = Activator.CreateInstance(type) as Unit;
        unit.mainNode = mainNode;
        unit.create(parameters);
        return unit;
    }

    private void create(Dictionary<string, object> parameters)
    {
        _config = parameters;

        // prepareCreate runs first so that the state machine and skill manager exist, and
        // createNode comes before popUnit because popNode sets node.visible.
        prepareCreate();
        createNode();
        popUnit();
        createExtraParts();
    }

    protected virtual void prepareCreate()
    {
        stateMachine = new StateMachine(this);
        skillManager = new UnitSkillManager(this);
    }

    protected virtual void createNode()
    {
    }

    protected virtual void createExtraParts()
    {
    }
    #endregion

    #region 堆栈出栈
    /// <summary>
    /// 从堆栈中取出重新使用
    /// </summary>
    public void pop(Dictionary<string, object> parameters)
    {
        // Reuses the existing node and parts: only the pop hooks run, not prepareCreate or
        // createNode.
        _config = parameters;
        popUnit();
    }

    private void popUnit()
    {
        popPrepare();
        popNode();
        popExtraParts();

        // count tracks units that are out of the stack. For units sharing one stackObject, two
        // creates give 2, and one push(false) brings it back to 1 with one entry in stack.
        if (supportStack)
            stackObject.count++;
    }

    public virtual void popPrepare()
    {
        enable = true;
        deleteLater = false;
    }

    public virtual void popNode()
    {
        node.visible = true;
    }

    public virtual void popExtraParts()
    {
    }
    #endregion

    #region 堆栈入栈
    /// <summary>
    /// 离开战场; dispose = false 时放回堆栈等待下次 pop
    /// </summary>
    public void push(bool dispose)
    {
        // Repeated pushes return here, so the hooks and the count change run once per pop.
        if (!enable)
            return;
        enable = false;

        pushExtraParts();
        pushNode();
        pushOver(dispose);
    }

    public virtual void pushExtraParts()
    {
        skillManager.removeAllSkills();
    }

    public virtual void pushNode()
    {
        node.visible = false;
    }

    public virtual void pushOver(bool dispose = false)
    {
        if (!supportStack)
            return;
        stackObject.count--;
        if (!dispose)
        {
            deleteLater = false;
            // Only pushes without dispose put the unit back in the stack; dispose true just lowers
            // count.
            stackObject.stack.Add(this);
        }
    }
    #endregion

    #region 删除
    /// <summary>
    /// 标记本帧结束时删除
    /// </summary>
    public void deleteDirty()
    {
        deleteLater = true;
    }

    /// <summary>
    /// 立即删除: 支持堆栈的单位被标记删除时回收到堆栈, 否则彻底删除
    /// </summary>
    public virtual void deleteNow()
    {
        if (enable)
        {
            // An enabled unit that was marked by deleteDirty and supports the stack is recycled
            // and kept. Any other enabled unit is pushed with dispose and torn down below.
            if (deleteLater && supportStack)
            {
                push(false);
                return;
            }
            push(true);
        }
        else if (supportStack)
        {
            // A disabled stacked unit may still be in stack after push(false), so it is taken out
            // before teardown.
            stackObject.stack.Remove(this);
        }

        deleteExtraParts();
        deleteNode();
        deleteLater = true;
    }

    protected virtual void deleteExtraParts()
    {
        skillManager.removeAllSkills();
        // If a state is still current, it gets WillExit with disposed true, and then every state
        // is disposed.
        stateMachine.Dispose();
    }

    protected virtual void deleteNode()
    {
        node = null;
    }
    #endregion

    #region 帧刷新
    public void update(float dt)
    {
        if (!enable || paused)
            return;
        enableUpdate(dt);
    }

    public virtual void enableUpdate(float dt)
    {
        // The state machine runs first, so a transition queued last frame is applied before the
        // skills tick.
        stateMachine.update(dt);
        skillManager.update(dt);
    }

    public virtual void pause()
    {
        paused = true;
    }

    public virtual void resume()
    {
        paused = false;
    }
    #endregion

    #region 技能
    /// <summary>
    /// 按类名触发技能; unique 时同类名同标签的技能只保留一个, 已存在则重置(replace 时替换为新技能)
    /// </summary>
    public SkillInterval triggerSkillInterval(string className, string tag, bool unique = true, Dictionary<string, object> parameters = null, bool replace = false)
    {
        return skillManager.triggerSkill(className, tag, unique, parameters, replace);
    }

    public void removeSkillByTag(string tag)
    {
        skillManager.removeSkillByTag(tag);
    }

    public void removeSkillsByTags(IEnumerable<string> tags)
    {
        skillManager.removeSkillsByTags(tags);
    }

    public void removeSkillByPrefix(string prefix)
    {
        skillManager.removeSkillByPrefix(prefix);
    }
    #endregion
}
