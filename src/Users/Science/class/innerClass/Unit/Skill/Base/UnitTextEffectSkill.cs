/*
 * Shows a pooled damage-number node above its unit for at least 0.8 seconds and moves it whenever
 * the unit's head UI changes. When stopped, it gives the node back to the pool.
 */
using UnityEngine;
using TestUI;
using EducationUI;
using FairyGUI;

public class UnitTextEffectSkill : UnitEffectSkill
{
    protected DamageNode damageNode { get; private set; }

    public override void startWithUnit(Unit unit)
    {
        base.startWithUnit(unit);
        // The subscription is undone in stop before the node is returned, so head UI changes no
        // longer reach this skill.
        healthUnit.changeHeadUIEvent += onChangeHeadUI;
        damageNode = mainNode.popDamageNode();
        damageNode.page.selectedIndex = 0;
        damageNode.hadIcon.selectedIndex = 0;
        mainNode.numberLayer.AddChild(damageNode);
        damageNode.scale = Vector2.one;
        damageNode.SetPivot(0.5f, 0.5f, true);
        // This call is virtual, so a subclass override runs here after the node has been reset to
        // scale one with a centred pivot.
        updateDamageNode();
        damageNode.visible = !TestNode.HideEffectInBattle;
        // Raises any shorter delay to 0.8, so 0.5 becomes 0.8, while longer delays stay as they
        // are.
        _delay = Mathf.Max(_delay, 0.8f);
    }

    protected override void updateByNormalOver(float dt)
    {
        base.updateByNormalOver(dt);
        _currentDelay += dt;
        if (_currentDelay >= _delay)
        {
            _normalOver = true;
        }
    }

    public override void stop()
    {
        healthUnit.changeHeadUIEvent -= onChangeHeadUI;
        mainNode.pushDamageNode(damageNode);
        damageNode = null;
        base.stop();
    }

    protected virtual void updateDamageNode()
    {
        // Places the node above the unit by its height plus head UI height: a unit at (100, 300)
        // with height 80 and head UI 20 gives (100, 200).
        damageNode.xy = unit.node.xy - new Vector2(0, unit.node.height + healthUnit.headUIHeight);
    }

    void onChangeHeadUI()
    {
        updateDamageNode();
    }
}
