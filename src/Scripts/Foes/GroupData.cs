/*
 * Runs the spawn timing of one enemy group in a wave. update accumulates elapsed time. Each
 * checkGroupOver call spawns the next batch once its interval has passed, building a FoeData per
 * id after exchange and direction are applied. over becomes true only when an interval passes
 * after the last batch, and revive rewinds the group to its first batch.
 */
using System.Collections.Generic;
using UnityEngine;

public class GroupData
{
	public WaveData waveData {
		get;
		private set;
	}

	public GroupConfig groupConfig {
		get;
		private set;
	}

	public ChapterStageConfig chapterStageConfig {
		get;
		private set;
	}

	public Dictionary <int, ChapterExchangeConfig> exchangeConfigs {
		get;
		private set;
	}

	public bool over {
		get;
		private set;
	}

	public int currentEnemyIndex {
		get;
		private set;
	}

	public double currentDelay {
		get;
		private set;
	}

	public List <FoeData> currentEnemyDatas {
		get;
		private set;
	}

	public double interval {
		get {
			// The first batch waits firstDelay. Batch n waits intervals[n-1], clamped to the last
			// entry, so intervals [2, 3] at index 3 wait 3.
			if (currentEnemyIndex == 0) {
				return firstDelay;
			}
			int index = Mathf.Min (currentEnemyIndex - 1, groupConfig.intervals.Count - 1);
			return groupConfig.intervals [index];
		}
	}

	public double firstDelay {
		get;
		private set;
	}

	public int direction {
		get;
		private set;
	}

	public double nextDelay {
		get {
			// Time left before the next batch, less a 0.5 margin and floored at 0. For example,
			// interval 2 with 1 already elapsed gives 0.5.
			return Mathd.Max (0, interval - currentDelay - 0.5);
		}
	}

	public GroupData (WaveData waveData, int groupId, GroupConfig groupConfig, ChapterStageConfig chapterStageConfig, Dictionary <int, ChapterExchangeConfig> exchangeConfigs, double firstDelay)
	{
		this.waveData = waveData;
		this.groupConfig = groupConfig;
		this.chapterStageConfig = chapterStageConfig;
		this.exchangeConfigs = exchangeConfigs;
		over = false;
		currentDelay = 0;
		currentEnemyDatas = new List <FoeData> ();
		this.firstDelay = firstDelay;
		// Integer division of the given group id by the config id. For example, -5 divided by 5
		// gives -1, which flips the sign of every foe id in the group.
		direction = groupId / this.groupConfig.id;
	}

	public void update (double dt)
	{
		currentDelay += dt;
	}

	public void revive ()
	{
		currentEnemyIndex = 0;
		currentDelay = 0;
		over = false;
	}

	public List <FoeData> checkGroupOver ()
	{
		// The same list is cleared and returned on every call, so callers must use its contents
		// before calling again.
		currentEnemyDatas.Clear ();
		if (currentDelay < interval) {
			return currentEnemyDatas;
		}
		if (currentEnemyIndex >= groupConfig.enemyGroups.Count) {
			over = true;
			return currentEnemyDatas;
		}
		foreach (int eachFoeId in groupConfig.enemyGroups[Mathf.Min (currentEnemyIndex, groupConfig.enemyGroups.Count - 1)]) {
			int foeId = eachFoeId;
			int absFoeId = Mathf.Abs (foeId);
			ChapterExchangeConfig exchangeConfig = DictionaryConvert.objectValue <int, ChapterExchangeConfig> (exchangeConfigs, absFoeId, null);
			if (exchangeConfig != null) {
				// An exchange swaps in the "after" id but keeps the sign: -3 with after 7 becomes
				// 7 * -3 / 3 = -7.
				foeId = exchangeConfig.after * foeId / absFoeId;
			}
			int dirFoeId = foeId * direction;
			int absDirFoeId = Mathf.Abs (dirFoeId);
			// The config is looked up by the absolute id, and the id's sign becomes the scale. For
			// example, -7 with direction -1 gives id 7 and scale 1.
			FoeData foeData = new FoeData (
				DataHandler <FoeDataHandler>.Instance.configRoot.getEnemyConfig (absDirFoeId),
				chapterStageConfig,
				waveData,
				dirFoeId / absDirFoeId);
			currentEnemyDatas.Add (foeData);
		}
		currentEnemyIndex++;
		currentDelay = 0;
		return currentEnemyDatas;
	}
}
