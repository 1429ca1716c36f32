/*
 * Keeps one run's books for a hero: a BookData per id, their configs in the order first gained, a
 * HeroBookStateData per id, and a log of picks. addBook looks the book up and, on first sight,
 * creates it with the state from getStateData, so book and state dictionary share one object; it
 * then adds levels. saveParams appends an {id, level} entry to the pick log. toCacheData writes
 * only states and params, and initialize(parameters) restores only those two, so books come back
 * by calling addBook again from the log.
 */
using System.Collections.Generic;

/// <summary>
/// 英雄书本数据：本局获得的书本，书本状态，以及选书记录(继续游戏时按记录重新加书)
/// 缓存格式：{ "states": [HeroBookStateData缓存...], "params": [{ "id": 书本id, "level": 增加等级 }...] }
/// </summary>
public class HeroBookData : UnitCacheData
{
    /// <summary>
    /// 本局书本数据
    /// </summary>
    public Dictionary<int, BookData> bookDatas { get; private set; }

    /// <summary>
    /// 本局获得的书本(按获得顺序)
    /// </summary>
    public List<BookConfig> bookConfigs { get; private set; }

    /// <summary>
    /// 书本状态
    /// </summary>
    public Dictionary<int, HeroBookStateData> stateDatas { get; private set; }

    /// <summary>
    /// 选书记录
    /// </summary>
    public List<object> bookParams { get; private set; }

    public override void initialize()
    {
        base.initialize();

        bookDatas = new Dictionary<int, BookData>();
        bookConfigs = new List<BookConfig>();
        stateDatas = new Dictionary<int, HeroBookStateData>();
        bookParams = new List<object>();
    }

    public override void initialize(Dictionary<string, object> parameters)
    {
        base.initialize(parameters);

        stateDatas = DictionaryConvert.objectDictValueByList<HeroBookStateData>(parameters, "states");
        // A missing "params" entry becomes an empty list, so saveParams can append without a null
        // check.
        bookParams = DictionaryConvert.listValue(parameters, "params") ?? new List<object>();
    }

    public BookData getBookData(int bookId)
    {
        return DictionaryConvert.objectValue(bookDatas, bookId, (BookData)null);
    }

    public HeroBookStateData getStateData(int bookId)
    {
        HeroBookStateData stateData = null;
        // An unseen id gets a zero-valued state that is stored, so later lookups and toCacheData
        // see that same object.
        if (!stateDatas.TryGetValue(bookId, out stateData))
        {
            stateData = new HeroBookStateData();
            stateData.reloadByValue(bookId, 0);
            stateDatas.Add(bookId, stateData);
        }
        return stateData;
    }

    /// <summary>
    /// 加书：没有时创建，再增加等级
    /// </summary>
    public BookData addBook(BookConfig bookConfig, bool endlessStage, int chapterId, double accRate, int addLevel = 1, bool loadSaveData = false)
    {
        BookData bookData = getBookData(bookConfig.id);
        if (bookData == null)
        {
            // Only the first pick of an id creates a BookData and appends its config, which keeps
            // bookConfigs free of duplicates.
            bookData = new BookData(bookConfig, endlessStage, chapterId, accRate, getStateData(bookConfig.id));
            bookDatas[bookConfig.id] = bookData;
            bookConfigs.Add(bookConfig);
        }
        // Runs for new and existing books alike, so picking id 5 twice with addLevel 1 adds to one
        // BookData instead of making two.
        bookData.addBookValue(addLevel, loadSaveData);
        return bookData;
    }

    /// <summary>
    /// 记录选书
    /// </summary>
    public void saveParams(BookConfig bookConfig, int addLevel)
    {
        Dictionary<string, object> param = new Dictionary<string, object>();
        param["id"] = bookConfig.id;
        param["level"] = addLevel;
        bookParams.Add(param);
    }

    /// <summary>
    /// 清空本局书本
    /// </summary>
    public void clear()
    {
        // stateDatas and bookParams are left intact, so saved states and the pick log survive
        // clear and still reach toCacheData.
        bookDatas.Clear();
        bookConfigs.Clear();
    }

    public override Dictionary<string, object> toCacheData()
    {
        List<object> states = new List<object>();
        foreach (var pair in stateDatas)
        {
            states.Add(pair.Value.toCacheData());
        }
        cacheData["states"] = states;
        cacheData["params"] = bookParams;

        return base.toCacheData();
    }
}
