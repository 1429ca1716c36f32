/*
 * Shows the recast popup for one weapon instance. The property panel always reloads with
 * WeaponRecastType.property. The ability panel shows and reloads with WeaponRecastType.skill only
 * when the instance has recast skill data.
 */
using FairyGUI;
using GameEducationUI;

/// <summary>
/// 武器重铸：属性重铸和能力重铸
/// </summary>
public class WeaponResetWindow : PopupWindow<WeaponResetMainNode>
{
    private BaseUISource _uiSource;
    private WeaponInstanceData _weaponInstanceData;

    public WeaponResetWindow(WeaponInstanceData weaponInstanceData)
    {
        _uiSource = new BaseUISource(true, new string[]
        {
            "GameEducationUI"
        });
        AddUISource(_uiSource);
        PackageName = "GameEducationUI";
        ResourceName = "WeaponResetMainNode";
        _weaponInstanceData = weaponInstanceData;
    }

    public override void Dispose()
    {
        _uiSource.RemovePackage();
        base.Dispose();
    }

    protected override void OnInit()
    {
        base.OnInit();

        WeaponResetNode node = mainNode.adapterNode.mainNode;
        node.titleLabel.text = Common.LocalizedStringForKey("重铸");
        node.propertyNode.reload(educationData, _weaponInstanceData, WeaponRecastType.property);
        // Visibility doubles as the condition, so the skill panel is never reloaded for a weapon
        // without recast skill data.
        node.abilityNode.visible = _weaponInstanceData.recastSkillData != null;
        if (node.abilityNode.visible)
        {
            node.abilityNode.reload(educationData, _weaponInstanceData, WeaponRecastType.skill);
        }
    }
}
