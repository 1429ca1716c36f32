/*
 * Keeps the active skills of one unit: creates them by class name, ticks them each frame and
 * removes them by tag, by set of tags, by prefix or all at once. Loops walk _skills.ToArray rather
 * than the list itself, and the unit check skips a skill that an earlier callback in the same pass
 * has stopped. removeSkill is the only path that calls stop, and it does so only when the skill
 * was still in the list.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 单位的技能列表 (Unit.skillManager)
/// </summary>
public class UnitSkillManager
{
    public Unit unit { get; private set; }
    private ExtendList<SkillInterval> _skills;

    public UnitSkillManager(Unit unit)
    {
        this.unit = unit;
        _skills = new ExtendList<SkillInterval>();
    }

    /// <summary>
    /// With unique set, a skill with the same class name and tag is reused: without replace it gets
    /// resetElapsed with the new parameters and is returned; with replace it is removed and
    /// stopped, and a new instance is made. Without unique, a new instance is always added.
    /// </summary>
    public SkillInterval triggerSkill(string className, string tag, bool unique, Dictionary<string, object> parameters, bool replace)
    {
        if (parameters == null)
            parameters = new Dictionary<string, object>();

        if (unique)
        {
            SkillInterval skill = getSkill(className, tag);
            if (skill != null)
            {
                if (!replace)
                {
                    skill.resetElapsed(parameters);
                    return skill;
                }
                removeSkill(skill);
            }
        }

        // If Type.GetType cannot resolve the name it returns null and CreateInstance throws; a
        // type not derived from SkillInterval leaves newSkill null.
        SkillInterval newSkill = Activator.CreateInstance(Type.GetType(className)) as SkillInterval;
        newSkill.tag = tag;
        // initialize runs before startWithUnit, so an override cannot read unit, mainNode or
        // mainData there.
        newSkill.initialize(parameters);
        _skills.Add(newSkill);
        newSkill.startWithUnit(unit);
        return newSkill;
    }

    private SkillInterval getSkill(string className, string tag)
    {
        foreach (var skill in _skills)
        {
            // Both class name and tag must match; getSkillByTag matches the tag alone and returns
            // the first match in list order.
            if (skill.tag == tag && skill.GetType().Name == className)
                return skill;
        }
        return null;
    }

    public SkillInterval getSkillByTag(string tag)
    {
        foreach (var skill in _skills)
        {
            if (skill.tag == tag)
                return skill;
        }
        return null;
    }

    public void update(float dt)
    {
        foreach (var skill in _skills.ToArray)
        {
            // Skips a skill stopped earlier in this pass; the check after update catches one whose
            // unit was cleared during its own update, which is then not asked isDone.
            if (skill.unit == null)
                continue;
            skill.update(dt);
            if (skill.unit != null && skill.isDone())
                removeSkill(skill);
        }
    }

    private void removeSkill(SkillInterval skill)
    {
        // Remove returning false means the skill is already gone, so stop is not called a second
        // time.
        if (!_skills.Remove(skill))
            return;
        skill.stop();
    }

    public void removeSkillByTag(string tag)
    {
        foreach (var skill in _skills.ToArray)
        {
            if (skill.tag == tag)
                removeSkill(skill);
        }
    }

    public void removeSkillsByTags(IEnumerable<string> tags)
    {
        // Tags go into a set so each skill needs one lookup; duplicate tags in the input change
        // nothing.
        var tagSet = new HashSet<string>(tags);
        foreach (var skill in _skills.ToArray)
        {
            if (tagSet.Contains(skill.tag))
                removeSkill(skill);
        }
    }

    public void removeSkillByPrefix(string prefix)
    {
        foreach (var skill in _skills.ToArray)
        {
            if (skill.tag.StartsWith(prefix))
                removeSkill(skill);
        }
    }

    public void removeAllSkills()
    {
        foreach (var skill in _skills.ToArray)
        {
            removeSkill(skill);
        }
    }

    #region 广播给所有技能
    public bool triggerNegative(HealthUnit target)
    {
        foreach (var skill in _skills.ToArray)
        {
            // Stops at the first skill that reports a trigger, so at most one negative effect
            // fires per call, in list order.
            if (skill.unit != null && skill.triggerNegative(target))
                return true;
        }
        return false;
    }

    public void changeHealth(HealthObject healthObject)
    {
        // Each health and combo hook goes to every live skill in list order, and nothing is
        // returned.
        foreach (var skill in _skills.ToArray)
        {
            if (skill.unit != null)
                skill.changeHealth(healthObject);
        }
    }

    public void willChangeHealth(HealthObject healthObject)
    {
        foreach (var skill in _skills.ToArray)
        {
            if (skill.unit != null)
                skill.willChangeHealth(healthObject);
        }
    }

    public void afterChangeHealth(HealthObject healthObject)
    {
        foreach (var skill in _skills.ToArray)
        {
            if (skill.unit != null)
                skill.afterChangeHealth(healthObject);
        }
    }

    public void startComboSkill(BookData bookData, int bookId)
    {
        foreach (var skill in _skills.ToArray)
        {
            if (skill.unit != null)
                skill.startComboSkill(bookData, bookId);
        }
    }

    public void stopComboSkill(BookData bookData, int bookId)
    {
        foreach (var skill in _skills.ToArray)
        {
            if (skill.unit != null)
                skill.stopComboSkill(bookData, bookId);
        }
    }
    #endregion
}
