/*
 * Shows one talent passed to the constructor: its localized title, level, icon and a description
 * picked by talent id. OnInit fills the view once, so later changes to that TalentData are not
 * shown.
 */
using FairyGUI;
using UnityEngine;
using TalentUI;

public class TalentInfoWindow : PopupWindow<TalentInfoMainNode>
{
    private BaseUISource _uiSource;

    private TalentData _talentData;
    public TalentInfoWindow(TalentData talentData) : base()
    {
        _uiSource = new BaseUISource(true, "TalentUI");
        this.AddUISource(_uiSource);

        this.PackageName = "TalentUI";
        this.ResourceName = "TalentInfoMainNode";

        _talentData = talentData;
    }

    public override void Dispose()
    {
        _uiSource.RemovePackage();
        base.Dispose();
    }

    protected override void OnInit()
    {
        base.OnInit();
        reloadRetView(_talentData);
    }

    void reloadRetView(TalentData talentData)
    {
        var node = this.mainNode.adapterNode.mainNode;
        node.titleLabel.text = Common.LocalizedStringForKey(talentData.config.title);
        node.levelLabel.text = string.Format(Common.LocalizedStringForKey("Lv.{0}"), talentData.level);
        // Builds the icon URL from the config's iconId; for example, iconId 3 gives TalentIcon3 in
        // the EducationUI package.
        node.iconNode.url = string.Format("ui://EducationUI/TalentIcon{0}", talentData.config.iconId);

        int addEffect = 0;
        string descContent = string.Empty;
        // Ids 1 to 4 put the current level value, cast to int and so truncated, into a localized
        // template; id 5 uses a fixed text, and any other id leaves the description empty.
        // Example: id 2 with value 12.7 shows the attack template with 12.
        if (talentData.id == 2)
        {
            addEffect = (int)talentData.getCurrentLevelValue();
            descContent = string.Format(Common.LocalizedStringForKey("攻击力提升{0}"), addEffect);
        }
        else if (talentData.id == 1)
        {
            addEffect = (int)talentData.getCurrentLevelValue();
            descContent = string.Format(Common.LocalizedStringForKey("血量上限提升{0}"), addEffect);
        }
        else if (talentData.id == 3)
        {
            addEffect = (int)talentData.getCurrentLevelValue();
            descContent = string.Format(Common.LocalizedStringForKey("受到伤害降低{0}"), addEffect);
        }
        else if (talentData.id == 4)
        {
            addEffect = (int)talentData.getCurrentLevelValue();
            descContent = string.Format(Common.LocalizedStringForKey("战斗内升级时恢复血量{0}"), addEffect);
        }
        else if (talentData.id == 5)
        {
            addEffect = (int)talentData.getCurrentLevelValue();
            descContent = Common.LocalizedStringForKey("开局额外获得1次秘籍选择的机会");
        }
        node.getDescLabel.text = descContent;
    }
}
