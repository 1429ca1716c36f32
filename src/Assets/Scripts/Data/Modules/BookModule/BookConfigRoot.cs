/*
 * Loads every book entry from the "config" dictionary and keeps the entries both by id and as an
 * array sorted by id. It also records the upgrade and refresh ad counts keyed by quality or
 * BookAds.Refresh. Finally it collects one bullet stack config per distinct pair of bullet class
 * and character used by books that shoot.
 */
using System;
using System.Collections.Generic;
public class BookConfigRoot
{
    public Dictionary<int, BookConfig> bookConfigs { get; private set; }
    public BookConfig[] bookList { get; private set; }
    // 广告刷新 权重队列
    public Dictionary<int, int> adsCounts;
    public List<UnitStackConfig> bulletStackConfigs { get; private set; }

    public BookConfigRoot(Dictionary<string, object> config)
    {
        adsCounts = new Dictionary<int, int>();
        adsCounts[BookQuality.Black] = DictionaryConvert.intValue(config, "blackUpgradeAdsCount");
        adsCounts[BookQuality.Yellow] = DictionaryConvert.intValue(config, "yellowUpgradeAdsCount");
        adsCounts[BookQuality.Cheap] = DictionaryConvert.intValue(config, "grayUpgradeAdsCount");
        adsCounts[BookAds.Refresh] = DictionaryConvert.intValue(config, "refreshAdsCount");
        bookConfigs = DictionaryConvert.objectDictValueByDict<BookConfig>(config, "config");
        List<BookConfig> bookList = DictionaryConvert.getValuesList(bookConfigs);
        bookList.Sort(delegate (BookConfig x, BookConfig y) {
            return x.id.CompareTo(y.id);
        });
        this.bookList = bookList.ToArray();

        bulletStackConfigs = new List<UnitStackConfig>();
        foreach (var kvp in bookConfigs)
        {
            WeaponShootConfig shootConfig = kvp.Value.shoot;
            if (shootConfig == null)
                continue;

            // 查找
            int index = bulletStackConfigs.FindIndex(x => x.className == shootConfig.bulletClass && x.character == shootConfig.character);
            // Books that fire the same bullet class with the same character share one entry, so
            // the list holds no duplicate pairs. Its order follows dictionary enumeration.
            if (IntConvert.isNotFound(index))
            {
                bulletStackConfigs.Add(new UnitStackConfig(shootConfig.bulletClass, shootConfig.character));
            }
        }
    }

    /// 获取子弹图鉴配置
    public BookConfig getBookConfig(int bookId)
    {
        return DictionaryConvert.objectValue(bookConfigs, bookId);
    }
}
