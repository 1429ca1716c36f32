/*
 * Drives an adventure dialogue. It steps an index through the adventures of a
 * TaskAdventureListConfig, builds the option objects for the current adventure, and applies each
 * chosen option's cost and reward to EducationData while keeping running totals. For the
 * "gambling" category it adds a dice round: getDesc rolls when the description carries the betting
 * prompt, addResult compares the chosen option's localized title with the rolled label, and costs
 * and rewards come from tables indexed by gamblingIndex. reloadAdventureList or
 * reloadExitAdventureList has to run first, because nearly every member reads adventureListConfig.
 */
using System;
using System.Collections.Generic;
using Google.Protobuf.Collections;
using pb = global::Google.Protobuf;
using UnityEngine;

public class TaskAdventureUIData {
	public EducationData educationData{ get; private set; }

	public TaskAdventureListConfig adventureListConfig{ get; private set; }
	public int adventureIndex{ get; private set; }
	public TaskAdventureConfig currentAdventure {
		// Clamps to the last adventure. With 4 adventures and an index of 6, this reads List[3].
		get { return adventureListConfig.List[Mathf.Min(adventureIndex, adventureListConfig.List.Count - 1)]; }
	}

	public TaskCategoryData categoryData{ get; private set; }

	public TaskData taskData{ get; private set; }

	public ObjectKeyCount totalReward{ get; private set; }

	public ObjectKeyCount totalCost{ get; private set; }

	public int totalCount{ get; private set; }

	public ObjectKeyCount inputReward{ get; private set; }

	public List<TaskAdventureDialogueContentData> dialogueContentDatas{ get; private set; }

	public bool isOver {
		// True on the last adventure or beyond it. With 4 adventures, that means an index of 3 or
		// more.
		get { return adventureIndex >= adventureListConfig.List.Count - 1; }
	}
	public TaskRewardConfig rewardConfig { get; private set; }
	public TaskRewardConfig costConfig { get; private set; }
	public int gamblingIndex { get; private set; }
	public string gamblingResult { get; private set; }
	public string gamblingResultString { get; private set; }
	public int gamblingSuccCount { get; private set; }
	public int gamblingFailCount { get; private set; }
	public string gamblingKey { get; private set; }
	public bool gamblingDirty { get; private set; }
	public bool gamblingIsSucc { get; private set; }

	public TaskAdventureUIData(EducationData educationData, TaskCategoryData categoryData, TaskData taskData) {
		this.educationData = educationData;
		dialogueContentDatas = new List<TaskAdventureDialogueContentData>();
		this.categoryData = categoryData;

		this.taskData = taskData;
		totalCount = 0;
	}

	private void loadGamblingConfig() {
		if (this.taskData.config.category == "gambling") {
			// Gambling reward and cost tables come from the first dialogue of the first adventure.
			// Every later round indexes into these same tables through gamblingIndex.
			var dialogueConfig = adventureListConfig.List[0].Dialogues[0];
			rewardConfig = this.educationData.taskDataRoot.taskReward(dialogueConfig.RewardId);
			costConfig = this.educationData.taskDataRoot.taskCost(dialogueConfig.CostId);
		}
	}

	public void reloadAdventureList(TaskAdventureListConfig adventureListConfig) {
		this.adventureListConfig = adventureListConfig;
		// Resumes at the adventure matching the task's current count, rounded to the nearest
		// integer. A count of 2 starts at index 2.
		adventureIndex = Mathf.RoundToInt((float)taskData.currentCount);
		loadGamblingConfig();
	}

	public void reloadExitAdventureList(TaskAdventureListConfig adventureListConfig) {
		this.adventureListConfig = adventureListConfig;
		// Restarts at the first adventure and, unlike reloadAdventureList, loads no gambling
		// tables.
		adventureIndex = 0;
	}

	public string getDesc() {
		var desc = currentAdventure.Desc;
		if (taskData.config.category == "gambling") {
			// A description containing the first marker text rolls new dice. One containing the
			// second marker text advances gamblingIndex and fills {0} with the rolled label, {1}
			// with the dice faces and {2} with the right or wrong label set by addResult. The
			// index rises on every such call, so reading the same description twice moves two
			// table entries.
			if (desc.Contains("买大还是买小")) {
				getGamblingResult();
			} else if (desc.Contains("你买了")) {
				gamblingIndex++;
				desc = string.Format(desc, gamblingResult, gamblingResultString, gamblingKey);
			}
		}
		return desc;
	}

	public void prev() {
		adventureIndex = Mathf.Max(0, adventureIndex - 1);
	}

	public void next() {
		adventureIndex = Mathf.Min(adventureListConfig.List.Count - 1, adventureIndex + 1);
	}

	public void addReward(ObjectKeyCount reward) {
		inputReward = reward;
		if (totalReward == null) {
			totalReward = new ObjectKeyCount(reward);
		} else {
			// Counts are summed onto the item of the first reward. Rewards of 5 and then 3 give a
			// total of 8, and totalCount counts calls rather than items.
			totalReward.Count += reward.Count;
		}
		totalCount++;
	}

	public void addCost(ObjectKeyCount cost) {
		if (totalCost == null) {
			totalCost = new ObjectKeyCount(cost);
		} else {
			totalCost.Count += cost.Count;
		}
	}

	public void addResult(TaskAdventureDialogueConfig config) {
		if (taskData.config.category == "gambling") {
			// gamblingDirty is set only by a roll and cleared below, so each roll is settled at
			// most once.
			if (gamblingDirty) {
				if (Common.LocalizedStringForKey(config.Title) == gamblingResult)  {
					gamblingSuccCount++;
					gamblingKey = Common.LocalizedStringForKey("对");
					gamblingIsSucc = true;
				} else {
					gamblingFailCount++;
					gamblingKey = Common.LocalizedStringForKey("错");
					gamblingIsSucc = false;
				}
				// Every settled round pays the cost. A right guess then grants from keyCounts, and
				// a wrong guess grants from keyCounts1.
				ObjectKeyCount cost = getCostObjectKeyCount(config);
				addCost(cost);
				educationData.claimCost(cost, "奇遇任务花费");
				if (gamblingIsSucc) {
					ObjectKeyCount r = getRewardObjectKeyCount(config);
					addReward(r);
					educationData.claimReward(r, "奇遇任务获得");
				} else {
					ObjectKeyCount r = getRewardObjectKeyCount1(config);
					addReward(r);
					educationData.claimReward(r, "奇遇任务获得");
				}
				gamblingDirty = false;
			}
		} else {
			// Outside gambling, a positive CostId charges and a positive RewardId grants. Only a
			// rewarded option updates task progress, and it ends the task group once the task
			// reports complete.
			if (config.CostId > 0) {
				ObjectKeyCount cost = getCostObjectKeyCount(config);
				addCost(cost);
				educationData.claimCost(cost, "奇遇任务花费");
			}
			if (config.RewardId > 0) {
				ObjectKeyCount reward = getRewardObjectKeyCount(config);
				addReward(reward);
				educationData.claimReward(reward, "奇遇任务获得");
				educationData.updateTask(taskData, taskData.config.type);
				if (taskData.complete) {
					educationData.endTask(categoryData, categoryData.beginTaskGroupData);
				}
			}
		}
	}

	public RepeatedField<TaskAdventureDialogueConfig> getCurrentAdventureDialogues() {
		var dialogues = new RepeatedField<TaskAdventureDialogueConfig>();
		foreach (var item in currentAdventure.Dialogues) {
			// Leaves out the option whose Title holds the marker text once gamblingIndex reaches
			// the number of reward entries. With 3 entries, it is hidden from gamblingIndex 3
			// onward.
			if (taskData.config.category == "gambling" && item.Title.Contains("再来一把") && gamblingIndex >= rewardConfig.keyCounts.Count) {
			} else {
				dialogues.Add(item);
			}
		}
		return dialogues;
	}

	public List<TaskAdventureDialogueContentData> getAdventureDialogueContentData() {
		dialogueContentDatas.Clear();
		foreach (var config in getCurrentAdventureDialogues()) {
			TaskAdventureDialogueContentData taskAdventureDialogueContentData = null;
			// "over" options (including an empty Result) appear only after some reward has been
			// given, with totals on the last adventure and the latest reward before it. "next" and
			// "prev" always appear, and any other result is left out.
			if (config.result == "over" && inputReward != null) {
				taskAdventureDialogueContentData = new TaskAdventureDialogueContentData(educationData, currentAdventure,
					config, this, config.result);
				if (isOver) {
					taskAdventureDialogueContentData.setTotalRewardCost(totalReward, totalCost, totalCount);
				} else {
					taskAdventureDialogueContentData.setInputReward(inputReward);
				}
			} else if (config.result == "next" || config.result == "prev") {
				taskAdventureDialogueContentData = new TaskAdventureDialogueContentData(educationData, currentAdventure, config, this, config.result);
			}
			if (taskAdventureDialogueContentData != null) {
				dialogueContentDatas.Add(taskAdventureDialogueContentData);
			}
		}

		if (taskData.config.category == "gambling") {
			if (currentAdventure.Desc.Contains("买大还是买小")) {
				// On the betting prompt, only the first built option is kept.
				dialogueContentDatas.RemoveRange(1, dialogueContentDatas.Count - 1);
			} else if (currentAdventure.Desc.Contains("你买了")) {
				// On the outcome page, the first option becomes "over" and carries the latest
				// reward.
				dialogueContentDatas[0].result = "over";
				dialogueContentDatas[0].setInputReward(inputReward);
			}
		}

		return dialogueContentDatas;
	}

	public ObjectKeyCount getRewardObjectKeyCount(TaskAdventureDialogueConfig config) {
		if (taskData.config.category == "gambling") {
			// Clamping keeps the index inside the table. With 3 entries, a gamblingIndex of 5
			// reads entry 2.
			return rewardConfig.keyCounts[ Mathf.Clamp (gamblingIndex, 0, rewardConfig.keyCounts.Count - 1)];
		} else {
			return educationData.taskDataRoot.taskReward(config.RewardId).keyCount;
		}
	}

	public ObjectKeyCount getRewardObjectKeyCount1(TaskAdventureDialogueConfig config) {
		if (taskData.config.category == "gambling") {
			return rewardConfig.keyCounts1[ Mathf.Clamp (gamblingIndex, 0, rewardConfig.keyCounts1.Count - 1)];
		} else {
			return educationData.taskDataRoot.taskReward(config.RewardId).keyCount;
		}
	}

	public ObjectKeyCount getCostObjectKeyCount(TaskAdventureDialogueConfig config) {
		if (taskData.config.category == "gambling") {
			return costConfig.keyCounts[Mathf.Clamp (gamblingIndex, 0, costConfig.keyCounts.Count - 1)];
		} else {
			return educationData.taskDataRoot.taskCost(config.CostId).keyCount;
		}
	}

	private void getGamblingResult() {
		gamblingResultString = string.Empty;
		int num = 0;
		// Draws three values of toCCRandomIndex(6) + 1 and joins them with the separator. Draws of
		// 4, 5 and 3 give the string "4、5、3" and a sum of 12. Since 12 > 10, the first label is
		// chosen, while a sum of 10 or less picks the second.
		for (int i = 0; i < 3; i++) {
			var n = IntConvert.toCCRandomIndex(6) + 1;
			num += n;
			gamblingResultString += n;
			if (i == 2) {
				break;
			}
			gamblingResultString += "、";
		}
		if (num > 10)
		{
			gamblingResult = Common.LocalizedStringForKey("大");
		}
		else
		{
			gamblingResult = Common.LocalizedStringForKey("小");
		}
		gamblingDirty = true;
	}
}
