/*
 * Builds the text for one dialogue option of an adventure. It holds the option's config, the
 * adventure config, the shared TaskAdventureUIData and a result keyword, and getDesc fills the
 * adventure's Content template with cost and count values. TaskAdventureUIData creates these
 * objects and calls either setInputReward or setTotalRewardCost before the text is read, so which
 * setter ran decides the wording.
 */
using System;
using System.Linq;
using System.Text;

 public class TaskAdventureDialogueContentData {
	public EducationData educationData{ get; private set; }

	public TaskAdventureConfig adventureConfig{ get; private set; }
	public TaskAdventureDialogueConfig config{ get; private set; }
	public TaskAdventureUIData uiData{ get; private set; }
	public ObjectKeyCount inputReward{ get; private set; }
	public ObjectKeyCount totalReward{ get; private set; }
	public ObjectKeyCount totalCost{ get; private set; }
	public int totalCount{ get; private set; }
	/// <summary>
	/// Public and writable so that TaskAdventureUIData can turn a gambling option into "over" after
	/// construction.
	/// </summary>
	public string result;

	public string title
	{
		// The adventure's own Title wins, and the dialogue option's Title is used only when the
		// adventure's Title is empty.
		get { return !string.IsNullOrEmpty(adventureConfig.Title) ? adventureConfig.Title : config.Title; }
	}

	public TaskAdventureDialogueContentData(EducationData educationData, TaskAdventureConfig adventureConfig, TaskAdventureDialogueConfig config, TaskAdventureUIData uiData, string result) {
		this.educationData = educationData;
		this.adventureConfig = adventureConfig;
		this.config = config;
		this.uiData = uiData;
		this.result = result;
	}

	public void setInputReward(ObjectKeyCount reward) {
		inputReward = reward;
	}

	public void setTotalRewardCost(ObjectKeyCount reward, ObjectKeyCount cost, int totalCount) {
		totalReward = reward;
		totalCost = cost;
		this.totalCount = totalCount;
	}

	public string getDesc() {
		StringBuilder stringBuilder = new StringBuilder();
		// For an "over" option with an input reward, reloadDesc receives a null cost and appends
		// nothing. Only the totals case adds the content line here.
		if (result == "over") {
			if (inputReward != null) {
				reloadDesc(stringBuilder, null);
			} else if (totalReward != null) {
				reloadDesc(stringBuilder, totalCost);
			}
		} else {
			ObjectKeyCount _cost = uiData.getCostObjectKeyCount(config);
			ObjectKeyCount _reward = uiData.getRewardObjectKeyCount(config);
			// Gambling options first add a line with the reward count and item title for a right
			// guess and the count for a wrong guess. Both come from the tables at the current
			// gamblingIndex.
			if (uiData.taskData.config.category == "gambling")
			{
			ObjectKeyCount _reward1 = uiData.getRewardObjectKeyCount1(config);
			        stringBuilder.Append(string.Format("事件奖励: 猜对{0}{1},猜错{2}", ObjectConvert.toMPString(_reward.Count),
                    Common.LocalizedStringForKey(_reward.ObjectConfig.Title),
                    ObjectConvert.toMPString(_reward1.Count)));
                reloadDesc(stringBuilder, _cost);
			} else {
                reloadDesc(stringBuilder, _cost);
            }
		}

		return stringBuilder.ToString();
	}

	private void reloadDesc(StringBuilder stringBuilder, ObjectKeyCount cost) {
		if (cost != null) {
			string str = Common.LocalizedStringForKey(cost.ObjectConfig.Title);
			stringBuilder.Append(Common.LocalizedStringForKey("事件内容: "));
			// Template arguments are {0} the cost count and {1} the cost item title. On the totals
			// page, gambling adds {2} rounds played and {3} wins, so 2 wins and 1 loss give 3 and
			// 2; other categories add {2} totalCount.
			if (result == "over" && totalReward != null) {
				if (uiData.taskData.config.category == "gambling"){
					stringBuilder.AppendFormat(Common.LocalizedStringForKey(adventureConfig.Content), ObjectConvert.toMPString(cost.Count), str, uiData.gamblingSuccCount + uiData.gamblingFailCount, uiData.gamblingSuccCount);
				} else {
					stringBuilder.AppendFormat(Common.LocalizedStringForKey(adventureConfig.Content), ObjectConvert.toMPString(cost.Count), str, ObjectConvert.toMPString(totalCount));
				}
			} else {
				stringBuilder.AppendFormat(Common.LocalizedStringForKey(adventureConfig.Content), ObjectConvert.toMPString(cost.Count), str);
			}
		}
	}
}
