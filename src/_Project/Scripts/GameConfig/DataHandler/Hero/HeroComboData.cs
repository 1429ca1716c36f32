/*
 * Tracks a hero's combos for one run: how many copies of each book id were gained, the combo books
 * made from combos, and their saved states. addBook and addCombo only record the change and set a
 * dirty flag. update then recomputes every combo's status once per change: a combo is active when
 * all its required books are held and no satisfied parent combo covers it. toCacheData saves only
 * the states; initialize(parameters) rebuilds them and empties the combo list, so combos must be
 * added again through addCombo.
 */
using System.Collections.Generic;

/// <summary>
/// 英雄连击数据：可用连击的状态，按本局获得的书本激活/失效连击
/// 凑齐连击所需书本时激活；包含它的更大连击激活时，它失效
/// 缓存格式：{ "states": [HeroBookStateData缓存...] }
/// </summary>
public class HeroComboData : UnitCacheData
{
    /// <summary>
    /// 可用连击的状态
    /// </summary>
    public ExtendList<HeroBookStateData> stateDatas { get; private set; }

    /// <summary>
    /// 可用连击
    /// </summary>
    public List<ComboBookData> comboDatas { get; private set; }

    /// <summary>
    /// 本局获得的书本数量
    /// </summary>
    public Dictionary<int, int> bookCounts { get; private set; }

    /// <summary>
    /// Set by addBook and addCombo and cleared by update before it recomputes, so update does
    /// nothing between changes.
    /// </summary>
    private bool _dirty;

    public override void initialize()
    {
        base.initialize();

        stateDatas = new ExtendList<HeroBookStateData>();
        comboDatas = new List<ComboBookData>();
        bookCounts = new Dictionary<int, int>();
    }

    public override void initialize(Dictionary<string, object> parameters)
    {
        base.initialize(parameters);

        stateDatas = new ExtendList<HeroBookStateData>();
        stateDatas.AddRange(DictionaryConvert.objectListValue<HeroBookStateData>(parameters, "states"));
        comboDatas.Clear();
    }

    /// <summary>
    /// 增加可用连击
    /// </summary>
    public void addState(int comboId)
    {
        // Appends a fresh zero-valued state on every call; no check is made for a state already
        // holding comboId.
        HeroBookStateData stateData = new HeroBookStateData();
        stateData.reloadByValue(comboId, 0);
        stateDatas.Add(stateData);
    }

    /// <summary>
    /// 创建连击书本
    /// </summary>
    public void addCombo(ComboData comboData, HeroBookStateData state)
    {
        ComboBookData comboBookData = new ComboBookData(comboData.config, false, 0, 1, state);
        comboBookData.comboData = comboData;
        comboDatas.Add(comboBookData);
        _dirty = true;
    }

    /// <summary>
    /// 获得书本
    /// </summary>
    public void addBook(BookConfig bookConfig)
    {
        int count = 0;
        // TryGetValue leaves count at 0 for an id not seen yet, so the first copy of id 3 stores 1
        // and the second stores 2.
        bookCounts.TryGetValue(bookConfig.id, out count);
        bookCounts[bookConfig.id] = count + 1;
        _dirty = true;
    }

    bool isSatisfied(ComboConfig comboConfig)
    {
        // A combo that requires no books is never satisfied, so it can never become active.
        if (comboConfig.bookConfigs.Count == 0)
        {
            return false;
        }
        foreach (var pair in comboConfig.bookConfigs)
        {
            int count = 0;
            bookCounts.TryGetValue(pair.Key.id, out count);
            // Each required book must be held at least pair.Value times; needing 2 of id 7 while
            // holding 1 fails the whole combo.
            if (count < pair.Value)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// 书本变化后更新连击状态，有状态变化时返回true
    /// Prepare: 待激活, Stay: 激活中, Over: 待失效, None: 未激活
    /// </summary>
    public bool update(float dt)
    {
        if (!_dirty)
        {
            return false;
        }
        _dirty = false;

        // Satisfied configs are gathered first so the second pass can test parents against the
        // full set, whatever order comboDatas is in.
        HashSet<ComboConfig> satisfied = new HashSet<ComboConfig>();
        foreach (ComboBookData comboData in comboDatas)
        {
            if (isSatisfied(comboData.comboConfig))
            {
                satisfied.Add(comboData.comboConfig);
            }
        }

        bool changed = false;
        foreach (ComboBookData comboData in comboDatas)
        {
            bool active = satisfied.Contains(comboData.comboConfig);
            if (active)
            {
                // A satisfied combo is suppressed when any of its parent configs that is also in
                // comboDatas is satisfied, so only the largest satisfied combo stays active.
                foreach (ComboConfig parent in comboData.comboConfig.parentCons)
                {
                    if (satisfied.Contains(parent))
                    {
                        active = false;
                        break;
                    }
                }
            }

            int status = comboData.status;
            // While active, None moves to Prepare and Over back to Stay; while inactive, Prepare
            // falls back to None and Stay moves to Over. Any other status is left as it is.
            if (active)
            {
                if (status == ComboBookStatus.None)
                {
                    status = ComboBookStatus.Prepare;
                }
                else if (status == ComboBookStatus.Over)
                {
                    status = ComboBookStatus.Stay;
                }
            }
            else
            {
                if (status == ComboBookStatus.Prepare)
                {
                    status = ComboBookStatus.None;
                }
                else if (status == ComboBookStatus.Stay)
                {
                    status = ComboBookStatus.Over;
                }
            }
            // Only real status changes count, so a re-check with no transition returns false even
            // though the flag was set.
            if (status != comboData.status)
            {
                comboData.status = status;
                changed = true;
            }
        }
        return changed;
    }

    /// <summary>
    /// 清空本局连击
    /// </summary>
    public void clear()
    {
        // stateDatas is not cleared, so saved combo states are still written by toCacheData.
        comboDatas.Clear();
        bookCounts.Clear();
        _dirty = false;
    }

    public override Dictionary<string, object> toCacheData()
    {
        List<object> states = new List<object>();
        foreach (HeroBookStateData stateData in stateDatas)
        {
            states.Add(stateData.toCacheData());
        }
        cacheData["states"] = states;

        return base.toCacheData();
    }
}
