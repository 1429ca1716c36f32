/*
 * Stage definition built from a dictionary: wave ids come from the "wave" key and the interval is
 * fixed at 0.1. Two methods total the enemy counts and attack counts of those waves through the
 * wave config root.
 */
using System.Collections.Generic;
using UnityEngine;

public class StageConfig
{
    public string id { get; private set; }
    public float interval { get; private set; }
    public List<int> waveIds { get; private set; }

    public StageConfig(string id, Dictionary<string, object> config)
    {
        this.id = id;
        interval = 0.1f;
        waveIds = DictionaryConvert.intListValue(config, "wave");
    }

    public int getTotalEnemyCount()
    {
        int count = 0;
        // Repeated wave ids count each time, so waves [1, 2, 1] with 10 and 5 enemies give 25; a
        // missing wave logs an error and adds nothing.
        foreach(int id in waveIds)
        {
            WaveConfig config = DataHandler<WaveDataHandler>.Instance.configRoot.getWaveConfig(id);
            if (config == null)
            {
                Debug.LogErrorFormat("waveConfig {0} not found", id);
                continue;
            }
            count += config.totalEnemyCount;
        }
        return count;
    }

    public double getTotalEnemyAttackCount()
    {
        double count = 0;
        foreach (int id in waveIds)
        {
            WaveConfig config = DataHandler<WaveDataHandler>.Instance.configRoot.getWaveConfig(id);
            if (config == null)
            {
                Debug.LogErrorFormat("waveConfig {0} not found", id);
                continue;
            }
            count += config.totalEnemyAttackCount;
        }
        return count;
    }
}
