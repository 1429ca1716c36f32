/*---------------------------------------------
 * Abstract:		关卡波次数据
 *---------------------------------------------*/
using System;
using System.Collections.Generic;

/// <summary>
/// Runs one wave: its groups release enemies on a shared schedule, and update advances them and
/// returns the enemies released on that tick.
/// </summary>
public class WaveData
{
	//当前波次信息
	public WaveConfig waveConfig { get; private set; }
	public ChapterStageConfig chapterStageConfig { get; private set; }
	public Dictionary<int, ChapterExchangeConfig> exchangeConfigs { get; private set; }

	/// <summary>
	/// 波次是否结束 实际含义为全部编队发送完成
	/// </summary>
	public bool over { get; private set; }
	//组队数据
	public GroupData[] groups { get; private set; }
	//当前波次所有敌人
	public List<FoeData> enemyDatas  { get; private set; }
	//当前波次出现的敌人
	public List<FoeData> currentEnemyDatas {get; private set;}
	//当前时间
	public double currentDelay { get; private set; }

	/// <summary>
	/// Each group starts after waveInterval plus the attack time of all earlier groups:
	/// waveInterval 2, attackTime 0.5 and attack counts 4 and 6 give starts at 2 and 4, with a
	/// third group at 7. Groups pair by index with waveConfig.groups.
	/// </summary>
	public WaveData(WaveConfig waveConfig, ChapterStageConfig chapterStageConfig, Dictionary<int, ChapterExchangeConfig> exchangeConfigs, double waveInterval)
	{
		this.waveConfig = waveConfig;
		this.chapterStageConfig = chapterStageConfig;
		this.exchangeConfigs = exchangeConfigs;

		over = false;
		
		currentEnemyDatas = new List<FoeData>();
		enemyDatas = new List<FoeData>();
		currentDelay = 0;

		int _count = this.waveConfig.groupConfigs.Count;
		
		groups = new GroupData[_count];
		double _allGroupDelay = waveInterval;
		for (int i = 0; i < _count; i++)
		{
			var groupConfig = this.waveConfig.groupConfigs[i];
			var groupId = this.waveConfig.groups[i];
			
			groups[i] = new GroupData(this, groupId, groupConfig, this.chapterStageConfig, this.exchangeConfigs, _allGroupDelay);
			_allGroupDelay += groupConfig.totalAttackCount * this.waveConfig.attackTime;
		}
	}
	
	/// <summary>
	/// 每波次更新
	/// </summary>
	/// <param name="dt">单次更新时长</param>
	public List<FoeData> update(float dt)
	{		
		if (enemyDatas.Count > 0)
		{
			// Dead enemies are dropped first so the empty check below sees only living ones.
			enemyDatas.RemoveAll(x => x.dead);
		}
		

		double _dt = dt;
		
		// 波次种敌人全死完， 用时间粒度短单次更新时长, 不然波次时间会有偏差， 缩短进入下一波次间隔
		if (enemyDatas.Count == 0)
		{
			double _nextDelay = Double.MaxValue;
			
			var _hasNotOver = false;
			foreach (var item in groups)
			{
				if (!item.over)
				{
					_nextDelay = Mathd.Min(_nextDelay, item.nextDelay);
					_hasNotOver = true;
				}
			}

			// With no enemy alive, dt is raised to the nearest pending group delay so the next
			// group releases on this tick; dt 0.02 with a nearest delay of 1.5 advances every
			// group by 1.5. It is never lowered.
			if (_hasNotOver && _nextDelay >= _dt)
			{
				_dt = _nextDelay;
			}
		}
		
		
		foreach (var item in groups)
		{
			item.update(_dt);
		}
		
		return checkWaveOver();
	}

	/// <summary>
	/// 复活
	/// </summary>
	public void revive()
	{
		// Both enemy lists are cleared, so enemies alive at this moment are no longer tracked by
		// the wave.
		currentEnemyDatas.Clear();
		enemyDatas.Clear();
		
		foreach (var group in groups)
		{
			group.revive();
		}

		over = false;
	}

	/// <summary>
	/// 检查波次是否结束 如果结束 此刻的结束态可以获得一份结束数据 
	/// </summary>
	private List<FoeData> checkWaveOver()
	{
		// Cleared and refilled on each check, so the returned list holds only until the next
		// update or revive.
		currentEnemyDatas.Clear();
		
		foreach (var item in groups)
		{
			var _datas = item.checkGroupOver();
			if (_datas.Count > 0)
			{
				currentEnemyDatas.AddRange(_datas);
			}
		}

		// Over only when every group is over; an empty groups array counts as over.
		bool over = true;
		foreach (var item in groups)
		{
			if (!item.over)
			{
				over = false;
				break;
			}
		}

		this.over = over;
		// Newly released enemies join enemyDatas, which the next update prunes of the dead.
		enemyDatas.AddRange(currentEnemyDatas);
		
		return currentEnemyDatas;
	}
}
