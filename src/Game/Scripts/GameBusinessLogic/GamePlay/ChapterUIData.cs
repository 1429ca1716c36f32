/*
 * Holds the state of one chapter or endless run: the stage list, revive and bet counters, the book
 * (treasure box) pools and offers, buff offers, adventure triggers, and saving to and restoring
 * from a string-keyed dictionary. The constructor only allocates empty collections. reloadData
 * must then load the chapter or endless config, because almost every member reads chapterConfig,
 * endlessConfig or endlessStage. After that, loadData either builds the book boxes fresh or
 * restores them from a cache, and reloadStageByCreate or reloadStageByCache builds the stage list.
 * During play, checkChapterOver advances currentStageIndex, which stageId, checkBook,
 * checkAdventure and the gold lookups all read, and saveData writes everything back into the
 * dictionary that loadData set up.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 章节数据
/// </summary>
public class ChapterUIData
{
    /// <summary>
    /// Upper bound on how many buffs getRandomBuffConfigs offers at once.
    /// </summary>
    public const int MaxSelectCount = 3;

    #region 可复用获取数据

    /// <summary>
    /// Book unlocks and buff unlocks are filtered against this chapter id in reloadBook and
    /// reloadBuff.
    /// </summary>
    public int unlockChapterId { get; private set; } // 解锁的章节id
    public bool started { get; private set; }
    public bool hasPrepareBuff { get; private set; }
    public bool hasPrepareBook { get; private set; }
    public bool hasPrepareAdventure { get; private set; }
    /// <summary>
    /// preSelectCount and moreSelectCount each add extra boxes to specifyBookConfigs in reloadBook
    /// and shift the section bounds in reloadSectionData. loadData can overwrite both from the
    /// cache.
    /// </summary>
    public int preSelectCount { get; private set; } // 常驻预选次数
    public int moreSelectCount { get; private set; } // 额外预选次数
    /// <summary>
    /// Reset in startGame and reloadDataByCreate, and restored and saved through the cache.
    /// triggerRevive only raises it when canExtraRevive is false.
    /// </summary>
    public int currentReviveCount { get; private set; } // 特殊复活次数
    public int reviveCount { get; private set; } // 常驻复活次数
    public bool passed { get; private set; } // 关卡是否通关
    /// <summary>
    /// Incremented by triggerRevive while canExtraRevive holds. Reset only when a run is created
    /// fresh, not in startGame.
    /// </summary>
    public int currentExtraReviveCount { get; private set; } // 复活后触发额外复活次数统计

    /// <summary>
    /// Number of the last stage actually finished. For example, with stageId 5 the result is 5
    /// after a pass and 4 after a loss. A loss at stageId 0 is clamped to 0.
    /// </summary>
    public int overStageId
    {
        get { return Mathf.Max(0, passed ? stageId : stageId - 1); }
    }

    public bool canExtraRevive
    {
        get
        {
            return true;
        }
    }

    public bool canEndlessRevive
    {
        get
        {
            return true;
        }
    }

    /// <summary>
    /// True in chapter mode; in endless mode the result depends on canEndlessRevive.
    /// </summary>
    public bool canRevive
    {
        get
        {
            return !endlessStage || canEndlessRevive;
        }
    }

    /// <summary>
    /// The pre-battle buff can be taken once, and never in endless mode.
    /// </summary>
    public bool canPrepareBuff
    {
        get { return !hasPrepareBuff && !endlessStage; }
    }

    public bool canPrepareAdventure
    {
        get { return !hasPrepareAdventure; }
    }
    #endregion

    /// <summary>
    /// Set to true only when reloadDataByData restores a cached run.
    /// </summary>
    public bool isContinue { get; private set; } // 是否是继续游戏
    /// <summary>
    /// Whole seconds, accumulated by saveGameProgress from realtimeSinceStartup deltas and restored
    /// from the cache.
    /// </summary>
    public int duration { get; private set; } // 此次战斗时长
    public int result { get; private set; } // 1:胜利, 2:失败
    /// <summary>
    /// Timestamp of the last progress save. It is the baseline for the next duration increment.
    /// </summary>
    public float currentTime { get; private set; }
    public int score { get; private set; } // 击杀积分
    public int killNum { get; private set; } // 击杀个数
    /// <summary>
    /// Set by reloadChapter when the saved progress chapter id is above this chapter. Always false
    /// in endless mode.
    /// </summary>
    public bool hasAlreadyPassed { get; private set; }
    public int percentage { get; private set; } // 击败百分比
    public int maxRightBetCount { get; private set; } // 连续猜中最好记录
    public int rightBetCount { get; private set; } // 连续猜中次数

    // 构造函数
    public ChapterUIData(int unlockChapterId, int preSelectCount = 0, int moreSelectCount = 0)
    {
        // Revives start at one, and result 0 means the run has no outcome yet. The start* helpers
        // below only allocate containers, so nothing that reads chapterConfig or stageConfigs may
        // be used before reloadData.
        this.unlockChapterId = unlockChapterId;
        reviveCount = 1;
        started = false;
        hasPrepareBuff = false;
        hasPrepareBook = false;
        this.preSelectCount = preSelectCount;
        this.moreSelectCount = moreSelectCount;

        result = 0;
        // The first saveGameProgress measures duration from this construction time.
        currentTime = Time.realtimeSinceStartup;
        isContinue = false;

        // 章节
        startChapter();

        // 宝箱
        startBook();

        // buff
        startBuff();

        // 冒险
        startAdventure();
    }

    /// <summary>
    /// Resets per-run counters for a new run. currentExtraReviveCount and the book pools are left
    /// untouched here.
    /// </summary>
    public void startGame(bool isPrepareBookUnlock)
    {
        // 章节
        started = true;
        duration = 0;
        killNum = 0;
        score = 0;
        currentReviveCount = 0;
        maxRightBetCount = 0;
        rightBetCount = 0;

        // In chapter mode this branch never runs, because endlessStage is false. Example:
        // stageIndex 9, bookInterval 5, bookMax 4 gives a turn of min(9/5+1, 4) = 2, so
        // currentBookIndex becomes 1.
        if (checkPrepareBook(isPrepareBookUnlock) && endlessStage)
        {
            // 无尽模式打开宝箱后游戏会判断是undo book打开宝箱界面
            // 所以这里将宝箱回退一位，下一个stage会触发选书
            currentBookIndex = prepareEndlessSelectBookTurn - 1;
        }
    }

    /// <summary>
    /// Each claim method marks one pre-battle bonus as used. The flag is written by saveData and
    /// read back by reloadDataByData, so the bonus stays spent across a resumed run.
    /// </summary>
    public void claimPrepareAdventure()
    {
        hasPrepareAdventure = true;
    }

    public void claimPrepareBuff()
    {
        hasPrepareBuff = true;
    }

    public void claimPrepareBook()
    {
        hasPrepareBook = true;
    }

    // 重新加载某个章节
    public void reloadData(int chapterId, int stageIndex = 0, bool endless = false, int buffInterval = 10)
    {
        // 章节
        reloadChapter(chapterId, stageIndex, endless);

        // buff
        reloadBuff(buffInterval);

        // 冒险
        reloadAdventure();
    }

    /// <summary>
    /// 存储数据
    /// </summary>
    /// <param name="stageIndex">stage数量</param>
    public void saveGameProgress(int stageIndex)
    {
        // Each call adds the truncated whole seconds since the previous call. For example, from
        // 100.4 to 112.9 the call adds 12 and moves the baseline to 112.9.
        float lastTime = currentTime;
        currentTime = Time.realtimeSinceStartup;
        duration += (int)(currentTime - lastTime);
        // Share of the stage list reached, floored. For example, stageIndex 7 out of 20 stages
        // gives 35.
        percentage = Mathf.FloorToInt((float)stageIndex / stageConfigs.Count * 100F);
    }

    /// <summary>
    /// Only the kill count changes here; score is not touched by this method.
    /// </summary>
    public void killEnemy()
    {
        killNum++;
    }

    /// <summary>
    /// A revive is counted as an extra revive while canExtraRevive is true; only otherwise does it
    /// count against currentReviveCount.
    /// </summary>
    public void triggerRevive()
    {
        if (canExtraRevive)
        {
            currentExtraReviveCount++;
            return;
        }

        currentReviveCount++;
    }

    /// <summary>
    /// Endless mode only, and limited by endlessConfig.bookAds. viewEndlessAds raises the count,
    /// and the count is persisted in the cache.
    /// </summary>
    public bool canViewEndlessAds
    {
        get { return endlessStage && endlessBookAdsCount < endlessConfig.bookAds; }
    }

    public void viewEndlessAds()
    {
        endlessBookAdsCount++;
    }

    /// <summary>
    /// Progress is saved first so that duration and percentage reflect the final stage before the
    /// outcome is recorded.
    /// </summary>
    public void endGame(int stageIndex, bool passed)
    {
        saveGameProgress(stageIndex);

        this.passed = passed;
        result = this.passed ? 1 : 2;
    }
    #region 冒险系统

    /// <summary>
    /// In chapter mode this is the position in adventureStage and adventureConfigs. In endless mode
    /// it only counts the adventures that fired.
    /// </summary>
    public int currentAdventureIndex { get; private set; } // 当前冒险触发次数
    
    private void startAdventure()
    {
    }

    /// <summary>
    /// Restarts adventure tracking at the first entry of the chapter's adventureStage list.
    /// </summary>
    private void reloadAdventure()
    {
        currentAdventureIndex = 0;
    }

    // 检测此关开始时，是否是预先触发
    public bool checkEndlessPrepareAdventure(int stageIndex)
    {
        // Fires when stageIndex lies on any config's schedule start, start+interval,
        // start+2·interval and so on. For example, start 3 and interval 5 fire at 3, 8 and 13.
        // interval must be non-zero, because the integer modulo throws on zero. Chapter mode
        // always answers false.
        if (endlessStage)
        {
            bool ret = false;
            foreach (var stageAdventureConfig in endlessConfig.adventure)
            {
                if (stageIndex >= stageAdventureConfig.start
                    && (stageIndex - stageAdventureConfig.start) % stageAdventureConfig.interval == 0)
                {
                    ret = true;
                    break;
                }
            }

            if (ret)
            {
                currentAdventureIndex++;
            }
            return ret;
        }

        return false;
    }

    // 检测在章节关内
    // 检测该关是否触发冒险
    public bool checkAdventure()
    {
        // The endless branch uses the same schedule test as checkEndlessPrepareAdventure, but on
        // the 1-based stageId instead of a passed-in index.
        if (endlessStage)
        {
            bool ret = false;
            foreach (var stageAdventureConfig in endlessConfig.adventure)
            {
                if (stageId >= stageAdventureConfig.start && (stageId - stageAdventureConfig.start) % stageAdventureConfig.interval == 0)
                {
                    ret = true;
                    break;
                }
            }

            if (ret)
            {
                currentAdventureIndex++;
            }
            return ret;
        }

        // In chapter mode the adventureStage entries are consumed strictly in order. Each entry
        // fires only when stageId equals it exactly, and then the index moves on to the next
        // entry.
        if (currentAdventureIndex >= chapterConfig.adventureStage.Count)
        {
            return false;
        }

        // When no adventure config is found at this index, the check fails without advancing the
        // index.
        if (chapterConfig.adventureConfigs.objectValue(currentAdventureIndex) == null)
        {
            return false;
        }

        if (chapterConfig.adventureStage[currentAdventureIndex] == stageId)
        {
            currentAdventureIndex++;
            return true;
        }

        return false;
    }

    // 检测冒险是否按照关卡触发
    public bool checkAdventureTrigger(int stageIndex)
    {
        // Chapter mode only. When several triggers name this stage, the last one decides. The
        // trigger fires on every interval-th battle of the chapter; for example, interval 3 fires
        // at battleCount 0, 3 and 6. battleCount reads 0 without chapterData.
        bool ret = false;
        if (endlessStage)
        {
            return ret;
        }
        foreach (var adventureTrigger in chapterConfig.adventureTrigger)
        {
            if (adventureTrigger.stage == stageIndex)
            {
                ret = battleCount % adventureTrigger.interval == 0;
            }
        }
        return ret;
    }

    // 获取触发的冒险id
    public int getAdventureTriggerId(int stageIndex, ref int adventureRewardIndex)
    {
        // Endless mode returns the first scheduled config that hits stageIndex. It sets
        // adventureRewardIndex to the number of whole intervals past start; for example, start 3,
        // interval 5 and stageIndex 13 give 2. Chapter mode returns the first trigger for the
        // stage and leaves the ref untouched. The method returns 0 when nothing matches.
        if (endlessStage)
        {
            foreach (var stageAdventureConfig in endlessConfig.adventure)
            {
                if (stageIndex >= stageAdventureConfig.start && (stageIndex - stageAdventureConfig.start) % stageAdventureConfig.interval == 0)
                {
                    adventureRewardIndex = (stageIndex - stageAdventureConfig.start) / stageAdventureConfig.interval;
                    return stageAdventureConfig.id;
                }
            }
        }
        else
        {
            foreach (var adventureTrigger in chapterConfig.adventureTrigger)
            {
                if (adventureTrigger.stage == stageIndex)
                {
                    return adventureTrigger.id;
                }
            }
        }
        return 0;
    }

    // 冒险系统；猜对接下来的伤害血量减少或者受到的伤害变多
    public void rightBet()
    {
        // Endless mode only. It extends the current streak and keeps the best streak seen so far.
        if (!endlessStage)
        {
            return;
        }
        rightBetCount++;
        maxRightBetCount = Mathf.Max(maxRightBetCount, rightBetCount);
    }

    // 冒险系统；猜对接下来的伤害血量减少或者受到的伤害变多
    public void wrongBet()
    {
        if (!endlessStage)
        {
            return;
        }
        // Breaks the streak while keeping maxRightBetCount.
        rightBetCount = 0;
    }

    /// <summary>
    /// One book turn for every bookInterval stages already passed, plus one, capped at bookMax. For
    /// example, stageIndex 12 with interval 5 gives 3, and bookMax 2 lowers that to 2.
    /// </summary>
    public int prepareEndlessSelectBookTurn
    {
        get { return Mathf.Min(stageIndex / endlessConfig.bookInterval + 1, endlessConfig.bookMax); }
    }

    /// <summary>
    /// True when the prepare book is unclaimed and the run starts at least one bookInterval in, so
    /// more than one book turn is due.
    /// </summary>
    public bool hasPrepareSelectMultiplyBook
    {
        get { return !hasPrepareBook && prepareEndlessSelectBookTurn > 1; }
    }
    #endregion

    #region 宝箱系统
    /// <summary>
    /// In chapter mode this indexes chapterConfig.bookStage. In endless mode it counts opened boxes
    /// against bookMax.
    /// </summary>
    public int currentBookIndex { get; private set; } // 当前关卡触发宝箱的次数
    /// <summary>
    /// One past the specifyBookConfigs box last returned by getBookConfigs.
    /// </summary>
    public int currentBookRuleIndex { get; private set; } // 当前获取章节配置的索引
    /// <summary>
    /// Next row of chapterConfig.bookPool to hand out. The rows are consumed before any
    /// pre-assigned box.
    /// </summary>
    public int currentBookPoolIndex { get; private set; } // 当前获取宝箱池子的索引
    /// <summary>
    /// Box index ranges built by reloadSectionData; specifyBookConfigs is indexed by these start
    /// and end values.
    /// </summary>
    public List<ChapterBookSectionData> bookSectionDatas { get; private set; } // 随机区间数据（用于章节的roguelike）
    public List<List<BookConfig>> specifyBookConfigs { get; private set; } // 指定宝箱数组数据（用于章节的roguelike，全部宝箱的备份）
    /// <summary>
    /// Scratch list cleared and refilled by getBookBoxes and getSpecifyBoxes, so a list returned by
    /// either is valid only until the next call to one of them.
    /// </summary>
    public List<List<BookConfig>> specifyBooks { get; private set; } // 喊选过滤临时数组
    /// <summary>
    /// Books waiting to be offered. getSelectBookConfigs shows the front of this list and
    /// selectBookOver removes it.
    /// </summary>
    public List<BookConfig> selectBookPool { get; private set; } // 选书池子

    // 无尽开箱子广告
    public int endlessBookAdsCount { get; private set; }

    /// <summary>
    /// Battles played in this chapter, taken from chapterData. It is 0 in endless mode, where
    /// chapterData is null.
    /// </summary>
    private int battleCount
    {
        get { return chapterData != null ? chapterData.battleCount : 0; }
    }

    /// <summary>
    /// Capacity of one pre-assigned box, and also the size of a regular offer.
    /// </summary>
    private int maxBookCount
    {
        get
        {
            return endlessStage ? endlessConfig.bookCount : 3;
        }
    }

    // 所有book数量
    public int totalBookCount
    {
        get
        {
            int count = 0;
            foreach (var item in _bookConfigs)
            {
                count += item.Value.Count;
            }

            return count;
        }
    }

    /// <summary>
    /// Maps a book id to its remaining copies; the list length is the number of copies left.
    /// Exhausted ids stay as keys with empty lists, and saveData writes them as 0.
    /// </summary>
    private Dictionary<int, List<BookConfig>> _bookConfigs; // 所有book（key 是book的id值，值是list，有几个值就表示book有几个）
    /// <summary>
    /// Despite the note, the key here is the book quality; each book id kept by reloadBook appears
    /// once in the list for its quality.
    /// </summary>
    private Dictionary<int, List<BookConfig>> _bookQualityConfigs; // 所有book（key 是book的id值，值是list，有几个值就表示book有几个）
    /// <summary>
    /// Scratch pool shared by getRandomBookByQuality, which holds one entry per id, and
    /// reloadRandomBookConfigsByQuality, which holds one entry per copy. Each clears it before use.
    /// </summary>
    private List<BookConfig> _randomBookPool; // 可随机的宝箱池子
    /// <summary>
    /// Holds the copies set aside as duplicates of an id already drawn. These become the fallback
    /// once the random pool runs dry.
    /// </summary>
    private List<BookConfig> _exceptBookPool; // 可随机的宝箱池子
    /// <summary>
    /// Books currently shown to the player, filled by getSelectBookConfigs.
    /// </summary>
    private List<BookConfig> _selectBookConfigs; // 喊选数组

    /// <summary>
    /// 开始
    /// </summary>
    private void startBook()
    {
        // Only allocates containers; reloadBook and loadData fill them.
        _bookConfigs = new Dictionary<int, List<BookConfig>>();
        _bookQualityConfigs = new Dictionary<int, List<BookConfig>>();
        bookSectionDatas = new List<ChapterBookSectionData>();
        specifyBooks = new List<List<BookConfig>>();
        specifyBookConfigs = new List<List<BookConfig>>();
        selectBookPool = new List<BookConfig>();
        _randomBookPool = new List<BookConfig>();
        _exceptBookPool = new List<BookConfig>();
        _selectBookConfigs = new List<BookConfig>();
    }

    /// <summary>
    /// 重载book数据
    /// </summary>
    private void reloadBook()
    {
        // Resets the three book indexes, then gives each book that is unlocked by unlockChapterId
        // getChapterMax copies. For example, a max of 2 adds the same config twice. Books with a
        // max of 0 get no key.
        currentBookIndex = 0;
        currentBookRuleIndex = 0;
        currentBookPoolIndex = 0;

        _bookConfigs.Clear();
        Dictionary<int, BookConfig> bookConfigs = DataHandler<BookDataHandler>.Instance.configRoot.bookConfigs;
        foreach (var kv in bookConfigs)
        {
            BookConfig bookConfig = kv.Value;
            if (bookConfig.unlock.chapterId > unlockChapterId)
            {
                continue;
            }

            int maxCount = bookConfig.getChapterMax(endlessStage, unlockChapterId);
            if (maxCount > 0)
            {
                List<BookConfig> list = new List<BookConfig>();
                for (int i = 0; i < maxCount; i++)
                {
                    list.Add(bookConfig);
                }
                _bookConfigs.Add(kv.Key, list);
            }
        }

        _bookQualityConfigs.Clear();
        foreach (var kv in bookConfigs)
        {
            // Only ids that kept copies above are indexed by quality.
            BookConfig bookConfig = getBookById(kv.Value.id);
            if (bookConfig != null)
            {
                if (!_bookQualityConfigs.TryGetValue(bookConfig.quality, out var booksInQuality))
                {
                    booksInQuality = new List<BookConfig>();
                    _bookQualityConfigs[bookConfig.quality] = booksInQuality;
                }

                booksInQuality.Add(bookConfig);
            }
        }

        // One empty box per bookStage entry plus the extra selection counts. For example, 5 stages
        // with preSelectCount 1 and moreSelectCount 1 give 7 boxes.
        specifyBookConfigs.Clear();
        for (int i = 0; i < chapterConfig.bookStage.Count + preSelectCount + moreSelectCount; i++)
        {
            specifyBookConfigs.Add(new List<BookConfig>());
        }
    }

    /// <summary>
    /// 由chapter去自行决计算书条件
    /// </summary>
    public bool checkPrepareBook(bool isUnlock)
    {
        // Endless mode only needs the prepare book to be unclaimed. Chapter mode also requires the
        // caller's unlock flag.
        bool ret = false;
        if (endlessStage)
        {
            ret = !hasPrepareBook;
        }
        else
        {
            ret = isUnlock && !hasPrepareBook;
        }

        return ret;
    }

    /// <summary>
    /// 检测过关是否有宝箱
    /// </summary>
    public bool checkBook(int stageIndex)
    {
        if (endlessStage)
        {
            // Endless boxes stop at bookMax, one fewer if the prepare book was taken. For example,
            // bookMax 5 with a prepare book allows 4 boxes.
            if (currentBookIndex >= endlessConfig.bookMax - (hasPrepareBook ? 1 : 0))
            {
                return false;
            }
            int count = 0;
            foreach (var item in _bookConfigs)
            {
                count += item.Value.Count;
            }
            // A box also needs at least bookSelect remaining copies, and a stageId that is a
            // multiple of bookInterval. On success the index advances and a new offer is drawn.
            bool ret = count >= endlessConfig.bookSelect && stageId % endlessConfig.bookInterval == 0;
            if (ret)
            {
                currentBookIndex++;
                reloadEndlessRandomBookConfigs(maxBookCount);
            }
            return ret;
        }

        if (currentBookIndex >= chapterConfig.bookStage.Count) // 章节后面的话不触发宝箱
        {
            return false;
        }

        // bookStage holds 1-based stage numbers, so the next stage is compared with them. Example:
        // with bookStage [5, 10], index 0 and stageIndex 4, the value 5 matches, the index becomes
        // 1 and the offer is rebuilt.
        int nextStageIndex = stageIndex + 1;
        bool result = chapterConfig.bookStage[currentBookIndex] == nextStageIndex;

        if (result == true)
        {
            currentBookIndex++;
            reloadRandomBookConfigs();
        }

        return result;
    }

    /// <summary>
    /// 通过book品质，随机获取一个book的配置
    /// </summary>
    private BookConfig getRandomBookByQuality(int bookQuality)
    {
        // Picks among the ids of this quality that still have copies, with one entry per id
        // whatever its copy count. Nothing is removed here; the callers remove a copy afterwards.
        _randomBookPool.Clear();
        if (!_bookQualityConfigs.TryGetValue(bookQuality, out var booksInQuality))
        {
            return null;
        }
        foreach (var bookConfig in booksInQuality)
        {
            if (_bookConfigs[bookConfig.id].Count > 0)
            {
                _randomBookPool.Add(bookConfig);
            }
        }

        if (_randomBookPool.Count > 0)
        {
            return _randomBookPool.getRandomOne();
        }

        return null;
    }

    /// <summary>
    /// 通过book id 或者book配置
    /// </summary>
    private BookConfig getBookById(int bookId)
    {
        // Returns the first remaining copy of the id, and null for an unknown id.
        List<BookConfig> bookConfigs = null;
        if (_bookConfigs.TryGetValue(bookId, out bookConfigs))
        {
            return bookConfigs.objectValue(0);
        }
        return null;
    }

    /// <summary>
    /// 刷新区间数据
    /// </summary>
    private void reloadSectionData()
    {
        // Without a rule config, the previous sections are kept.
        if (chapterConfig.bookRuleConfig == null)
        {
            return;
        }

        bookSectionDatas.Clear();
        List<int> sections = chapterConfig.bookRuleConfig.sections;
        for (int i = 0; i < sections.Count; i++)
        {
            // Sections overlap by moreSelectCount. Example: sections [2, 5, 8] with preSelectCount
            // 1 and moreSelectCount 1 give the ranges [0,4), [3,7) and [6,9).
            int start = i == 0 ? 0 : sections[i - 1] + preSelectCount;
            int end = i == sections.Count - 1 ? sections[i] + preSelectCount : sections[i] + preSelectCount + moreSelectCount;
            ChapterBookSectionData sectionData = new ChapterBookSectionData(start, end);
            bookSectionDatas.Add(sectionData);
        }
    }

    /// <summary>
    /// 指定book池子
    /// </summary>
    private void specifyBookPool()
    {
        // Rebuilds the copy counts and the empty boxes first, so the distribution below starts
        // from full stock. Without a rule config, the boxes stay empty and only the save cache is
        // prepared.
        reloadBook();
        printBookPool();

        if (chapterConfig.bookRuleConfig == null)
        {
            initBookCache();
            return;
        }

        reloadSectionData();

        // Quality 1 books are placed by rule only. Quality 3 books are placed by rule, and then
        // each box already holding one gets another random quality 3 book while stock lasts.
        specifyBookByQuality(1, false);
        printSpecifyBooks();
        specifyBookByQuality(3, true);
        printSpecifyBooks();

        // Next, the non-full boxes without a quality 3 book receive the id-specified quality 2
        // books front to back; each filled box leaves the list. The remaining boxes then get
        // random quality 2 books until the stock runs out.
        List<List<BookConfig>> boxes = getSpecifyBoxes(3, true);
        specifyBookByCount(2, boxes.Count, boxes);
        foreach (var bookBoxConfig in boxes)
        {
            BookConfig bookConfig = getRandomBookByQuality(2);
            if (bookConfig == null)
            {
                break;
            }
            specifyBookToBox(bookBoxConfig, bookConfig);
        }

        // 移除黄书备份
        removeBookByQuality(3);
        initBookCache();

        printSpecifyBooks();
    }

    /// <summary>
    /// removeBookByQuality
    /// </summary>
    private void removeBookByQuality(int bookQuality)
    {
        // Empties the copy lists but keeps their keys.
        if (!_bookQualityConfigs.TryGetValue(bookQuality, out var booksInQuality))
        {
            return;
        }
        foreach (var bookConfig in booksInQuality)
        {
            _bookConfigs[bookConfig.id].Clear();
        }
    }

    /// <summary>
    /// 根据配置规则指定book
    /// </summary>
    private void specifyBookByQuality(int bookQuality, bool paralleling = true)
    {
        // A rule's counts list is cycled by battle number. For example, counts [1, 2] with
        // battleCount 3 use index 1, which is 2. With no rule, count stays int.MaxValue, so every
        // id-specified book of this quality is placed in full.
        ChapterBookSpecifyConfig specify = chapterConfig.bookRuleConfig.specifies.Find(x => x.bookQuality == bookQuality);
        int count = int.MaxValue;
        if (specify != null)
        {
            // 按配置指定
            int index = battleCount % specify.counts.Count;
            count = specify.counts[index];
        }
        // What remains after the id-specified books is filled with random books of this quality,
        // one per pass, each in the section chosen by i. The remainder can go negative, in which
        // case nothing more is placed.
        count = specifyBookByCount(bookQuality, count);
        if (specify != null)
        {
            for (int i = 0; i < count; i++)
            {
                specifyBookByConfig(specify, specify.randomPos, i);
            }
        }

        // 随机填充剩余空箱
        if (paralleling)
        {
            List<List<BookConfig>> bookBoxes = getSpecifyBoxes(bookQuality);
            foreach (var bookBoxConfig in bookBoxes)
            {
                BookConfig bookConfig = getRandomBookByQuality(bookQuality);
                if (bookConfig == null)
                {
                    // Stops as soon as no copies of this quality are left.
                    return;
                }
                bookBoxConfig.Add(bookConfig);
                removeBookConfig(bookConfig);
            }
        }
    }

    /// <summary>
    /// 根据book品质，指定book个数
    /// </summary>
    /// <returns>剩余的指定数量</returns>
    private int specifyBookByCount(int bookQuality, int totalCount, List<List<BookConfig>> boxes = null)
    {
        // Walks each rule that names a book id of this quality, places up to the remaining count
        // of that book, and then empties its leftover copies. count drops by the rule's full
        // amount even when fewer copies were placed. For example, totalCount 3 with a rule of 2
        // places 2 and leaves 1.
        int count = totalCount;
        foreach (var specify in chapterConfig.bookRuleConfig.specifies)
        {
            if (count <= 0)
            {
                break;
            }
            if (specify.bookId == 0)
            {
                continue;
            }
            BookConfig bookConfig = getBookById(specify.bookId);
            if (bookConfig == null || bookConfig.quality != bookQuality)
            {
                continue;
            }

            int index = battleCount % specify.counts.Count;
            int bookCount = specify.counts[index];
            for (int i = 0; i < Mathf.Min(count, bookCount); i++)
            {
                if (boxes != null)
                {
                    specifyBookById(specify.bookId, boxes);
                }
                else
                {
                    specifyBookByConfig(specify, specify.randomPos, i);
                }
            }
            _bookConfigs[specify.bookId].Clear(); // 清空黄书，避免黄书刷到随机book池
            count -= bookCount;
        }

        return count;
    }

    /// <summary>
    /// 通过id指定book
    /// </summary>
    private void specifyBookById(int bookId, List<List<BookConfig>> boxes)
    {
        // Fills the first listed box and removes it from the list, so repeated calls spread the
        // books over successive boxes. When no copy of the id is left, the box list is unchanged.
        if (boxes.Count <= 0)
        {
            return;
        }
        BookConfig bookConfig = getBookById(bookId);
        if (bookConfig == null)
        {
            return;
        }

        List<BookConfig> bookBoxConfig = boxes[0];
        specifyBookToBox(bookBoxConfig, bookConfig);

        boxes.RemoveAt(0);
    }

    /// <summary>
    /// 根据配置，指定book
    /// </summary>
    private void specifyBookByConfig(ChapterBookSpecifyConfig item, bool randomPos, int selectCount)
    {
        // A quality rule draws a random book of that quality, while an id rule uses that exact
        // book. Empty boxes in the candidate range are preferred.
        List<List<BookConfig>> bookBoxes = getBookBoxes(randomPos, selectCount);
        if (bookBoxes.Count == 0)
        {
            return;
        }
        BookConfig bookConfig = null;
        if (item.bookQuality > 0)
        {
            bookConfig = getRandomBookByQuality(item.bookQuality);
        }
        else if (item.bookId > 0)
        {
            bookConfig = getBookById(item.bookId);
        }
        if (bookConfig == null)
        {
            return;
        }

        List<BookConfig> bookBoxConfig = getBookBox(bookBoxes, true);
        specifyBookToBox(bookBoxConfig, bookConfig);
    }

    /// <summary>
    /// 将指定的book放入某个箱子
    /// </summary>
    private void specifyBookToBox(List<BookConfig> box, BookConfig bookConfig)
    {
        box.Add(bookConfig);
        removeBookConfig(bookConfig);
    }

    /// <summary>
    /// 获取箱子书
    /// </summary>
    private List<List<BookConfig>> getBookBoxes(bool randomPos, int selectCount = 0)
    {
        specifyBooks.Clear();
        // Section-limited placement only applies while selectCount is below the number of
        // sections; beyond that, and when there are no sections at all, any non-full box
        // qualifies, which also avoids a modulo by zero.
        if (selectCount >= bookSectionDatas.Count)
        {
            randomPos = true;
        }
        if (randomPos)
        {
            foreach (var bookBoxConfig in specifyBookConfigs)
            {
                if (bookBoxConfig.Count < maxBookCount)
                {
                    specifyBooks.Add(bookBoxConfig);
                }
            }
        }
        else
        {
            int sectionIndex = selectCount % bookSectionDatas.Count;
            ChapterBookSectionData sectionData = bookSectionDatas[sectionIndex];
            // Section bounds index specifyBookConfigs directly, so end must not exceed the number
            // of boxes.
            for (int i = sectionData.start; i < sectionData.end; i++)
            {
                List<BookConfig> bookBoxConfig = specifyBookConfigs[i];
                if (bookBoxConfig.Count < maxBookCount)
                {
                    specifyBooks.Add(bookBoxConfig);
                }
            }
        }
        return specifyBooks;
    }

    /// <summary>
    /// 获取特定品质
    /// </summary>
    private List<List<BookConfig>> getSpecifyBoxes(int bookQuality, bool exclude = false)
    {
        specifyBooks.Clear();
        foreach (var bookBoxConfig in specifyBookConfigs)
        {
            if (bookBoxConfig.Count < maxBookCount)
            {
                BookConfig bookConfig = bookBoxConfig.Find(x => x.quality == bookQuality);
                // With exclude false, the non-full boxes holding a book of this quality are
                // returned; with exclude true, those holding none.
                if (!exclude && bookConfig != null || exclude && bookConfig == null)
                {
                    specifyBooks.Add(bookBoxConfig);
                }
            }
        }
        return specifyBooks;
    }

    /// <summary>
    /// 获取一个空的箱子（如果有）
    /// </summary>
    private List<BookConfig> getBookBox(List<List<BookConfig>> bookBoxes, bool emptyFirst = true)
    {
        // The caller must pass a non-empty list. A box is chosen at random among the empty ones,
        // or among all of them if none is empty.
        List<List<BookConfig>> boxes = bookBoxes;
        if (emptyFirst)
        {
            boxes = bookBoxes.FindAll(x => x.Count == 0);
            if (boxes.Count == 0)
            {
                boxes = bookBoxes;
            }
        }
        return boxes.getRandomOne();
    }

    /// <summary>
    /// 获取随机宝箱配置
    /// </summary>
    private List<BookConfig> getBookConfigs()
    {
        // The fixed id lists in chapterConfig.bookPool are served first, in order. After that the
        // pre-assigned boxes are returned one per call. With 7 boxes, the calls return boxes 0 to
        // 6, and the next call returns a new empty list.
        if (currentBookPoolIndex < chapterConfig.bookPool.Count)
        {
            List<int> specifyIds = chapterConfig.bookPool[currentBookPoolIndex];
            currentBookPoolIndex++;
            List<BookConfig> bookConfigs = new List<BookConfig>();
            foreach (var bookId in specifyIds)
            {
                bookConfigs.Add(DataHandler<BookDataHandler>.Instance.configRoot.getBookConfig(bookId));
            }
            return bookConfigs;
        }
        else
        {
            currentBookRuleIndex++;
            if (currentBookRuleIndex > specifyBookConfigs.Count)
            {
                return new List<BookConfig>();
            }
            int index = Mathf.Min(Mathf.Max(0, currentBookRuleIndex - 1), specifyBookConfigs.Count - 1);
            // The returned list is the live box, so the offer building later appends to it.
            return specifyBookConfigs[index];
        }
    }

    /// <summary>
    /// 获取喊选宝箱
    /// </summary>
    public List<BookConfig> getSelectBookConfigs()
    {
        // Builds the pool if needed, then copies the first 3 entries in chapter mode, or bookCount
        // entries in endless mode. The returned list is reused by later calls.
        reloadPrepareBooks();
        _selectBookConfigs.Clear();

        int count = 3;
        if (endlessStage)
        {
            count = endlessConfig.bookCount;
        }

        for (int i = 0; i < count; i++)
        {
            if (i >= selectBookPool.Count)
            {
                break;
            }
            _selectBookConfigs.Add(selectBookPool[i]);
        }

        return _selectBookConfigs;
    }

    /// <summary>
    /// 刷新喊选宝箱
    /// </summary>
    public List<BookConfig> getRefreshBookConfigs(List<BookConfig> originList)
    {
        // Each shown book that does not return to the pool loses one copy. A new offer of 3 is
        // then drawn from scratch, capped at the best quality just shown; for example, shown
        // qualities 1, 2 and 1 limit the new offer to quality 2 or lower. The new offer is
        // returned through selectBookPool.
        foreach (var bookConfig in originList)
        {
            unselectBookConfig(bookConfig);
        }

        int quality = 1;
        foreach (var bookConfig in originList)
        {
            quality = Mathf.Max(quality, bookConfig.quality);
        }

        _randomBookPool.Clear();
        _exceptBookPool.Clear();
        reloadRandomBookConfigsByQuality(new List<BookConfig>(), 3, quality);
        return selectBookPool;
    }

    /// <summary>
    /// 刷新随机宝箱
    /// </summary>
    private void reloadRandomBookConfigs()
    {
        // Every id in the next config list gets a key in _bookConfigs. Books that return to the
        // pool gain a copy, and the rest of the offer is filled up to maxBookCount from books no
        // better than the best listed one.
        _randomBookPool.Clear();
        _exceptBookPool.Clear();

        var configs = getBookConfigs();

        int quality = 1;
        foreach (var bookConfig in configs)
        {
            List<BookConfig> chapterBookConfigs = _bookConfigs.objectValue(bookConfig.id);
            if (chapterBookConfigs == null)
            {
                chapterBookConfigs = new List<BookConfig>();
                _bookConfigs.Add(bookConfig.id, chapterBookConfigs);
            }
            if (bookConfig.returnToPool)
            {
                chapterBookConfigs.Add(bookConfig);
            }
            quality = Mathf.Max(quality, bookConfig.quality);
        }
        reloadRandomBookConfigsByQuality(configs, maxBookCount, quality);
    }

    /// <summary>
    /// 刷新随机宝箱选书池子
    /// </summary>
    public void reloadPrepareBooks()
    {
        // Does nothing while an offer is pending or after the prepare book was claimed.
        if (selectBookPool.Count > 0 || hasPrepareBook)
        {
            return;
        }

        if (endlessStage)
        {
            reloadEndlessRandomBookConfigs(maxBookCount);
        }
        else
        {
            reloadRandomBookConfigs();
        }
    }

    /// <summary>
    /// 刷新随机宝箱
    /// </summary>
    private void reloadEndlessRandomBookConfigs(int count)
    {
        // Endless offers draw from every quality up to 3.
        _randomBookPool.Clear();
        _exceptBookPool.Clear();

        var configs = getBookConfigs();

        reloadRandomBookConfigsByQuality(configs, count, 3);
    }

    // 随机宝箱：品质六成白，三成蓝，一成金
    private void reloadRandomBookConfigsByQuality(List<BookConfig> list, int count, int maxQuality)
    {
        // Every remaining copy is one ticket, so an id with 3 copies is three times as likely to
        // be drawn as an id with 1. Ids already in the list and ids above maxQuality are left out.
        selectBookPool.Clear();
        // 将所有宝箱放进去
        foreach (var kv in _bookConfigs)
        {
            if (kv.Value.Count == 0)
            {
                continue;
            }

            BookConfig bookConfig = kv.Value[0];
            if (list.Find(x => x.id == bookConfig.id) == null && bookConfig.quality <= maxQuality)
            {
                _randomBookPool.AddRange(kv.Value);
            }
        }

        // 随机放进池子
        for (int i = list.Count; i < count; i++)
        {
            if (_randomBookPool.Count <= 0)
            {
                // Once no distinct id is left, copies of ids already drawn are used. Example: a
                // single id with 3 copies and a count of 3 yields that id three times.
                if (_exceptBookPool.Count <= 0)
                {
                    break;
                }
                BookConfig randomConfig = _exceptBookPool.getRandomOneByRemove();
                list.Add(randomConfig);
                continue;
            }

            BookConfig bookConfig = _randomBookPool.getRandomOneByRemove();
            list.Add(bookConfig);

            // 移除重复的
            for (int k = _randomBookPool.Count; k > 0; k--)
            {
                int index = k - 1;
                BookConfig temp = _randomBookPool[index];
                if (temp.id == bookConfig.id)
                {
                    _randomBookPool.RemoveAt(index);
                    _exceptBookPool.Add(temp);
                }
            }
        }

        // Shuffled so that entries placed before the draw do not always come first in the offer.
        list.Shuffle();
        selectBookPool.AddRange(list);
    }

    /// <summary>
    /// 选择某种宝箱之后，移除某种宝箱
    /// </summary>
    private void removeBookConfig(BookConfig bookConfig, int addLevel = 1)
    {
        // 移除随机宝箱
        List<BookConfig> configs = _bookConfigs.objectValue(bookConfig.id);
        // Removes up to addLevel copies, bounded by the copies left. For example, 1 copy with
        // addLevel 2 removes only 1.
        if (configs != null)
        {
            int count = Mathf.Min(configs.Count, addLevel);
            if (count > 0)
            {
                configs.RemoveRange(0, count);
            }
        }
    }

    /// <summary>
    /// 选择某种宝箱之后，
    /// </summary>
    public void selectBookConfig(BookConfig bookConfig, int addLevel = 1, bool endlessStage = false)
    {
        // The endlessStage parameter hides the property of the same name, so the caller decides
        // the mode. Outside endless mode, every other shown book that is not the same object as
        // the choice is released through unselectBookConfig.
        removeBookConfig(bookConfig, addLevel);

        // 无尽模式可刷新宝箱池
        if (!endlessStage)
        {
            if (_selectBookConfigs != null)
            {
                foreach(var bookConfig2 in _selectBookConfigs)
                { 
                    if (ReferenceEquals(bookConfig2, bookConfig) == false)
                    {
                        unselectBookConfig(bookConfig2);
                    }
                }
            }
        }
    }

    public void selectBookOver()
    {
        // Drops the offered front of the pool (3 entries, or bookCount in endless mode) and clears
        // the shown list.
        int count = 3;
        if (endlessStage)
        {
            count = endlessConfig.bookCount;
        }

        count = Mathf.Min(selectBookPool.Count, count);
        if (count > 0)
        {
            selectBookPool.RemoveRange(0, count);
        }
        _selectBookConfigs.Clear();
    }

    /// <summary>
    /// 刷新选择后随机宝箱池子
    /// </summary>
    private void unselectBookConfig(BookConfig bookConfig)
    {
        // 移除随机宝箱
        List<BookConfig> configs = _bookConfigs.objectValue(bookConfig.id);
        if (configs != null)
        {
            // Books marked returnToPool keep their copies; any other book loses one copy.
            if (!bookConfig.returnToPool)
            {
                configs.Remove(bookConfig);
            }
        }
    }

    private void printSpecifyBooks()
    {
    }

    private void printBookPool()
    {
    }
    #endregion

    #region buff系统

    /// <summary>
    /// currentBuffSelectCount counts the stages since the last buff offer; buffSelectCount is the
    /// interval that triggers one.
    /// </summary>
    public int currentBuffSelectCount { get; private set; } // buff刷新次数
    public int buffSelectCount { get; private set; } // buff刷新触发机制

    // 顺序排序
    public List<BuffConfig> buffConfigs { get; private set; }

    private List<BuffConfig> _selectBuffConfigs; // 喊选数组
    private List<BuffConfig> _randomBuffPool; // 可随机的buff池子

    /// <summary>
    /// 开始
    /// </summary>
    private void startBuff()
    {
        _selectBuffConfigs = new List<BuffConfig>();
        _randomBuffPool = new List<BuffConfig>();
    }

    /// <summary>
    /// 重载buff数据
    /// </summary>
    private void reloadBuff(int buffInterval)
    {
        buffSelectCount = buffInterval;
        // selectBuffConfig removes entries from this list as buffs are chosen.
        buffConfigs = DataHandler<BuffDataHandler>.Instance.getUnlockBuffConfigs(unlockChapterId);
    }

    /// <summary>
    /// 检测过关是否有buff
    /// </summary>
    public bool checkBuff()
    {
        // Chapter mode only. For example, with an interval of 10 the 10th call returns true and
        // resets the counter. When no buffs are left, the counter keeps rising and the check keeps
        // failing.
        if (endlessStage)
        {
            return false;
        }
        currentBuffSelectCount++;
        bool isBuff = currentBuffSelectCount >= buffSelectCount && buffConfigs.Count > 0;
        if (isBuff)
        {
            currentBuffSelectCount = 0;
        }
        return isBuff;
    }

    /// <summary>
    /// 随机选中的几个buff
    /// </summary>
    public List<BuffConfig> getRandomBuffConfigs()
    {
        // Draws up to MaxSelectCount distinct buffs without removing them from buffConfigs. The
        // returned list is reused by the next call.
        _selectBuffConfigs.Clear();
        _randomBuffPool.Clear();
        _randomBuffPool.AddRange(buffConfigs);

        for (int i = 0; i < MaxSelectCount; i++)
        {
            if (_randomBuffPool.Count == 0)
            {
                break;
            }
            BuffConfig randomBuffConfig = _randomBuffPool.getRandomOneByRemove();
            _selectBuffConfigs.Add(randomBuffConfig);
        }

        return _selectBuffConfigs;        
    }

    /// <summary>
    /// 刷新选择后随机buff池子
    /// </summary>
    public void selectBuffConfig(BuffConfig buffConfig)
    {
        // Removing the chosen buff keeps it out of later offers.
        if (buffConfig != null)
        {
            buffConfigs.Remove(buffConfig);
        }
    }
    #endregion

    #region 缓存
    /// <summary>
    /// Created fresh or taken from loadData. saveData writes into this same dictionary and returns
    /// it.
    /// </summary>
    public Dictionary<string, object> cacheData { get; private set; }
    /// <summary>
    /// One list of ids per box, in the same order as specifyBookConfigs. saveData indexes them
    /// together, so their counts must match.
    /// </summary>
    public List<List<object>> specifyListData { get; private set; }
    public Dictionary<string, object> bookMapData { get; private set; }

    /// <summary>
    /// Ids of the pending selectBookPool, written in order by saveData.
    /// </summary>
    public List<int> selectBookList { get; private set; } // 已经选过的书
    /// <summary>
    /// Stage ids in play order. reloadStageByCache rebuilds the stage list from these ids when any
    /// are present.
    /// </summary>
    public List<string> stageIdList { get; private set; } // 战斗前选过的stageIdList，一局

    // 加载缓存数据
    public void loadData(Dictionary<string, object> data)
    {
        if (data == null)
        {
            reloadDataByCreate();
        }
        else
        {
            reloadDataByData(data);
        }
    }

    // 重载数据
    private void reloadDataByCreate()
    {
        // A fresh run resets the counters and distributes the boxes. reloadData must already have
        // run, because specifyBookPool reads chapterConfig.
        cacheData = new Dictionary<string, object>();
        selectBookList = new List<int>();

        // 可复活次数
        currentReviveCount = 0;
        currentExtraReviveCount = 0;

        // buff
        currentBuffSelectCount = 0;
        // book
        endlessBookAdsCount = 0;
        isContinue = false;

        specifyBookPool();
    }

    private void reloadDataByData(Dictionary<string, object> data)
    {
        // The caller's dictionary is kept by reference, so later saveData calls modify that same
        // object.
        cacheData = data;

        // 重新选择关卡
        stageIdList.Clear();
        List<object> stageIdData = data.listValue("stageIdList", null);
        if (stageIdData != null)
        {
            foreach (var item in stageIdData)
            {
                stageIdList.Add(item.toString());
            }
        }

        isContinue = true;
        started = data.boolValue("started");
        hasPrepareBuff = data.boolValue("hasPrepareBuff");
        hasPrepareBook = data.boolValue("hasPrepareBook");
        hasPrepareAdventure = data.boolValue("hasPrepareAdventure");

        // 冒险
        currentAdventureIndex = data.intValue("currentAdventureIndex");

        // book
        currentBookIndex = data.intValue("currentBookIndex");
        currentBookPoolIndex = data.intValue("currentBookPoolIndex");
        currentBookRuleIndex = data.intValue("currentBookRuleIndex");

        // buff
        currentBuffSelectCount = data.intValue("currentBuffSelectCount");
        // book
        preSelectCount = data.intValue("preSelectCount");
        moreSelectCount = data.intValue("moreSelectCount");

        // 可复活次数
        currentReviveCount = data.intValue("currentReviveCount");
        currentExtraReviveCount = data.intValue("currentExtraReviveCount");

        // book
        endlessBookAdsCount = data.intValue("endlessBookAdsCount");

        rewardGoldRate = data.floatValue("rewardGoldRate");
        rightBetCount = data.intValue("rightBetCount");
        maxRightBetCount = data.intValue("maxRightBetCount");
        duration = data.intValue("duration");
        killNum = data.intValue("killNum");
        score = data.intValue("score");

        #region book
        // Sections depend only on chapterConfig and the restored selection counts, so they are
        // rebuilt rather than cached.
        reloadSectionData();

        bookMapData = data.dictionaryValue("bookMap", null);
        List<object> specifyBooks = data.listValue("specifyList", null);

        // If either book entry is missing, the boxes are distributed anew instead of being
        // restored.
        if (bookMapData == null || specifyBooks == null)
        {
            specifyBookPool();
        }
        else
        {
            // Saved counts become copies again; for example, the pair "12" → 2 gives two
            // references to config 12. Add throws on an existing key, so this expects _bookConfigs
            // to be empty.
            foreach (var kv in bookMapData)
            {
                int bookId = kv.Key.toInt(0);
                BookConfig bookConfig = DataHandler<BookDataHandler>.Instance.configRoot.getBookConfig(bookId);
                List<BookConfig> bookConfigs = new List<BookConfig>();
                for (int i = 0; i < kv.Value.toInt(); i++)
                {
                    bookConfigs.Add(bookConfig);
                }

                _bookConfigs.Add(bookId, bookConfigs);
            }

            specifyListData = new List<List<object>>();
            foreach (var bookBoxConfigData in specifyBooks)
            {
                List<object> bookBoxDataList = new List<object>();
                specifyListData.Add(bookBoxDataList);

                List<BookConfig> bookBoxConfigList = new List<BookConfig>();
                // Boxes are appended, so this expects specifyBookConfigs to start empty, as it is
                // after construction.
                specifyBookConfigs.Add(bookBoxConfigList);

                List<object> configIds = bookBoxConfigData.toList();
                foreach (var item in configIds)
                {
                    bookBoxDataList.Add(item);

                    BookConfig bookConfig = DataHandler<BookDataHandler>.Instance.configRoot.getBookConfig(item.toInt());
                    bookBoxConfigList.Add(bookConfig);
                }
            }

            printSpecifyBooks();
        }

        // The pending offer is restored in its saved order from the stored ids.
        selectBookPool.Clear();
        selectBookList = cacheData.intListValue("selectBookList");
        foreach (int bookId in selectBookList)
        {
            BookConfig bookConfig = DataHandler<BookDataHandler>.Instance.configRoot.getBookConfig(bookId);
            selectBookPool.Add(bookConfig);
        }
        #endregion
    }

    /// <summary>
    /// Prepares one empty id list per box so that saveData can write box i into specifyListData[i].
    /// </summary>
    private void initBookCache()
    {
        bookMapData = new Dictionary<string, object>();
        specifyListData = new List<List<object>>();
        foreach (var bookBoxConfig in specifyBookConfigs)
        {
            List<object> bookBoxDataList = new List<object>();
            specifyListData.Add(bookBoxDataList);
        }
    }

    // 保存数据
    public Dictionary<string, object> saveData()
    {
        // Requires loadData to have run first, because cacheData, bookMapData, specifyListData and
        // selectBookList are created there.
        cacheData["started"] = started;
        cacheData["hasPrepareBuff"] = hasPrepareBuff;
        cacheData["hasPrepareBook"] = hasPrepareBook;
        cacheData["hasPrepareAdventure"] = hasPrepareAdventure;

        // 冒险
        cacheData["currentAdventureIndex"] = currentAdventureIndex;

        // book
        cacheData["currentBookIndex"] = currentBookIndex;
        cacheData["currentBookPoolIndex"] = currentBookPoolIndex;
        cacheData["currentBookRuleIndex"] = currentBookRuleIndex;

        // buff
        cacheData["currentBuffSelectCount"] = currentBuffSelectCount;
        // book
        cacheData["preSelectCount"] = preSelectCount;
        cacheData["moreSelectCount"] = moreSelectCount;

        // 可复活次数
        cacheData["currentReviveCount"] = currentReviveCount;
        cacheData["currentExtraReviveCount"] = currentExtraReviveCount;

        // book
        cacheData["endlessBookAdsCount"] = endlessBookAdsCount;

        cacheData["rewardGoldRate"] = rewardGoldRate;
        cacheData["rightBetCount"] = rightBetCount;
        cacheData["maxRightBetCount"] = maxRightBetCount;
        cacheData["duration"] = duration;
        cacheData["killNum"] = killNum;
        cacheData["score"] = score;

        #region book
        // Keys are ids as strings and values are copy counts. Exhausted ids are saved as 0 and
        // come back as empty lists.
        foreach (var kv in _bookConfigs)
        {
            bookMapData[kv.Key + ""] = kv.Value.Count;
        }
        cacheData["bookMap"] = bookMapData;

        for (int i = 0; i < specifyBookConfigs.Count; i++)
        {
            List<BookConfig> bookBoxConfig = specifyBookConfigs[i];
            List<object> bookBoxData = specifyListData[i];
            bookBoxData.Clear();
            foreach (var bookConfig in bookBoxConfig)
            {
                bookBoxData.Add(bookConfig.id);
            }
        }
        cacheData["specifyList"] = specifyListData;

        selectBookList.Clear();
        foreach (BookConfig bookConfig in selectBookPool)
        {
            selectBookList.Add(bookConfig.id);
        }
        cacheData["selectBookList"] = selectBookList;
        #endregion

        #region stage
        // The current stage order is saved so that a resumed run replays the same sequence.
        stageIdList.Clear();
        foreach (ChapterStageConfig config in stageConfigs)
        {
            stageIdList.Add(config.id);
        }
        cacheData["stageIdList"] = stageIdList;
        #endregion

        return cacheData;
    }

    #endregion

    #region 章节

    /// <summary>
    /// Assigned only in endless mode; chapter reloads leave the previous value.
    /// </summary>
    public EndlessChapterConfigRoot endlessConfig { get; private set; }
    public ChapterConfig chapterConfig { get; private set; }
    public ChapterData chapterData { get; private set; }

    public bool endlessStage { get; private set; }

    public int chapterId { get; private set; } // 当前章节号
    /// <summary>
    /// Number of stages already started. checkChapterOver reads the stage at this index and then
    /// increments it.
    /// </summary>
    public int currentStageIndex { get; private set; } // 当前关卡 stage配置数量
    public List<ChapterStageConfig> stageConfigs { get; private set; } // 关卡配置
    /// <summary>
    /// Scratch grouping of stages by group, rebuilt by the stage builders.
    /// </summary>
    public List<List<ChapterStageConfig>> stageConfigList { get; private set; } // 关卡配置的备份
    public Dictionary<int, List<ChapterStageConfig>> stageConfigDict { get; private set; } // 关卡配置的备份
    public List<ChapterLevelConfig> levelConfigs { get; private set; } // 章节配置
    /// <summary>
    /// Maps a 1-based level to its enemy count, as built by reloadChapterLevels.
    /// </summary>
    public Dictionary<int, ChapterLevelConfig> levelDict { get; private set; } // 关卡到章节的映射

    public float rewardGoldRate { get; private set; } // 章节奖励
    public double rewardGold { get; private set; } // 章节奖励
    /// <summary>
    /// For example, a rewardGold of 5000 with a rate of 0.002 gives 10 per enemy.
    /// </summary>
    public double singleEnemyGold
    {
        get { return rewardGold * rewardGoldRate; }
    }

    public ChapterLevelConfig getLevelConfig(int level)
    {
        return levelDict.objectValue(level);
    }

    public int stageId
    {
        // In endless mode the stages of all chapters before chapterId are added, so numbering
        // continues across chapters. After checkChapterOver, stageId is the 1-based number of the
        // stage just started.
        get { return endlessStage ? endlessConfig.getTotalStage(chapterId) + currentStageIndex : currentStageIndex; }
    }
    public int stageIndex
    {
        get { return stageId - 1; }
    }

    /// <summary>
    /// Endless difficulty continues from the total stage count, while chapters start at difficulty
    /// 0.
    /// </summary>
    public int difficultyIndex
    {
        get { return endlessStage ? endlessConfig.getTotalStage(chapterId) : 0; }
    }

    public bool isOver
    {
        get { return currentStageIndex >= stageConfigs.Count; }
    }

    /// <summary>
    /// 开始
    /// </summary>
    private void startChapter()
    {
        // Only allocates containers; reloadChapter and the stage builders fill them.
        stageConfigs = new List<ChapterStageConfig>();
        stageConfigList = new List<List<ChapterStageConfig>>();
        stageConfigDict = new Dictionary<int, List<ChapterStageConfig>>();
        levelConfigs = new List<ChapterLevelConfig>();
        levelDict = new Dictionary<int, ChapterLevelConfig>();
        stageIdList = new List<string>();
    }

    /// <summary>
    /// 重载章节数据
    /// </summary>
    private void reloadChapter(int chapter, int stageIndex = 0, bool endless = false)
    {
        // Endless runs share one chapter config from the endless root. Only chapter runs have
        // player progress data.
        chapterId = chapter;
        currentStageIndex = stageIndex;
        endlessStage = endless;

        if (endlessStage)
        {
            endlessConfig = DataHandler<EndlessDataHandler>.Instance.configRoot;
            chapterConfig = endlessConfig.chapterConfig;
        }
        else
        {
            chapterConfig = DataHandler<ChapterDataHandler>.Instance.configRoot.getChapterConfig(chapterId);
        }

        // 当前章节关卡数据
        if (!endlessStage)
        {
            chapterData = DataHandler<ChapterDataHandler>.Instance.dataRoot.getChapterData(chapterId);
            // Compares this chapter against the chapter id stored in the progress data.
            hasAlreadyPassed = DataHandler<ChapterDataHandler>.Instance.dataRoot.chapterId > chapterId;
        }
        else
        {
            chapterData = null;
            hasAlreadyPassed = false;
        }

        // 刷新章节结算
        updateChapterGoldRate();
    }

    /// <summary>
    /// 刷新关卡
    /// </summary>
    public void reloadStageByCreate()
    {
        // Stages named by each roguelike entry are gathered by group. The group order and the
        // stages inside each group are shuffled, then appended with difficulty by running
        // position. shuffleStage then appends every remaining group in config order.
        stageConfigs.Clear();
        int index = 0;

        // 房间
        stageConfigDict.Clear();
        List<ChapterStageConfig> stageConfigList = chapterConfig.stageConfigs;
        foreach (var rogueStages in chapterConfig.roguelike)
        {
            this.stageConfigList.Clear();
            foreach (var stageGroup in rogueStages)
            {
                for (int i = 0; i < stageConfigList.Count; i++)
                {
                    ChapterStageConfig stageConfig = stageConfigList[i];
                    if (stageGroup == stageConfig.group)
                    {
                        if (!stageConfigDict.TryGetValue(stageConfig.group, out var stages))
                        {
                            stages = new List<ChapterStageConfig>();
                            stageConfigDict[stageConfig.group] = stages;
                            this.stageConfigList.Add(stages);
                        }
                        stages.Add(stageConfig);
                    }
                }
            }

            this.stageConfigList.Shuffle();
            foreach (List<ChapterStageConfig> stageList in this.stageConfigList)
            {
                stageList.Shuffle();
                foreach (var stageConfig in stageList)
                {
                    // 根据难度增加关卡血量攻击
                    ChapterDifficultyConfig config = chapterConfig.getDifficultyConfig(index + difficultyIndex);
                    // The shuffled stage supplies only the id. The template at the same running
                    // position and the difficulty for that position supply the rest, so index must
                    // stay below the template count.
                    ChapterStageConfig stage = new ChapterStageConfig(stageConfig.id, stageConfigList[index], config.healthRate, config.attackRate, config.defenseRate);
                    this.stageConfigs.Add(stage);
                    index++;
                }
            }
        }
        shuffleStage(false, ref index);
        reloadChapterLevels();
    }

    /// <summary>
    /// 重新计算跳关（用于无尽模式）
    /// </summary>
    public void reloadSkipStage()
    {
        // Turns an absolute endless stage index into a chapter and an offset. For example, with 20
        // stages per chapter, index 45 becomes chapter 3 with index 5.
        if (endlessStage)
        {
            chapterId = currentStageIndex / chapterConfig.stageConfigs.Count + 1;
            currentStageIndex -= (chapterId - 1) * chapterConfig.stageConfigs.Count;
        }
    }

    /// <summary>
    /// 刷新关卡
    /// </summary>
    public void reloadStageByCache()
    {
        // Without cached ids, the stage list is built fresh.
        if (stageIdList.Count == 0)
        {
            reloadStageByCreate();
            return;
        }

        stageConfigs.Clear();
        List<ChapterStageConfig> stageConfigList = chapterConfig.stageConfigs;
        for (int i = 0; i < stageIdList.Count; i++)
        {
            string stageId = stageIdList[i];
            // 根据难度增加关卡血量攻击
            ChapterDifficultyConfig config = chapterConfig.getDifficultyConfig(i + difficultyIndex);
            // Cached ids are paired with the templates and difficulty at the same positions, which
            // keeps the saved order.
            ChapterStageConfig stageConfig = new ChapterStageConfig(stageId, stageConfigList[i], config.healthRate, config.attackRate, config.defenseRate);
            this.stageConfigs.Add(stageConfig);
        }

        reloadChapterLevels();
    }

    /// <summary>
    /// 刷新关卡
    /// </summary>
    public void shuffleStage(bool shuffleSection, ref int index)
    {
        // 按照章节的数量打乱数据
        List<ChapterStageConfig> stageConfigList = chapterConfig.stageConfigs;
        this.stageConfigList.Clear();
        // Groups already present in stageConfigDict gain stages here but are not listed again, so
        // only new groups are appended below.
        for (int i = 0; i < stageConfigList.Count; i++)
        {
            ChapterStageConfig stageConfig = stageConfigList[i];
            if (!stageConfigDict.TryGetValue(stageConfig.group, out var stages))
            {
                stages = new List<ChapterStageConfig>();
                stageConfigDict[stageConfig.group] = stages;
                this.stageConfigList.Add(stages);
            }
            stages.Add(stageConfig);
        }

        if (shuffleSection)
        {
            this.stageConfigList.Shuffle();
        }

        foreach (var stageConfig in this.stageConfigList)
        {
            stageConfig.Shuffle();
            foreach (var stage in stageConfig)
            {
                ChapterDifficultyConfig config = chapterConfig.getDifficultyConfig(index + difficultyIndex);
                // 根据难度增加关卡血量攻击
                ChapterStageConfig stageConfig2 = new ChapterStageConfig(stage.id, stageConfigList[index], config.healthRate, config.attackRate, config.defenseRate);
                this.stageConfigs.Add(stageConfig2);
                index++;
            }
        }
    }

    /// <summary>
    /// Level i covers the stages after bookStage[i-1] up to bookStage[i], and its value is the
    /// enemy total of those stages. For example, bookStage [5, 10] gives level 1 for stages 1–5 and
    /// level 2 for stages 6–10.
    /// </summary>
    private void reloadChapterLevels()
    {
        levelDict.Clear();
        levelConfigs.Clear();
        for (int i = 0; i < chapterConfig.bookStage.Count; i++)
        {
            int level = i + 1;
            int start = (i == 0 ? 0 : chapterConfig.bookStage[i - 1]) + 1; // 总stage计算
            int end = chapterConfig.bookStage[i];
            int count = 0;
            for (int j = start; j <= end; j++)
            {
                ChapterStageConfig chapterStageConfig = stageConfigs[j - 1];
                StageConfig stageConfig = DataHandler<StageDataHandler>.Instance.configRoot.getStageConfig(chapterStageConfig.id);
                count += stageConfig.getTotalEnemyCount();
            }
            ChapterLevelConfig levelConfig = new ChapterLevelConfig(level, count);
            levelConfigs.Add(levelConfig);
            levelDict.Add(level, levelConfig);
            Debug.Log("level: " + level + " exp: " + count);
        }
    }

    /// <summary>
    /// 更新章节金币
    /// </summary>
    private void updateChapterGoldRate()
    {
        // Endless mode uses a randomised rate. Chapter mode sums the positive gold entries of the
        // repeat reward and fixes the rate at 0.002; with no reward id, rewardGold keeps its
        // earlier value.
        if (endlessStage)
        {
            rewardGoldRate = FloatConvert.toCCRandom01(0.007f) + 0.001f;
            return;
        }
        int rewardId = chapterConfig.repeatRewardId;
        if (rewardId > 0)
        {
            List<ObjectKeyCount> rewardList = ConfigHandler<RewardDataHandler>.Instance.GetRewardList(rewardId);
            double totalCount = 0;
            foreach (var item in rewardList)
            {
                if (item.Count > 0 && item.Key == "resourceGold")
                {
                    totalCount += item.Count;
                }
            }

            rewardGold = totalCount;
        }
        rewardGoldRate = 0.002F;
    }

    /// <summary>
    /// Endless gold comes from the first reward band that contains stageId, or from the last band
    /// when none matches.
    /// </summary>
    private void updateChapterGold()
    {
        if (endlessStage)
        {
            ChapterRewardConfig rewardConfig = null;
            foreach (var config in endlessConfig.intervalReward)
            {
                if (config.maxStage >= stageId && config.minStage <= stageId)
                {
                    rewardConfig = config;
                    break;
                }
            }
            if (rewardConfig == null)
            {
                rewardConfig = endlessConfig.intervalReward[endlessConfig.intervalReward.Count - 1];
            }

            rewardGold = rewardConfig.rewardGold;
        }
    }

    #region 游戏相关
    /// <summary>
    /// 检测章节是否结束
    /// </summary>
    public StageData checkChapterOver()
    {
        // Returns null once every stage has been started; otherwise it builds the current stage
        // and advances. A missing stage config is logged and still passed on.
        if (currentStageIndex >= stageConfigs.Count)
        {
            return null;
        }

        ChapterStageConfig stageConfig = stageConfigs[currentStageIndex];
        StageConfig configRoot = DataHandler<StageDataHandler>.Instance.configRoot.getStageConfig(stageConfig.id);
        if (configRoot == null)
        {
            Debug.LogErrorFormat("找不到关卡: " + stageConfig.id);
        }
        // stageId + 1 is computed before the increment below, so it equals the number of the stage
        // being started.
        StageData data = new StageData(configRoot, stageConfig, chapterConfig.getExchangeConfigs(stageId + 1));

        data.stageIndex = currentStageIndex;

        currentStageIndex++;

        updateChapterGold();

        return data;
    }

    /// <summary>
    /// 检测章节是否结束
    /// </summary>
    public void testChapterOver()
    {
        // Marks the run as passed and moves to the final stage, so the next checkChapterOver
        // starts that stage.
        passed = true;
        currentStageIndex = stageConfigs.Count - 1;
    }
    #endregion
    #endregion
}
