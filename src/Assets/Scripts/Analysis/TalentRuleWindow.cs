/*
 * Shows a rules popup with a localized description and uses adsBtn, titled with the localized
 * confirm text, as a second close button.
 */
using FairyGUI;
using UnityEngine;
using GameEducationUI;

public class TalentRuleWindow : PopupWindow<TalentRulesMainNode>
{
    private BaseUISource _uiSource;

    public TalentRuleWindow() : base()
    {
        _uiSource = new BaseUISource(true, "GameEducationUI");
        this.AddUISource(_uiSource);

        this.PackageName = "GameEducationUI";
        this.ResourceName = "TalentRulesMainNode";

        this.ProhibitAppQuit = false;
    }

    public override void Dispose()
    {
        _uiSource.RemovePackage();
        base.Dispose();
    }

    protected override void OnInit()
    {
        base.OnInit();
        this.mainNode.adapterNode.mainNode.descNode.descLabel.text = Common.LocalizedStringForKey("武功的规则描述");
        this.mainNode.adapterNode.mainNode.adsBtn.onClick.Add(this.CloseBtnEvent);
        (this.mainNode.adapterNode.mainNode.adsBtn as GButton).GetChild("titleLabel").text = Common.LocalizedStringForKey("确定");
    }

    /// <summary>
    /// Only forwards to the base close; adsBtn is wired to this override.
    /// </summary>
    public override void CloseBtnEvent()
    {
        base.CloseBtnEvent();
    }
}
