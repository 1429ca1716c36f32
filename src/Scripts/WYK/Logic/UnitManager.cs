/*
 * Owns every live combat unit, kept in one list per group index, plus three two-level pools of
 * reusable units keyed first by class name and then by character. Callers set mainNode and then
 * call preload, which builds the pools from the configs under mainNode.mainData and creates the
 * hero. After that, update runs each tick, and enemies and bullets are spawned through the create
 * methods, which take a pooled unit when one is left and build a new one otherwise. stop deletes
 * every unit and drops mainNode, so mainNode must be set again before another preload.
 */
using System;
using System.Collections.Generic;
using UnityEngine.Purchasing;

public class UnitManager
{
	public Dictionary<string, Dictionary<string, UnitStackObject>> enemyStacks { get; private set; }
	public Dictionary<string, Dictionary<string, UnitStackObject>> heroBulletStacks { get; private set; }
	public Dictionary<string, Dictionary<string, UnitStackObject>> enemyBulletStacks { get; private set; }

	/// <summary>
	/// One list per group, indexed from 0 to UnitGroup.Max - 1. createUnit stores that index on
	/// each unit it builds.
	/// </summary>
	private ExtendList<Unit>[] _units;
	/// <summary>
	/// Must be assigned before preload or any create call, because they read configs from it or
	/// hand it to units.
	/// </summary>
	public EducationUI.EducationNode mainNode;

	public UnitManager()
	{
		_units = new ExtendList<Unit>[UnitGroup.Max];
		for (int i = 0; i < UnitGroup.Max; i++) _units[i] = new ExtendList<Unit>();

		enemyStacks = new Dictionary<string, Dictionary<string, UnitStackObject>>();
		heroBulletStacks = new Dictionary<string, Dictionary<string, UnitStackObject>>();
		enemyBulletStacks = new Dictionary<string, Dictionary<string, UnitStackObject>>();
	}

	public void preload()
	{
		// Bullets from weapons and from books share one pool map, so a book entry with the same
		// className and character replaces the weapon entry.
		preloadStack(enemyStacks, mainNode.mainData.foeConfigRoot.stackConfigs);
		preloadStack(enemyBulletStacks, mainNode.mainData.foeConfigRoot.bulletStackConfigs);
		preloadStack(heroBulletStacks, mainNode.mainData.weaponConfigRoot.stackConfigs);
		preloadStack(heroBulletStacks, mainNode.mainData.bookConfigRoot.bulletStackConfigs);
		// The hero is created last, after the pools exist. createUnit appends it to the HERO list,
		// and the hero property reads that list.
		createHero(mainNode.mainData.heroData);
	}

	void preloadStack(Dictionary<string, Dictionary<string, UnitStackObject>> stacks, List<UnitStackConfig> stackConfigs)
	{
		foreach (var stackConfig in stackConfigs)
		{
			Dictionary<string, UnitStackObject> stackForClass = null;
			// The inner dictionary is made the first time a class name is seen. A repeated
			// character under that class overwrites the earlier pool entry.
			if (!stacks.TryGetValue(stackConfig.className, out stackForClass))
			{
				stackForClass = new Dictionary<string, UnitStackObject>();
				stacks[stackConfig.className] = stackForClass;
			}
			stackForClass[stackConfig.character] = new UnitStackObject(stackConfig);
		}
	}

	public void stop()
	{
		deleteAllUnits();
		mainNode = null;
	}

	/// <summary>
	/// Reads entry 0 of the HERO group, and the as cast gives null if that unit is not a Hero.
	/// Meaningful only after createHero has run.
	/// </summary>
	public Hero hero => _units[UnitGroup.HERO][0] as Hero;

	public Unit[] heroes => _units[UnitGroup.HERO].ToArray;

	public Unit[] enemies => _units[UnitGroup.ENEMY].ToArray;

	public Unit[] heroBullets => _units[UnitGroup.HERO_BULLET].ToArray;

	public Unit[] enemyBullets => _units[UnitGroup.ENEMY_BULLET].ToArray;

	/// <summary>
	/// The iterator runs lazily, so the group is read when enumeration starts, not when this method
	/// is called. Disabled units are skipped.
	/// </summary>
	public System.Collections.Generic.IEnumerable<Unit> activeUnits(int group)
	{
		Unit[] array = _units[group].ToArray;
		for (int idx = 0; idx < array.Length; ++idx)
		{
			var unit = array[idx];
			if (unit.enable) yield return unit;
		}
	}

	public System.Collections.Generic.IEnumerable<Unit> activeHeros()
	{
		return activeUnits(UnitGroup.HERO);
	}

	public System.Collections.Generic.IEnumerable<Unit> activeEnemies()
	{
		return activeUnits(UnitGroup.ENEMY);
	}

	public System.Collections.Generic.IEnumerable<Unit> activeHeroBullets()
	{
		return activeUnits(UnitGroup.HERO_BULLET);
	}

	public System.Collections.Generic.IEnumerable<Unit> activeEnemyBullets()
	{
		return activeUnits(UnitGroup.ENEMY_BULLET);
	}

	/// <summary>
	/// Sums the count field of every pooled enemy entry rather than the size of the ENEMY list, and
	/// gives 0 when no pools exist.
	/// </summary>
	public int enemyCount
	{
		get
		{
			int eCount = 0;
			foreach (var item1 in enemyStacks)
			{
				foreach (var item2 in item1.Value)
				{
					eCount += item2.Value.count;
				}
			}
			return eCount;
		}
	}

	public int enemyBulletCount
	{
		get
		{
			int eCount = 0;
			foreach (var item1 in enemyBulletStacks)
			{
				foreach (var item2 in item1.Value)
				{
					eCount += item2.Value.count;
				}
			}
			return eCount;
		}
	}

	public void update(float dt)
	{
		// 先update unit
		for (int gi = 0; gi < _units.Length; gi++)
		{
			// Every unit in every group updates before any deletion, so a unit flagged during
			// another unit's update is still removed in the same tick.
			Unit[] array = _units[gi].ToArray;
			for (int idx = 0; idx < array.Length; ++idx)
			{
				var unit = array[idx];
				unit.update(dt);
			}
		}
		// 再有选择的删除unit
		for (int gi = 0; gi < _units.Length; gi++)
		{
			ExtendList<Unit> gUnit = _units[gi];
			Unit[] array = gUnit.ToArray;
			// dirty lets a group with no flagged units skip the RemoveAll scan.
			bool dirty = false;
			for (int idx = 0; idx < array.Length; ++idx)
			{
				var unit = array[idx];
				if (unit.deleteLater)
				{
					// deleteNow runs while the unit is still in the list, and RemoveAll then drops
					// the units whose deleteLater is set.
					unit.deleteNow();
					dirty = true;
				}
			}
			if (dirty)
				gUnit.RemoveAll((x) => x.deleteLater);
		}
	}

	public void pushUnits(int group)
	{
		Unit[] array = _units[group].ToArray;
		for (int idx = 0; idx < array.Length; ++idx)
		{
			var unit = array[idx];
			// Only enabled units are pushed, each with false, and the list itself is left
			// unchanged.
			if (unit.enable)
				unit.push(false);
		}
	}

	public void deleteUnits(int group)
	{
		ExtendList<Unit> gUnit = _units[group];
		Unit[] array = gUnit.ToArray;
		for (int idx = 0; idx < array.Length; ++idx)
		{
			var unit = array[idx];
			unit.deleteNow();
		}
		// Clear empties the list only after every unit in the group has had deleteNow.
		gUnit.Clear();
	}

	public void deleteAllUnits()
	{
		for (int gi = _units.Length - 1; gi >= 0; gi--)
		{
			deleteUnits(gi);
		}
	}

	public void pauseAllUnits()
	{
		for (int gi = _units.Length - 1; gi >= 0; gi--)
		{
			Unit[] array = _units[gi].ToArray;
			for (int idx = 0; idx < array.Length; ++idx)
			{
				var unit = array[idx];
				unit.pause();
			}
		}
	}

	public void resumeAllUnits()
	{
		for (int gi = _units.Length - 1; gi >= 0; gi--)
		{
			Unit[] array = _units[gi].ToArray;
			for (int idx = 0; idx < array.Length; ++idx)
			{
				var unit = array[idx];
				unit.resume();
			}
		}
	}

	/// <summary>
	/// A null className falls back to the default name for the group in UnitGroup.ClassNames.
	/// </summary>
	private Unit createUnit(int group, Dictionary<string, object> parameters, string className = null)
	{
		Unit unit = Unit.getUnit(mainNode, className == null ? UnitGroup.ClassNames[group] : className, parameters);
		unit.group = group;
		_units[group].Add(unit);
		return unit;
	}

	public Unit createHero(HeroData heroData)
	{
		int group = UnitGroup.HERO;
		// Object here is System.Object, because System is imported with a using directive and
		// UnityEngine is not.
		var p = new Dictionary<string, Object>();
		p.Add("data", heroData);
		return createUnit(group, p);
	}

	public Unit createEnemy(FoeData enemyData)
	{
		UnityEngine.Debug.Log($"createEnemy.categoryString:{enemyData.config.basic.categoryString}, character:{enemyData.config.basic.characterString}");
		Unit result = null;
		// The dictionary indexers throw KeyNotFoundException when preload registered no pool for
		// this category and character.
		var stackObj = enemyStacks[enemyData.config.basic.categoryString][enemyData.config.basic.characterString];
		var p = new Dictionary<string, Object>();
		p.Add("data", enemyData);
		// With an empty pool, a new unit of the config's className is built. Otherwise the first
		// pooled unit is bound to the current mainNode, re-armed through pop and removed from the
		// pool.
		if (stackObj.stack.Count == 0)
		{
			result = createUnit(UnitGroup.ENEMY, p, enemyData.config.basic.className);
		}
		else
		{
			result = stackObj.stack[0];
			result.mainNode = this.mainNode;
			result.pop(p);
			stackObj.stack.RemoveAt(0);
		}
		return result;
	}

	public Unit createHeroBullet(HeroBulletData bulletData)
	{
		UnityEngine.Debug.Log($"createHeroBullet.className:{bulletData.shoot.bulletClass}, character:{bulletData.shoot.character}");
		Unit result = null;
		var stackObj = heroBulletStacks[bulletData.shoot.bulletClass][bulletData.shoot.character];
		var p = new Dictionary<string, Object>();
		// Bullets pass their data under the key "bulletData", while heroes, enemies and pets use
		// "data".
		p.Add("bulletData", bulletData);
		if (stackObj.stack.Count == 0)
		{
			result = createUnit(UnitGroup.HERO_BULLET, p, bulletData.shoot.bulletClass);
		}
		else
		{
			result = stackObj.stack[0];
			result.mainNode = this.mainNode;
			result.pop(p);
			stackObj.stack.RemoveAt(0);
		}
		return result;
	}

	public Unit createEnemyBullet(EnemyBulletData bulletData)
	{
		UnityEngine.Debug.Log($"createEnemyBullet.className:{bulletData.config.bulletClass}, character:{bulletData.config.character}");
		Unit result = null;
		var stackObj = enemyBulletStacks[bulletData.config.bulletClass][bulletData.config.character];
		var p = new Dictionary<string, Object>();
		p.Add("bulletData", bulletData);
		if (stackObj.stack.Count == 0)
		{
			result = createUnit(UnitGroup.ENEMY_BULLET, p, bulletData.config.bulletClass);
		}
		else
		{
			result = stackObj.stack[0];
			result.mainNode = this.mainNode;
			result.pop(p);
			stackObj.stack.RemoveAt(0);
		}
		return result;
	}

	public Unit createPet(WeaponInstanceData petData)
	{
		// Group index 4 is written as a literal, and the class name comes from
		// UnitGroup.ClassNames at that index.
		int group = 4;
		var p = new Dictionary<string, Object>();
		p.Add("data", petData);
		return createUnit(group, p);
	}
}
