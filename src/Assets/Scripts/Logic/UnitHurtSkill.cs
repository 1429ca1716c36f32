/*
 * Shows a hit effect and a damage number for the HealthObject in its parameters. initialize must
 * supply that object before start, because effectAni reads it. Hero targets get impact3. Other
 * targets get impact2, with a rotation from toCCRandom01(360), when already inactive, and impact1
 * otherwise. The number's position and page depend on whether the target is a hero, and on the
 * dodge, critical and instant-kill flags.
 */
using System.Collections.Generic;

public class UnitHurtSkill : UnitTextEffectSkill
{
	private HealthObject _healthObject;

	public bool isHero
	{
		get { return _healthObject.targetUnit.group == UnitGroup.Hero; }
	}

	public override string effectKey
	{
		get { return "eft_impact_302"; }
	}

	public override string effectAni
	{
		get
		{
			if (!isHero)
			{
				if (!unit.active)
				{
					return "impact2";
				}
				return "impact1";
			}
			return "impact3";
		}
	}

	public override bool loop
	{
		get { return false; }
	}

	public override bool follow
	{
		get { return false; }
	}

	public override void initialize(Dictionary<string, object> parameters)
	{
		base.initialize(parameters);
		_healthObject = parameters["healthObject"] as HealthObject;
	}

	public override void startWithUnit(Unit unit)
	{
		base.startWithUnit(unit);
		damageNode.ani.Play();
		sa.graph.rotation = this.unit.active ? 0 : FloatConvert.toCCRandom01(360);
	}

	protected override void updateDamageNode()
	{
		base.updateDamageNode();
		// Labels are chosen in this order: instant kill; then source 2 with the critical or bonus
		// label and the weapon id; then dodge; then a zero attack shown as -0; then the rounded-up
		// attack.
		if (_healthObject.killImmediately)
		{
			damageNode.showText(Common.LocalizedStringForKey("一阳指秒杀"));
		}
		else if (_healthObject.source == 2)
		{
			if (_healthObject.critical)
			{
				int weaponId = _healthObject.sourceParam;
				string txt = Common.LocalizedStringForKey("(暴击)") + _healthObject.realAttack.Ceil().toMPLString();
				damageNode.showText(txt, weaponId);
			}
			else
			{
				int weaponId = _healthObject.sourceParam;
				string txt = Common.LocalizedStringForKey("(加成)") + _healthObject.realAttack.Ceil().toMPLString();
				damageNode.showText(txt, weaponId);
			}
		}
		else if (_healthObject.isDodging)
		{
			string txt = Common.LocalizedStringForKey("我闪");
			damageNode.showText(txt);
		}
		else if (_healthObject.realAttack.isAbsZero())
		{
			damageNode.showText("-0");
		}
		else
		{
			string txt = _healthObject.realAttack.Ceil().toMPLString();
			damageNode.showText(txt);
		}

		if (isHero)
		{
			damageNode.xy = unit.node.xy - new UnityEngine.Vector2(0, unit.node.height);
			damageNode.page.selectedPage = (_healthObject.isDodging ? "heal" : "hurt");
		}
		else
		{
			// The point (-100, -height) in the unit's space is converted into numberLayer
			// coordinates.
			UnityEngine.Vector2 pos = unit.node.TransformPoint(new UnityEngine.Vector2(-100f, -unit.node.height), mainNode.numberLayer);
			damageNode.xy = pos;

			damageNode.page.selectedPage = (_healthObject.critical || _healthObject.killImmediately ? "critical" : "normal");
		}
	}

	public override void onPositionChanged()
	{
		if (_healthObject.targetUnit.group == UnitGroup.Hero)
		{
			Hero hero = unit as Hero;
			// Runs only once at start, because follow is false.
			effectNode.xy = hero.heroNode.GetHurtPos(parentNode);
		}
		else
		{
			Foe foe = unit as Foe;
			effectNode.xy = foe.enemyNode.GetHurtPos(parentNode);
		}
	}
}
