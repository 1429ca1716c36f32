/*
 * Runs one stage's wave sequence: it hands out wave data one wave at a time and tracks how many
 * enemies have been counted against the stage total. It can also roll that count back for a
 * revive.
 */
using System.Collections.Generic;
using UnityEngine;

public class StageData
{
    public StageConfig stageConfig { get; private set; }
    public ChapterStageConfig chapterStageConfig { get; private set; }
    public Dictionary<int, ChapterExchangeConfig> exchangeConfigs { get; private set; }
    public bool over { get; private set; }
    public int waveIndex { get; private set; }

    public int stageIndex { get; set; }
    public int totalEnemyCount;
    public int curEnemyCount;
    public int remainEnemyCount
    {
        get
        {
            return totalEnemyCount - curEnemyCount;
        }
    }
    public double waveBarValue
    {
        get
        {
            // With a total of 0 this is 0 / 0.0, which gives NaN rather than an exception.
            return curEnemyCount / (double)totalEnemyCount;
        }
    }

    public StageData(StageConfig stageConfig, ChapterStageConfig chapterStageConfig, Dictionary<int, ChapterExchangeConfig> exchangeConfigs)
    {
        this.stageConfig = stageConfig;
        this.chapterStageConfig = chapterStageConfig;
        this.exchangeConfigs = exchangeConfigs;
        over = false;
        totalEnemyCount = this.stageConfig.getTotalEnemyCount();
        curEnemyCount = 0;
    }

    public WaveData checkStageOver()
    {
        // Each call returns the next wave and advances waveIndex; with 3 waves, the first three
        // calls return waves 0, 1 and 2, and the fourth marks the stage over and returns null.
        if (waveIndex >= stageConfig.waveIds.Count)
        {
            over = true;
            return null;
        }
        int waveId = stageConfig.waveIds[waveIndex];
        WaveConfig config = DataHandler<WaveDataHandler>.Instance.configRoot.getWaveConfig(waveId);
        waveIndex ++;
        return new WaveData(config, chapterStageConfig, exchangeConfigs, stageConfig.interval);
    }

    public void revive()
    {
        curEnemyCount = 0;
        // Counts only the waves before the latest one handed out: with waveIndex 3 it sums waves 0
        // and 1, and with waveIndex 0 or 1 the count stays 0.
        for (int i = 0; i < waveIndex - 1; i ++)
        {
            int waveId = stageConfig.waveIds[i];
            WaveConfig config = DataHandler<WaveDataHandler>.Instance.configRoot.getWaveConfig(waveId);
            curEnemyCount += config.totalEnemyCount;
        }
    }

    public void testStageOver()
    {
        over = true;
    }
}
