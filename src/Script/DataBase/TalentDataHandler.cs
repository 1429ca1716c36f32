/*
 * Loads talent config and user data. Before caching the result, it clamps saved talents when the
 * stored upgrade count goes beyond the config's maxLevel.
 */
using System.Collections.Generic;
using GameHTTP;

public class TalentDataHandler : DataHandler<TalentDataHandler>
{
    public TalentConfigRoot configRoot{ get; private set;}
    public TalentDataRoot dataRoot { get; private set; }

    protected override void OnInit()
    {
        _configRelativeURL = "talent.json";
        _tableName = "talent";
    }

    protected override void OnLoadConfig(UnityEngine.TextAsset textAsset)
    {
        base.OnLoadConfig(textAsset);
    
        configRoot = new TalentConfigRoot(DictionaryConvert.dictionaryValue(_config, "config"));
    }

    protected override void OnLoadUserData()
    {
        base.OnLoadUserData();

        dataRoot = new TalentDataRoot();
        dataRoot.reloadData(_userData, configRoot);

        // Runs only when upgradeCount exceeds maxLevel. Each talent's level is capped at how often
        // it appears in the first maxLevel - 1 entries of sequence (fewer if sequence is shorter),
        // and the capped sum becomes the new count. With maxLevel 4, sequence [10, 11, 10, 12] and
        // saved levels 10:3 and 11:2, the caps are 10:2 and 11:1, so the count becomes 3. A zero
        // sum leaves upgradeCount unchanged.
        if (dataRoot.upgradeCount > configRoot.maxLevel)
        {
            Dictionary<int, int> dic = new Dictionary<int, int>();
            int count = configRoot.sequence.Count;
            for (int i = 0; i < configRoot.maxLevel - 1; i++)
            {
                if (i > count - 1)
                    break;
                int talentId = configRoot.sequence[i];
                int tCount = dic.intValue(talentId);
                tCount++;
                dic[talentId] = tCount;
            }

            int upgradeCount = 0;
            foreach (var item in dataRoot.talentDatas)
            {
                int tCount = dic.intValue(item.Key);
                if (item.Value.level > tCount)
                    item.Value.level = tCount;
                upgradeCount += item.Value.level;
            }

            if (upgradeCount > 0)
            {
                if (upgradeCount > configRoot.maxLevel)
                    upgradeCount = configRoot.maxLevel - 1;

                dataRoot.updateUpgradeCount(upgradeCount);
                dataRoot.toCacheData();
            }
        }

        _userData = dataRoot.toCacheData();
    }

    public override void SaveCacheData()
    {
        dataRoot.toCacheData();
        base.SaveCacheData();
    }
}
