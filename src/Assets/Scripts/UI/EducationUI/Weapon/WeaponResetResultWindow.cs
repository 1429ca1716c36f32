using System.Collections.Generic;
using FairyGUI;
using GameEducationUI;

/// <summary>
/// 重铸结果：打开时新值尚未写入武器，显示时已写入
/// </summary>
public class WeaponResetResultWindow : PopupWindow<WeaponResetResultMainNode>
{
    private BaseUISource _uiSource;
    private WeaponInstanceData _weaponInstanceData;
    private Dictionary<string, WeaponRecastBaseResultObject> _baseResult;
    private Dictionary<int, WeaponRecastSkillResultObject> _skillResult;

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
        bool success = _baseResult != null ? _weaponInstanceData.successRecastBase(_baseResult) : _weaponInstanceData.successRecastSkill(_skillResult);
        node.status.selectedPage = success ? "success" : "fail";
        node.titleLabel.text = success ? Common.LocalizedStringForKey("重铸成功") : Common.LocalizedStringForKey("重铸失败");
        node.nameLabel.text = Common.LocalizedStringForKey(_weaponInstanceData.config.objectConfig.Title);
        (node.iconNode as EducationUI.WeaponIconNode).reload(_weaponInstanceData.config);

        List<ObjectKeyCount> costList = _baseResult != null ? _weaponInstanceData.config.recastBaseCost : _weaponInstanceData.config.recastSkillCost;
        node.costNode.visible = costList.Count > 0;
        if (costList.Count > 0)
        {
            ObjectConfig costConfig = costList[0].ObjectConfig;
            node.costNode.iconNode.url = costConfig.Url;
            node.costNode.countLabel.text = ObjectConvert.toMPString(costList[0].Count);
        }
        node.okBtn.title = Common.LocalizedStringForKey("确定");
        node.okBtn.onClick.Add(CloseBtnEvent);
        node.adBtn.title = Common.LocalizedStringForKey("免费重铸");
        node.adBtn.onClick.Add(adBtnEvent);
    }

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

    private void adBtnEvent()
    {
        TransferManager.gt_ad_button_click("重铸", "recastweapon");
        bool isSuccess = educationNode.playRewardedVideoAd("recastweapon", "ad_recastweapon_click_button", playAdsResult);
        TransferManager.gt_ad_show("重铸", "recastweapon", isSuccess);
    }

    private void playAdsResult(bool result)
    {
        TransferManager.gt_ad_show_end("重铸", "recastweapon", result);
        if (!result)
        {
            return;
        }
        CloseBtnEvent();
        if (_baseResult != null)
        {
            var array = educationData.tryRecastWeaponBase(_weaponInstanceData);
            var window = new WeaponResetResultWindow(_weaponInstanceData, array, null);
            SingletonData<PopupManager>.Instance.ShowWindow(window);
            educationData.recastWeaponBase(_weaponInstanceData, array);
        }
        else
        {
            var array = educationData.tryRecastWeaponSkill(_weaponInstanceData);
            var window = new WeaponResetResultWindow(_weaponInstanceData, null, array);
            SingletonData<PopupManager>.Instance.ShowWindow(window);
            educationData.recastWeaponSkill(_weaponInstanceData, array);
        }
    }
}
