/*
 * Shows a travel adventure popup built from a TravelAdventureConfig: its description, two choice
 * buttons taken from the first two dialogue entries, and a reward list. Picking a choice stores it
 * in _selectConfig, loads that choice's rewards if it has any, switches the status page to
 * "reward" or "noReward" and may replace the description. The reward list's renderer is set in
 * OnInit but its rows are only created once a choice sets numItems, so itemRenderer always reads
 * the _rewardList of the latest choice. The "继续历练" button closes without claiming, while the
 * "领取奖励" button claims the chosen dialogue's reward and then closes.
 */
using System.Collections.Generic;
using FairyGUI;
using TravelUI;

public class TravelAdventureWindow : PopupWindow<TravelAdventureMainNode>
{
    /// <summary>
    /// Loads the "TravelUI" package for this window; Dispose removes it before base disposal.
    /// </summary>
    private BaseUISource _uiSource;
    private TravelData _travelData;
    private TravelAdventureConfig _travelAdventureConfig;

    /// <summary>
    /// Stays null until a choice button is pressed; btn4Event only claims a reward when it is set.
    /// </summary>
    private TravelAdventureDialogueConfig _selectConfig;
    /// <summary>
    /// Filled by the choice handlers and read by index in itemRenderer; a later choice replaces it.
    /// </summary>
    private List<ObjectKeyCount> _rewardList;

    /// <summary>
    /// The config's dialogueList must hold at least two entries, because OnInit reads indexes 0 and
    /// 1 directly.
    /// </summary>
    public TravelAdventureWindow(TravelData travelData, TravelAdventureConfig travelAdventureConfig)
    {
        _uiSource = new BaseUISource(true, new string[]
        {
            "TravelUI"
        });
        AddUISource(_uiSource);
        PackageName = "TravelUI";
        ResourceName = "TravelAdventureMainNode";
        _travelData = travelData;
        _travelAdventureConfig = travelAdventureConfig;
    }

    public override void Dispose()
    {
        _uiSource.RemovePackage();
        base.Dispose();
    }

    protected override void OnInit()
    {
        base.OnInit();

        var mainNode = this.mainNode.adapterNode.mainNode;
        mainNode.titleLabel.text = Common.LocalizedStringForKey("奇遇");

        // desc ..
        mainNode.descNode.descLabel.text = Common.LocalizedStringForKey(_travelAdventureConfig.desc);

        // reward ..
        mainNode.getNode.rewardTitleLabel.text = Common.LocalizedStringForKey("获得");
        // No rows exist yet; numItems is set only by btn1Event or btn2Event.
        mainNode.getNode.rewardList.itemRenderer = itemRenderer;

        var dialogueConfig1 = _travelAdventureConfig.dialogueList[0];
        mainNode.btn1.GetChild("titleLabel").text = Common.LocalizedStringForKey(dialogueConfig1.title);
        mainNode.btn1.onClick.Add(btn1Event);

        var dialogueConfig2 = _travelAdventureConfig.dialogueList[1];
        mainNode.btn2.GetChild("titleLabel").text = Common.LocalizedStringForKey(dialogueConfig2.title);
        mainNode.btn2.onClick.Add(btn2Event);

        // The window starts on the "normal" page; the choice handlers switch it to "reward" or
        // "noReward".
        mainNode.status.selectedPage = "normal";

        mainNode.btn3.onClick.Add(btn3Event);
        mainNode.btn3.GetChild("titleLabel").text = Common.LocalizedStringForKey("继续历练");

        mainNode.btn4.onClick.Add(btn4Event);
        mainNode.btn4.GetChild("titleLabel").text = Common.LocalizedStringForKey("领取奖励");
    }

    /// <summary>
    /// Fills one reward row. The two resource keys get fixed localization keys for their titles,
    /// and every other key uses its object config title; the icon comes from the object config in
    /// every case, so each reward key needs an object config.
    /// </summary>
    private void itemRenderer(int index, GObject obj)
    {
        var node = obj as TravelAdventureRewardNode;
        var item = ListConvert.objectValue(_rewardList, index);
        var object_config = ConfigHandler<ObjectDataHandler>.Instance.GetObjectConfig(item.Key);

        if (item.Key == "resourceGold")
        {
            node.titleLabel.text = Common.LocalizedStringForKey("金币");
        }
        else if (item.Key == "resourceGoodEvil")
        {
            node.titleLabel.text = Common.LocalizedStringForKey("善恶值");
        }
        else
        {
            node.titleLabel.text = Common.LocalizedStringForKey(object_config.Title);
        }
        node.iconNode.url = object_config.FullShowUrl;
        // The count is shown through ObjectConvert.toMPString rather than as a raw integer.
        node.countLabel.text = ObjectConvert.toMPString(item.Count);
    }

    /// <summary>
    /// Selects dialogue 0. For example, if it has a reward whose list holds 3 entries, numItems
    /// becomes 3 and itemRenderer runs for indexes 0 to 2 before the page switches to "reward".
    /// </summary>
    private void btn1Event()
    {
        var mainNode = this.mainNode.adapterNode.mainNode;
        _selectConfig = _travelAdventureConfig.dialogueList[0];
        if (_selectConfig.hadReward)
        {
            _rewardList = ConfigHandler<RewardDataHandler>.Instance.GetRewardList(_selectConfig.rewardId);
            mainNode.getNode.rewardList.numItems = _rewardList.Count;

            mainNode.status.selectedPage = "reward";
        }
        else
        {
            mainNode.status.selectedPage = "noReward";
        }

        // An empty description leaves the text that is already shown.
        if (_selectConfig.desc != string.Empty)
        {
            mainNode.descNode.descLabel.text = Common.LocalizedStringForKey(_selectConfig.desc);
        }
    }

    /// <summary>
    /// Same flow as btn1Event for dialogue 1; pressing the other button later overwrites
    /// _selectConfig and the reward list.
    /// </summary>
    private void btn2Event()
    {
        var mainNode = this.mainNode.adapterNode.mainNode;
        _selectConfig = _travelAdventureConfig.dialogueList[1];
        if (_selectConfig.hadReward)
        {
            _rewardList = ConfigHandler<RewardDataHandler>.Instance.GetRewardList(_selectConfig.rewardId);
            mainNode.getNode.rewardList.numItems = _rewardList.Count;

            mainNode.status.selectedPage = "reward";
        }
        else
        {
            mainNode.status.selectedPage = "noReward";
        }

        if (_selectConfig.desc != string.Empty)
        {
            mainNode.descNode.descLabel.text = Common.LocalizedStringForKey(_selectConfig.desc);
        }
    }

    private void btn3Event()
    {
        CloseBtnEvent();
    }

    /// <summary>
    /// Claims with the flag set to false, and only after a choice has been made; the window closes
    /// either way.
    /// </summary>
    private void btn4Event()
    {
        if (_selectConfig != null)
        {
            educationData.getTravelAdventureReward(_selectConfig, false);
        }
        CloseBtnEvent();
    }

    private void btn5Event()
    {
        if (_selectConfig == null)
        {
            CloseBtnEvent();
            return;
        }
    }

    /// <summary>
    /// On success it claims with the flag set to true and closes; on failure the window stays open.
    /// </summary>
    private void playRewardedVideoRet(bool ret)
    {
        if (ret)
        {
            educationData.getTravelAdventureReward(_selectConfig, true);
            CloseBtnEvent();
        }
    }
}
