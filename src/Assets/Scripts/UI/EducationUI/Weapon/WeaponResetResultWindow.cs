/*
 * Shows the outcome of one weapon recast, either of base stats or of a skill, and offers a paid
 * rollback. The constructor snapshots the instance into a WeaponRecastData and asks it whether the
 * result counts as success. OnInit fills the header, the icon and the rollback cost. OnShown fills
 * the stat or skill text from the instance as it is at display time. rollbackEvent hands the
 * snapshot to educationData and closes the window on success.
 */
using System.Collections.Generic;
using FairyGUI;
using GameEducationUI;

/// <summary>
/// 重铸结果：构造时新值尚未写入武器，记下重铸前的数值(可付还原消耗还原)，显示时已写入
/// </summary>
public class WeaponResetResultWindow : PopupWindow<WeaponResetResultMainNode>
{
    private BaseUISource _uiSource;
    private WeaponInstanceData _weaponInstanceData;
    private Dictionary<string, WeaponRecastBaseResultObject> _baseResult;
    private Dictionary<int, WeaponRecastSkillResultObject> _skillResult;
    private WeaponRecastData _recastData;
    private bool _success;

    public WeaponResetResultWindow(WeaponInstanceData weaponInstanceData, Dictionary<string, WeaponRecastBaseResultObject> baseResult, Dictionary<int, WeaponRecastSkillResultObject> skillResult)
    {
        _uiSource = new BaseUISource(true, new string[]
        {
            "GameEducationUI"
        });
        AddUISource(_uiSource);
        PackageName = "GameEducationUI";
        ResourceName = "WeaponResetResultMainNode";
        _weaponInstanceData = weaponInstanceData;
        _baseResult = baseResult;
        _skillResult = skillResult;
        // The snapshot has to be taken here and not in OnInit, because it holds the pre-recast
        // values that rollbackEvent restores.
        _recastData = new WeaponRecastData(weaponInstanceData);
        // A non-null base result selects the property path; otherwise the skill result is judged.
        // Callers therefore pass exactly one of the two dictionaries.
        _success = _baseResult != null ? _weaponInstanceData.successRecastBase(_baseResult) : _weaponInstanceData.successRecastSkill(_skillResult);
    }

    public override void Dispose()
    {
        _uiSource.RemovePackage();
        base.Dispose();
    }

    protected override void OnInit()
    {
        base.OnInit();

        WeaponResetResultNode node = mainNode.adapterNode.mainNode;
        node.status.selectedPage = _success ? "success" : "fail";
        node.titleLabel.text = _success ? Common.LocalizedStringForKey("重铸成功") : Common.LocalizedStringForKey("重铸失败");
        node.nameLabel.text = Common.LocalizedStringForKey(_weaponInstanceData.config.objectConfig.Title);
        (node.iconNode as EducationUI.WeaponIconNode).reload(_weaponInstanceData.config);

        List<ObjectKeyCount> rollback = _weaponInstanceData.config.recast.rollback;
        // The cost node is hidden when the rollback list is empty. Only the first rollback entry
        // is shown.
        node.costNode.visible = rollback.Count > 0;
        if (rollback.Count > 0)
        {
            node.costNode.iconNode.url = rollback[0].ObjectConfig.Url;
            node.costNode.countLabel.text = ObjectConvert.toMPString(rollback[0].Count);
        }
        node.okBtn.title = Common.LocalizedStringForKey("确定");
        node.okBtn.onClick.Add(CloseBtnEvent);
        node.adBtn.title = Common.LocalizedStringForKey("还原");
        node.adBtn.onClick.Add(rollbackEvent);
    }

    /// <summary>
    /// The texts are filled here rather than in OnInit, so they show the recast values that are in
    /// place by display time.
    /// </summary>
    protected override void OnShown()
    {
        base.OnShown();

        WeaponResetResultNode node = mainNode.adapterNode.mainNode;
        if (_baseResult != null)
        {
            node.rateLabel.text = _weaponInstanceData.showRateText;
            node.rangeLabel.text = _weaponInstanceData.showRangeRateText;
        }
        else
        {
            node.rateLabel.text = _weaponInstanceData.recastSkillData.shortSkillDesc;
            node.rangeLabel.text = _weaponInstanceData.recastSkillData.rangeSkillDesc;
        }
    }

    private void rollbackEvent()
    {
        // A false result is shown as a gold shortage, and the window stays open. A true result
        // closes it.
        if (!educationData.rollbackRecastWeapon(_weaponInstanceData, _recastData))
        {
            educationNode.goldNotEnough();
            return;
        }
        CloseBtnEvent();
    }
}
