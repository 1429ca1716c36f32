/*
 * Registers a critical-attack entry for this book on the hero's data and keeps a reference to it.
 * Each invincible defense by the hero calls addCriticalCount on that entry. When the hero's
 * critical attack reports this same entry, a popup text is shown. stop removes the entry and
 * detaches both handlers.
 */
using DG.Tweening;
using EducationUI;
using FairyGUI;
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;

public class HeroBookSkill1005 : HeroBookSkill
{
    private CriticalAttackData _attackData;

    public override void startWithUnit(Unit unit)
    {
        base.startWithUnit(unit);
        _attackData = hero.heroData.addCriticalByBook(bookData);
        hero.triggerInvincibleDefenseEvent += Hero_TriggerInvincibleDefenseEvent;
        hero.triggerCriticalAttackEvent += Hero_TriggerCriticalAttackEvent;
    }

    public override void stop()
    {
        hero.heroData.removeCriticalByBook(bookData);
        hero.triggerInvincibleDefenseEvent -= Hero_TriggerInvincibleDefenseEvent;
        hero.triggerCriticalAttackEvent -= Hero_TriggerCriticalAttackEvent;
        base.stop();
    }

    public override void resetElapsed(Dictionary<string, object> parameters)
    {
        base.resetElapsed(parameters);
    }

    private void Hero_TriggerInvincibleDefenseEvent()
    {
        _attackData.addCriticalCount();
    }

    private void Hero_TriggerCriticalAttackEvent(CriticalAttackData data)
    {
        // This is a reference comparison, so criticals from other entries show nothing.
        if (_attackData == data)
        {
            textObject.addText("bookSkill1005", Common.LocalizedStringForKey("后发制人"), 1);
        }
    }
}
