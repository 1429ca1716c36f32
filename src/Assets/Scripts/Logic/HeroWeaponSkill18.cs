/*
 * Lowers the attack rate of foes the hero hits again and again, keyed per foe under
 * "weaponSkill18". Inactive foes leave tracking each update, and stop sets each tracked foe's rate
 * back to 1.
 */
using System.Collections.Generic;

public class HeroWeaponSkill18 : HeroWeaponSkill
{
	public Dictionary<Foe, int> _foeCounts;
	public ExtendList<Foe> _foes;

	public override void startWithUnit(Unit unit)
	{
		base.startWithUnit(unit);
		_foeCounts = new Dictionary<Foe, int>();
		_foes = new ExtendList<Foe>();
		hero.heroOnAttackEvent += Hero_HeroOnAttackEvent;
	}

	public override void update(float dt)
	{
		base.update(dt);
		bool dirty = false;
		foreach (Foe x in _foes.ToArray)
		{
			if (!x.active)
			{
				dirty = true;
				_foeCounts.Remove(x);
			}
		}
		if (dirty)
		{
			_foes.RemoveAll(x => !x.active);
		}
	}

	public override void stop()
	{
		foreach (Foe x in _foes)
		{
			x.enemyData.changeAttackRate("weaponSkill18", 1);
		}
		hero.heroOnAttackEvent -= Hero_HeroOnAttackEvent;
		base.stop();
	}

	public override bool isDone()
	{
		return false;
	}

	private void Hero_HeroOnAttackEvent(Foe foe)
	{
		int num = 0;
		_foeCounts.TryGetValue(foe, out num);
		if (num == 0) _foes.Add(foe);
		num++;
		_foeCounts[foe] = num;
		if (num > 1)
		{
			// The first hit only counts. Example: with increase 0.1 and skillValue 0.3, the third
			// hit gives 1 - min(0.3, 0.2) = 0.8 and the fifth gives 0.7.
			foe.enemyData.changeAttackRate("weaponSkill18", 1f-UnityEngine.Mathf.Min(skillData.skillValue, (num-1) * skillData.skill.increase));
		}
	}
}
