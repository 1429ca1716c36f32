/*
 * Tracks the per-player state of one mission. MissionStatus lists its states, and MissionData
 * moves from Lock to Unlock once a later chapter is reached, to Start on startMission, and back to
 * Unlock on stopMission. Times are absolute values on the NTPManger clock, so remaining time and
 * cooldown come from subtracting the current time. Chip rewards are rolled per chapter in
 * updateMissionChip, and reloadReward rebuilds them together with the config rewards into
 * rewardConfigs. toCacheData saves the fields that reloadDataByData reads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MissionStatus
{
	public const int None = 0;
	public const int Lock = 1;
	public const int Unlock = 2;
	public const int Start = 3;
}

public class MissionData : UnitSimpleData<MissionConfig>
{
	public const int maxMissionChapter = 10;

	public int id {
		get;
		private set;
	}

	/// <summary>
	/// Snapshots of isComplete and isCooldowning, taken in updateValue and reset by startMission
	/// and stopMission.
	/// </summary>
	public bool hasComplete;
	public bool hasCooldown;

	public int cooldown {
		get;
		private set;
	}

	public int currentCount {
		get;
		private set;
	}

	public int missionTime {
		get;
		private set;
	}

	public int status {
		get;
		private set;
	}

	/// <summary>
	/// With missionTime 1300 and a current time of 1200 this gives 100; once the end has passed it
	/// stays 0.
	/// </summary>
	public int remainTime {
		get {
			return Mathf.Max (0, this.missionTime - NTPManger.Instance.time);		
		}
	}

	public bool isComplete {
		get {
			return this.status == MissionStatus.Start && this.remainTime <= 0;
		}
	}

	public bool needCooldown {
		get {
			// A config cooldown of zero or less turns the completion limit off.
			if (this.config.cooldown <= 0) {
				return false;
			}
			return this.currentCount >= this.config.count;
		}
	}

	public bool isCooldowning {
		get {
			return this.cooldown > NTPManger.Instance.time;
		}
	}

	public int cooldownRemainTime {
		get {
			return Mathf.Max (0, this.cooldown - NTPManger.Instance.time);
		}
	}

	public int chapterId {
		get;
		private set;
	}

	public int rewardChapterId {
		get;
		private set;
	}

	public Dictionary<int,int>chips {
		get;
		private set;
	}

	public MissionChipConfig rewardConfig {
		get {
			return DictionaryConvert.objectValue (this.config.rewardChip, this.rewardChapterId, (MissionChipConfig)null);
		}
	}

	public List<ObjectKeyCount> rewardConfigs{
		get;
		private set;
	}

	public string title (int chapter)
	{
		// The chapter used is chapterId while the mission is running and the argument otherwise.
		// It is capped at maxMissionChapter, lowered by 2, and kept at least 1: chapter 5 gives 3,
		// chapter 2 gives 1, and chapter 14 gives 8.
		return string.Format ("门派{0}任务{1}",Mathf.Max (1, Mathf.Min ((this.status == MissionStatus.Start ? this.chapterId : chapter), maxMissionChapter) - 2),this.id);
	}

	public string desc (int chapter)
	{
		return string.Format ("门派{0}任务描述{1}",(Mathf.Max (1, Mathf.Min ((this.status == MissionStatus.Start ? this.chapterId : chapter), maxMissionChapter) - 2)),this.id);
	}

	protected override void reloadDataByData (Dictionary<string, object> parameters)
	{
		base.reloadDataByData (parameters);
		this.id = DictionaryConvert.intValue (parameters, "id", 0);
		this.missionTime = DictionaryConvert.intValue (parameters, "missionTime", 0);
		this.status = DictionaryConvert.intValue (parameters, "status", MissionStatus.None);
		this.currentCount = DictionaryConvert.intValue (parameters, "currentCount", 0);
		this.cooldown = DictionaryConvert.intValue (parameters, "cooldown", 0);
		this.chapterId = DictionaryConvert.intValue (parameters, "chapterId", 0);
		this.rewardChapterId = DictionaryConvert.intValue (parameters, "rewardChapterId", 0);
		this.chips = DictionaryConvert.intDictValue (parameters, "chips");
		// rewardConfigs starts empty here; updateValue fills it through reloadReward.
		this.rewardConfigs = new List<ObjectKeyCount> ();
	}

	protected override void reloadDataByConfig ()
	{
		base.reloadDataByConfig ();
		this.id = this.config.id;
		// Data built from config alone starts locked, with no count, cooldown, timer or chips.
		this.status = MissionStatus.Lock;
		this.currentCount = 0;
		this.cooldown = 0;
		this.missionTime = 0;
		this.chapterId = 0;
		this.chips = new Dictionary<int, int> ();
		this.rewardConfigs = new List<ObjectKeyCount> ();
	}

	protected override void updateValue ()
	{
		base.updateValue ();
		this.hasComplete = this.isComplete;
		this.hasCooldown = this.isCooldowning;
		this.reloadReward ();
	}
		
	public void reloadReward ()
	{
		this.reloadReward (this.rewardConfigs);
	}

	public void reloadReward (List<ObjectKeyCount> rewardConfigs)
	{
		// The list is cleared and rebuilt in a fixed order: contribution, gold, mission iron,
		// honor, each chip as weaponChip plus its id, chip-config iron, then coahuilite. Iron can
		// appear twice, once from the mission and once from the chip config.
		rewardConfigs.Clear();
		{
			if (this.config.rewardContribution > 0) {
				ObjectKeyCount keyCountObject = new ObjectKeyCount ("resourceContribution", this.config.rewardContribution);
				rewardConfigs.Add (keyCountObject);
			}
			if (this.config.rewardGold > 0) {
				ObjectKeyCount keyCountObject = new ObjectKeyCount ("resourceGold", this.config.rewardGold);
				rewardConfigs.Add (keyCountObject);
			}
			if (this.config.rewardIron > 0) {
				ObjectKeyCount keyCountObject = new ObjectKeyCount ("resourceIron", this.config.rewardIron);
				rewardConfigs.Add (keyCountObject);
			}
			MissionChipConfig rewardConfig = this.rewardConfig;
			if (rewardConfig != null) {
				if (rewardConfig.rewardHonor > 0) {
					ObjectKeyCount keyCountObject = new ObjectKeyCount ("honor", rewardConfig.rewardHonor);
					rewardConfigs.Add (keyCountObject);
				}
			}
			if (this.chips.Count > 0) {
				foreach (KeyValuePair<int,int> chip in this.chips) {
					ObjectKeyCount keyCountObject = new ObjectKeyCount ("weaponChip"+chip.Key, chip.Value);
					rewardConfigs.Add (keyCountObject);
				}
			}
			if (rewardConfig != null) {
				if (rewardConfig.rewardIron > 0) {
					ObjectKeyCount keyCountObject = new ObjectKeyCount ("resourceIron", rewardConfig.rewardIron);
					rewardConfigs.Add (keyCountObject);
				}
				if (rewardConfig.rewardCoahuilite > 0) {
					ObjectKeyCount keyCountObject = new ObjectKeyCount ("coahuilite", rewardConfig.rewardCoahuilite);
					rewardConfigs.Add (keyCountObject);
				}
			}
		}
	}

	public void startMission (int chapter)
	{
		this.chapterId = chapter;
		this.status = MissionStatus.Start;
		// With a current time of 1000 and a config time of 300, the mission finishes at 1300.
		this.missionTime = NTPManger.Instance.time + this.config.time;
		this.hasComplete = false;
		this.hasCooldown = false;
		this.reloadReward ();
	}

	public void stopMission ()
	{
		// Only a finished run counts. For example, with count 3 and a positive cooldown, the third
		// completion raises currentCount to 3. This sets cooldown to the current time plus the
		// config cooldown and resets the count to 0.
		if (this.isComplete) {
			this.hasCooldown = false;
			this.currentCount++;
			if (this.needCooldown) {
				this.hasCooldown = true;
				this.cooldown = NTPManger.Instance.time + this.config.cooldown;
				this.currentCount = 0;
			}
		}
		this.hasComplete = false;
		this.status = MissionStatus.Unlock;
	}

	public void updateMissionChip(int chapterId)
	{
		// Chips are cleared first, so a chapter without chip config leaves the mission with no
		// chips and rewardChapterId unchanged.
		this.chips.Clear ();
		if(this.config.rewardChip.Count <= 0)
		{
			return;
		}
		MissionChipConfig selectMissionChipConfig = DictionaryConvert.objectValue(this.config.rewardChip,chapterId, (MissionChipConfig)null);

		if (selectMissionChipConfig == null) {
			return;
		}
		this.rewardChapterId = chapterId;
		foreach(MissionChipRewardConfig chipConfig in selectMissionChipConfig.chips)
		{
			if (FloatConvert.isZero (FloatConvert.toCCRandom01 (1f) - chipConfig.probability)) {
				// The chip id and the count are drawn from their own pools independently, and a
				// repeated chip id overwrites the earlier count.
				int chipId = chipConfig.chip [IntConvert.toCCRandomIndex (chipConfig.chip.Count)];
				int count = chipConfig.count [IntConvert.toCCRandomIndex( chipConfig.count.Count)];
				this.chips [chipId] = count;
			}
		}
		this.reloadReward ();
	}

	public void clearMissionTime()
	{
		this.missionTime = 0;
	}

	public void unlockMission(int chapterId)
	{
		// The chapter must be past the unlock chapter: with unlockChapterId 2, chapter 2 returns
		// here and chapter 3 unlocks. Only Lock changes to Unlock, and chips are rolled only when
		// none are held.
		if (this.config.unlockChapterId >= chapterId) {
			return ;
		}
		if (this.status == MissionStatus.Lock) {
			this.status = MissionStatus.Unlock;
		}
		if (this.chips.Count <= 0) {
			this.updateMissionChip (chapterId);
		}
	}

	public override Dictionary<string, object> toCacheData ()
	{
		this.cacheData ["id"] = this.id;
		this.cacheData ["missionTime"] = this.missionTime;
		this.cacheData ["status"] = this.status;
		this.cacheData ["currentCount"] = this.currentCount;
		this.cacheData ["cooldown"] = this.cooldown;
		this.cacheData ["chapterId"] = this.chapterId;
		this.cacheData ["rewardChapterId"] = this.rewardChapterId;
		this.cacheData ["chips"] = this.chips;
		return base.toCacheData ();
	}
}
