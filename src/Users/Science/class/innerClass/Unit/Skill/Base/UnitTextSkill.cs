/*
 * Text popup skill that sets the damage node's text, scale, animation speed, page and weapon id
 * from its parameters and plays its animation. It reports no effect.
 */
using System.Collections.Generic;
using UnityEngine;

public class UnitTextSkill : UnitTextEffectSkill
{
    public override bool containEffect
    {
        get
        {
            return false;
        }
    }

    string _text;
    float _timeScale;
    float _scale;
    string _type;
    int _weaponId;

    public override void initialize(Dictionary<string, object> parameters)
    {
        base.initialize(parameters);
        // Missing keys fall back to null text and type, a time scale and scale of 1, and weapon id
        // 0.
        _text = DictionaryConvert.stringValue(parameters, "text", null);
        _timeScale = DictionaryConvert.floatValue(parameters, "timeScale", 1f);
        _scale = DictionaryConvert.floatValue(parameters, "scale", 1f);
        _type = DictionaryConvert.stringValue(parameters, "type", null);
        _weaponId = DictionaryConvert.intValue(parameters, "weaponId", 0);
    }

    public override void startWithUnit(Unit unit)
    {
        base.startWithUnit(unit);
        damageNode.ani.Play();
    }

    protected override void updateDamageNode()
    {
        base.updateDamageNode();
        // This replaces the scale of one that the base start sets, and it is applied again
        // whenever the head UI changes.
        damageNode.scale = _scale * Vector2.one;
        damageNode.ani.timeScale = _timeScale;
        damageNode.page.selectedPage = _type;
        damageNode.showText(_text, _weaponId);
    }
}
