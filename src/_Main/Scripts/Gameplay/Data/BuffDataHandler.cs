/*
 * Loads buff.json into a BuffConfigRoot and answers which buffs are available up to a given
 * chapter; user data handling is left to the base class.
 */
using System.Collections.Generic;
using UnityEngine;

public class BuffDataHandler : DataHandler<BuffDataHandler>
{
    public BuffConfigRoot configRoot { get; private set; }

    public List<BuffConfig> unlockBuffConfigs { get; private set; }

    protected override void OnInit()
    {
        _configRelativeURL = "buff.json";
        unlockBuffConfigs = new List<BuffConfig>();
    }

    protected override void OnLoadConfig(TextAsset textAsset)
    {
        base.OnLoadConfig(textAsset);
        configRoot = new BuffConfigRoot(_config);
    }

    protected override void OnLoadUserData()
    {
        base.OnLoadUserData();
    }

    public override void SaveCacheData()
    {
        base.SaveCacheData();
    }

    public List<BuffConfig> getUnlockBuffConfigs(int chapterId)
    {
        // Cumulative, unlike the book lookup: chapterId 3 returns buffs unlocking in chapters 1, 2
        // and 3. The shared list is cleared and reused on each call.
        unlockBuffConfigs.Clear();
        foreach (BuffConfig config in configRoot.buffList)
        {
            if (config.unlockChapterId <= chapterId)
            {
                unlockBuffConfigs.Add(config);
            }
        }
        return unlockBuffConfigs;
    }

}
