/*
 * Keeps the player's chapter progress: the chapter being worked through, the furthest stage index
 * reached in it, and a ChapterData for each configured chapter. initialize must run before
 * reloadDataByData, which reads the saved progress and then fills chapterDatas with saved entries
 * plus defaults for chapters without saved data. gameOver advances progress, and toCacheData
 * writes the progress and every chapter's cache. Lookups clamp chapterId to the config's
 * maxChapter, because progress can move past the last chapter.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 副本数据
/// </summary>
public class ChapterDataRoot : UnitSimpleData<ChapterConfigRoot> {

    #region 属性 ==================================================

    /// <summary>
    /// 副本id
    /// </summary>
    public int chapterId { get; private set; }

    /// <summary>
    /// 当前存档的副本序号
    /// </summary>
    public int stageIndex { get; private set; }

    /// <summary>
    /// 当前副本
    /// </summary>
    public int currentChapter {
        get {
            // After the last chapter is passed, gameOver moves chapterId past maxChapter, and this
            // clamp keeps lookups on an existing chapter. For example, maxChapter 15 and chapterId
            // 16 give 15.
            return Mathf.Min(chapterId, config.maxChapter);
        }
    }

    /// <summary>
    /// 副本数据
    /// </summary>
    public Dictionary<int, ChapterData> chapterDatas { get; private set; }

    /// <summary>
    /// 当前副本数据
    /// </summary>
    public ChapterData curChapterData {
        get {
            return getChapterData(currentChapter);
        }
    }
    #endregion

    #region 初始化 ==================================================

    /// <summary>
    /// 初始化
    /// </summary>
    public override void initialize() {
        base.initialize();
        // chapterDatas is created here, so initialize must run before reloadDataByData fills it.
        chapterDatas = new Dictionary<int, ChapterData>();
    }

    /// <summary>
    /// 通过数据重载
    /// </summary>
    protected override void reloadDataByData(Dictionary<string, object> parameters) {
        base.reloadDataByData(parameters);
        chapterId = DictionaryConvert.intValue(parameters, "chapterId");
        stageIndex = DictionaryConvert.intValue(parameters, "stageIndex");

        // This runs after chapterId and stageIndex are set. It reads config.chapterConfigs, so
        // config must already be assigned at this point.
        loadUserData(parameters, "chapter", chapterDatas, config.chapterConfigs);
    }
    #endregion

    #region 方法 ==================================================

    /// <summary>
    /// 查询副本数据
    /// </summary>
    public ChapterData getChapterData(int chapterId) {
        // Uses the indexer, so an id without an entry throws KeyNotFoundException rather than
        // returning null.
        return chapterDatas[chapterId];
    }

    /// <summary>
    /// 当前副本配置
    /// </summary>
    public ChapterConfig getChapterConfig() {
        // Uses the same clamp as currentChapter, and returns null when no config exists for the
        // id.
        int curChapterId = Mathf.Min(chapterId, config.maxChapter);
        return getChapterConfigById(curChapterId);
    }

    /// <summary>
    /// 根据副本id查询副本配置
    /// </summary>
    public ChapterConfig getChapterConfigById(int chapterId) {
        return config.getChapterConfig(chapterId);
    }

    /// <summary>
    /// 测试重置副本
    /// </summary>
    public void testResetChapter() {
        // Sets only chapterId; stageIndex and the ChapterData entries are left as they are.
        chapterId = 1;
    }

    /// <summary>
    /// 测试解锁副本
    /// </summary>
    public void testUnlockChapter() {
        chapterId = 15;
    }

    /// <summary>
    /// 测试解锁副本
    /// </summary>
    public void testUnlockChapter1() {
        int curChapterId = chapterId + 1;
        // Advances one chapter, but never past 15.
        chapterId = Mathf.Min(15, curChapterId);
    }

    /// <summary>
    /// 测试解锁副本
    /// </summary>
    public void testUnlockChapter(int chapterId) {
        // Caps the requested chapter at 15.
        this.chapterId = Mathf.Min(15, chapterId);
    }

    /// <summary>
    /// 游戏开始
    /// </summary>
    public void gameStart(int chapterId) {
        // Counts a battle for that chapter, and throws if chapterId has no ChapterData.
        ChapterData chapterData = getChapterData(chapterId);
        chapterData.gameStart();
    }

    /// <summary>
    /// 游戏结束
    /// </summary>
    public void gameOver(int chapterId, int stageIndex, bool passed) {
        // Only a result in the chapter currently being progressed changes anything; replaying an
        // earlier chapter leaves progress unchanged.
        if (chapterId == this.chapterId) {

            ChapterConfig nextChapterConfig = config.getChapterConfig(chapterId);
            // stageIndex keeps the furthest stage reached. With chapterId 3 and stageIndex 4,
            // gameOver(3, 6, false) sets it to 6. A later gameOver(3, 2, true) leaves 6 in place,
            // then moves to chapter 4 and resets stageIndex to 0.
            if (this.stageIndex < stageIndex) {
                this.stageIndex = stageIndex;
            }
            if (passed) {
                this.chapterId++;
                this.stageIndex = 0;
            }
        }
    }

    /// <summary>
    /// 缓存数据转换
    /// </summary>
    override public Dictionary<string, object> toCacheData() {
        cacheData["chapterId"] = chapterId;
        cacheData["stageIndex"] = stageIndex;
        // Each chapter's toCacheData refreshes that chapter's own cache before the root's base
        // conversion runs.
        foreach (KeyValuePair<int, ChapterData> c in chapterDatas) {
            c.Value.toCacheData();
        }
        return base.toCacheData();
    }

    /// <summary>
    /// Works in two passes. The first pass rebuilds saved entries whose key matches a configured
    /// chapter, and skips entries for chapters no longer in the config. The second pass gives every
    /// configured chapter still missing a fresh entry built from its config. Entries are stored
    /// under data.id, which in the saved path comes from the entry's chapterId field, not from the
    /// dictionary key.
    /// </summary>
    private void loadUserData(Dictionary<string, object> parameters, string key, Dictionary<int, ChapterData> cds, Dictionary<int, ChapterConfig> ccs) {
        Dictionary<string, object> datas = DictionaryConvert.dictionaryValue(parameters, key);
        if (datas != null) {
            foreach (KeyValuePair<string, object> c in datas) {
                int id = ObjectConvert.toInt(c.Key);
                ChapterConfig config;
                if (ccs.TryGetValue(id, out config)) {
                    ChapterData data = new ChapterData();
                    data.reloadByData(ObjectConvert.toDictionary(c.Value), ccs[id]);
                    cds[data.id] = data;
                }
            }
        }
        foreach (KeyValuePair<int, ChapterConfig> c in ccs) {
            ChapterData data = null;
            if (!cds.TryGetValue(c.Key, out data)) {
                data = new ChapterData();
                data.reloadByConfig(c.Value);
                cds[data.id] = data;
            }
        }
        // The merged set is written back under key, so the cache holds every configured chapter,
        // not only the saved ones.
        cacheUserData(key, cds);
    }

    /// <summary>
    /// 缓存用户数据
    /// </summary>
    public void cacheUserData(string key, Dictionary<int, ChapterData> cds) {
        // Keys are turned into strings, the form in which loadUserData reads them back with
        // ObjectConvert.toInt.
        Dictionary<string, object> dict = new Dictionary<string, object>();
        foreach (KeyValuePair<int, ChapterData> c in cds) {
            dict[c.Key.ToString()] = c.Value.toCacheData();
        }
        cacheData[key] = dict;
    }
    #endregion
}
