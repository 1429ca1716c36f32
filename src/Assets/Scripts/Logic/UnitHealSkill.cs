/*
 * Shows a heal effect and a heal number on the unit, built from the HealthObject passed in the
 * parameters. The label depends on the object's source. Source 2 shows the vampire label with the
 * weapon id from sourceParam, source 1 shows the regen label, and any other source writes a plus
 * sign and the amount straight to the damage label.
 */
using System.Collections.Generic;

public class UnitHealSkill : UnitTextEffectSkill
{
	private HealthObject _healthObject;

	public override FairyGUI.GComponent parentNode
	{
		get { return unit.node.parent; }
	}

	public override string effectKey
	{
		get { return "eft_book_2"; }
	}

	public override string effectAni
	{
		get { return "book1"; }
	}

	public override float effectScale
	{
		get { return 1f; }
	}

	public override bool loop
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
	}

	protected override void updateDamageNode()
	{
		base.updateDamageNode();
		damageNode.page.selectedPage = "heal";
		if (_healthObject.source == 2)
		{
			int weaponId = _healthObject.sourceParam;
			UnityEngine.Debug.Log("weaponId " + weaponId);
			// Ceil rounds up, so 12.3 becomes 13 before formatting.
			string txt = Common.LocalizedStringForKey("(吸血)+") + _healthObject.realChange.Ceil().toMPLString();
			damageNode.showText(txt, weaponId);
		}
		else if (_healthObject.source == 1)
		{
			string txt = Common.LocalizedStringForKey("回血+") + _healthObject.realChange.Ceil().toMPLString();
			damageNode.showText(txt);
		}
		else
		{
			string txt = "+" + _healthObject.realChange.Ceil().toMPLString();
			damageNode.damageNode.damageLabel.text = txt;
		}
	}
}
