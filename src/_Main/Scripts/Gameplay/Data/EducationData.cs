/*
 * Sits between the education screen and the per-feature data handlers: most actions check their
 * cost, change the handler data, save that handler's cache, call heroData.reset where the hero's
 * setup changes and then raise the matching event. Resource changes go through changeResource,
 * while item rewards and costs go through addObject, which dispatches on the object type. The
 * constructor hooks into rank, mail, task, order, unlock and network-time sources and sends the
 * first rank and mail requests. OnDestroy removes the notification, network-time, task, order and
 * retry-timer hooks. Battle state lives in chapterData, notInBattle and _heroDead:
 * createChapterData sets them up, and gameOver or quitBattle ends the round.
 */
using System;
using System.Collections.Generic;
using FairyGUI;
using GameLib.NotificationCenter;
using UnityEngine;

/// <summary>
/// 教育(主玩法)数据：界面与各数据Handler之间的门面
/// 资源的消耗和奖励、装备、内功、宝箱、门派任务、订单、奇遇任务、排行榜、邮件、离线收益和当前战斗的章节数据
/// </summary>
public class EducationData
{
    #region 事件
    /// <summary>
    /// Carries the resource id passed to changeResource and is raised after the resource cache is
    /// saved.
    /// </summary>
    public event Action<int> changeResourceEvent;
    /// <summary>
    /// Carries the new user level after a level-up in addUserExp.
    /// </summary>
    public event Action<int> changeLevelEvent;
    public event OnCustomAction modifiedUserName;
    public event OnCustomAction modifiedUserAvatar;

    public event Action<int> weaponChipChangedEvent;
    /// <summary>
    /// Raised when chips are gained for a weapon that is still locked, before the chip cache is
    /// saved.
    /// </summary>
    public event Action<int> weaponChipChangedIsNewEvent;
    /// <summary>
    /// Carries the weapon config id, while the level, recast, equip, unequip and remove events
    /// below carry the weapon instance id.
    /// </summary>
    public event Action<int> weaponUnlockedEvent;
    public event Action<int> weaponLevelChangedEvent;
    public event Action<int> weaponRecastEvent;
    public event Action<int> weaponEquippedEvent;
    public event Action<int> weaponUnequippedEvent;
    public event Action<int> weaponRemoveEvent;

    public event Action<AccInstanceData> accAddEvent;
    public event Action<AccInstanceData> accRemoveEvent;
    public event Action<AccInstanceData> accUpgradeEvent;
    /// <summary>
    /// Equip and unequip events carry the accessory instance id, while add, remove and upgrade pass
    /// the whole instance.
    /// </summary>
    public event Action<int> accEquippedEvent;
    public event Action<int> accUnequippedEvent;

    public event Action<TalentData> talentUpgradeChangedEvent;
    public event Action<MartialData> learnMartialEvent;
    public event Action<MartialData> changeMartialLevelEvent;

    public event OnTaskRefresh refershTaskEvent;
    public event Action<TaskData> beginTaskEvent;
    public event Action<TaskData> endTaskEvent;
    public event Action<TaskData> updateTaskEvent;
    public event OnCustomAction viewTaskEvent;
    /// <summary>
    /// Passes the module name and its unlock data from the notification; the data is null when
    /// UserInfo is not UnlockSystemData.
    /// </summary>
    public event Action<string, UnlockSystemData> unlockSystemEvent;

    public event OnCustomAction battleChangeStageOverEvent;
    #endregion

    #region 初始化

    public EducationUI.EducationNode mainNode { get; private set; }

    /// <summary>
    /// Fields are set up before any hook is attached, so callbacks that run during construction
    /// already find heroData and the request objects ready. This includes startOffline, when
    /// network time is already valid, and checkUnlock.
    /// </summary>
    public EducationData(EducationUI.EducationNode mainNode)
    {
        this.mainNode = mainNode;
        // A new instance starts outside battle; createChapterData clears this flag.
        notInBattle = true;
        dropRewards = new List<ObjectKeyCount>();

        heroData = new HeroData(DataHandler<HeroDataHandler>.Instance.dataRoot.getHeroConfig(), this);

        requestDataObject = new RankRequestDataObject();
        // Each request object is initialized before its success handler is attached; getRuleObject
        // gets no success handler here.
        requestDataObject.initialize();
        requestDataObject.requestSuccEvent += requestDataSuccEvent;
        uploadDataObject = new RankUploadDataObject();
        uploadDataObject.initialize();
        uploadDataObject.requestSuccEvent += uploadDataSuccEvent;
        getRuleObject = new RankGetRuleObject();
        getRuleObject.initialize();
        getRewardObject = new RankGetRewardObject();
        getRewardObject.initialize();
        getRewardObject.requestSuccEvent += getRewardSuccEvent;
        _claimRewardObject = new RankClaimRewardObject();
        _claimRewardObject.initialize();
        _claimRewardObject.requestSuccEvent += claimRewardSuccEvent;
        _mailGetObject = new MailGetHttpObject();
        _mailGetObject.initialize();
        _mailGetObject.requestSuccEvent += mailGetSuccEvent;
        _mailClaimObject = new MailClaimHttpObject();
        _mailClaimObject.initialize();
        _mailClaimObject.requestSuccEvent += mailClaimSuccEvent;

        // Task unlocks also arrive through this notification; unlockSystemNotification runs
        // unlockTask when the task module opens.
        NotificationCenter.Default.Register(UnlockSystemNotification.UnlockSystem, this, unlockSystemNotification);
        // Category and pool handlers attached here are detached by OnDestroy from the same
        // collections, so both places must walk the same sources.
        foreach (var item in taskDataRoot.categoryDatas)
        {
            item.Value.taskRefreshEvent += taskRefreshEvent;
        }
        foreach (OrderPoolData poolData in orderDataRoot.orderPoolDataArray)
        {
            poolData.onRefreshPoolEvent += orderPoolRefreshEvent;
        }

        // Offline timing needs valid network time. If it is already valid, timing starts now;
        // otherwise it waits for the first synchronization, and startOffline unsubscribes itself,
        // so it runs once.
        if (NTPManger.Instance.isEffective)
        {
            startOffline();
        }
        else
        {
            NTPManger.Instance.synchronizeSuccEvent += startOffline;
        }
        // Applies mission, combo and task unlocks for the saved chapter before the screen is used.
        checkUnlock();

        // 先取排行榜: 得知本周期, 无尽模式的成绩才按本周期上报
        requestDataObject.request();
        // The rule, reward and mail requests are sent together, without waiting on each other.
        getRuleObject.request();
        getRewardObject.request();
        _mailGetObject.request();
    }

    /// <summary>
    /// 节点销毁时移除注册的通知和事件
    /// </summary>
    public void OnDestroy()
    {
        // The request objects' success handlers are not detached; those objects were created by
        // this instance.
        NotificationCenter.Default.RemoveRegister(this);
        NTPManger.Instance.synchronizeSuccEvent -= startOffline;
        foreach (var item in taskDataRoot.categoryDatas)
        {
            item.Value.taskRefreshEvent -= taskRefreshEvent;
        }
        foreach (OrderPoolData poolData in orderDataRoot.orderPoolDataArray)
        {
            poolData.onRefreshPoolEvent -= orderPoolRefreshEvent;
        }
        // Cancels a pending rank retry so it cannot fire after the instance is gone.
        Timers.inst.Remove(retryRankRequest);
    }
    #endregion

    #region 数据根节点
    /// <summary>
    /// Each root is fetched from its handler on every access and never cached here, so a handler
    /// reload is seen at once.
    /// </summary>
    public ChapterDataRoot chapterDataRoot { get { return DataHandler<ChapterDataHandler>.Instance.dataRoot; } }
    public ChapterConfigRoot chapterConfigRoot { get { return DataHandler<ChapterDataHandler>.Instance.configRoot; } }
    public StageDataRoot stageDataRoot { get { return DataHandler<StageDataHandler>.Instance.dataRoot; } }
    public EndlessChapterDataRoot endlessDataRoot { get { return DataHandler<EndlessDataHandler>.Instance.dataRoot; } }
    public EndlessChapterConfigRoot endlessConfigRoot { get { return DataHandler<EndlessDataHandler>.Instance.configRoot; } }
    public EnergyData energyData { get { return DataHandler<EnergyDataHandler>.Instance.energyData; } }
    public AdsDataRoot adsDataRoot { get { return DataHandler<AdsDataHandler>.Instance.dataRoot; } }
    public AdsConfigRoot adsConfigRoot { get { return DataHandler<AdsDataHandler>.Instance.configRoot; } }
    public AccDataRoot accDataRoot { get { return DataHandler<AccDataHandler>.Instance.dataRoot; } }
    public ChestDataRoot chestDataRoot { get { return DataHandler<ChestDataHandler>.Instance.dataRoot; } }
    public ComboDataRoot comboDataRoot { get { return DataHandler<ComboDataHandler>.Instance.dataRoot; } }
    public TalentDataRoot talentDataRoot { get { return DataHandler<TalentDataHandler>.Instance.dataRoot; } }
    public MartialDataRoot martialDataRoot { get { return DataHandler<MartialDataHandler>.Instance.dataRoot; } }
    public MissionDataRoot missionDataRoot { get { return DataHandler<MissionDataHandler>.Instance.dataRoot; } }
    public TaskDataRoot taskDataRoot { get { return DataHandler<TaskDataHandler>.Instance.dataRoot; } }
    public RankDataRoot rankDataRoot { get { return DataHandler<RankDataHandler>.Instance.dataRoot; } }
    public OrderDataRoot orderDataRoot { get { return DataHandler<OrderDataHandler>.Instance.dataRoot; } }
    public OfflineData offlineData { get { return DataHandler<OfflineDataHandler>.Instance.offlineData; } }
    public GameUserData userData { get { return DataHandler<UserDataHandler>.Instance.GameUserData; } }
    public GoodEvilConfig goodEvilConfig { get { return ConfigHandler<GoodEvilDataHandler>.Instance.getCurrentGoodEvilConfig(); } }
    public FoeConfigRoot foeConfigRoot { get { return DataHandler<FoeDataHandler>.Instance.configRoot; } }
    public WeaponConfigRoot weaponConfigRoot { get { return DataHandler<WeaponDataHandler>.Instance.configRoot; } }
    public BookConfigRoot bookConfigRoot { get { return DataHandler<BookDataHandler>.Instance.configRoot; } }

    /// <summary>
    /// 主角数据(界面展示和战斗共用)
    /// </summary>
    public HeroData heroData { get; private set; }
    #endregion

    #region 资源

    public double getTotalGold { get { return getResourceCount(ResourceData.ResourceGold); } }
    public double getTotalGem { get { return getResourceCount(ResourceData.ResourceGem); } }
    public double getTotalIron { get { return getResourceCount(ResourceData.ResourceIron); } }
    public double getTotalGoodEvil { get { return getResourceCount(ResourceData.ResourceGoodEvil); } }
    public double getTotalContribution { get { return getResourceCount(ResourceData.ResourceContribution); } }
    public double getTotalHonor { get { return getResourceCount(ResourceData.ResourceHonor); } }
    public double getTotalKey1 { get { return getResourceCount(ResourceData.ResourceKey1); } }
    public double getTotalKey2 { get { return getResourceCount(ResourceData.ResourceKey2); } }
    public double getTotalCoahuilite { get { return getResourceCount(ResourceData.ResourceCoahuilite); } }

    /// <summary>
    /// Only reads the cached count; there is no save and no event.
    /// </summary>
    private double getResourceCount(int id)
    {
        return DataHandler<ResourceDataHandler>.Instance.GetCacheData(id).count;
    }

    /// <summary>
    /// 增加(或减少)资源，保存并通知，返回当前数量
    /// </summary>
    private double changeResource(int id, double count)
    {
        // Takes a signed delta. A loss is clamped at 0, e.g. 30 gold - 50 gives 0, while good-evil
        // 30 - 50 gives -20. Callers that must block a shortfall check the amount before calling.
        ResourceData resourceData = DataHandler<ResourceDataHandler>.Instance.GetCacheData(id);
        // 善恶值可为负(邪道)，其他资源不低于0
        resourceData.ReloadCount(id == ResourceData.ResourceGoodEvil ? resourceData.count + count : Math.Max(0, resourceData.count + count));
        DataHandler<ResourceDataHandler>.Instance.SaveCacheData();
        if (changeResourceEvent != null)
        {
            changeResourceEvent(id);
        }
        // Returns the stored count after clamping, so a caller sees the real new total rather than
        // old plus count.
        return resourceData.count;
    }

    /// <summary>
    /// Thin wrappers; a negative count subtracts with the same clamping at 0.
    /// </summary>
    public double addGold(double count) { return changeResource(ResourceData.ResourceGold, count); }
    public double addGem(double count) { return changeResource(ResourceData.ResourceGem, count); }
    public double addIron(double count) { return changeResource(ResourceData.ResourceIron, count); }
    public double addHonor(double count) { return changeResource(ResourceData.ResourceHonor, count); }
    public double addContribution(double count) { return changeResource(ResourceData.ResourceContribution, count); }
    public double addCoahuilite(double count) { return changeResource(ResourceData.ResourceCoahuilite, count); }
    public double addKey1(double count) { return changeResource(ResourceData.ResourceKey1, count); }
    public double addKey2(double count) { return changeResource(ResourceData.ResourceKey2, count); }

    public bool checkGoldEnough(double cost) { return getTotalGold >= cost; }
    public bool checkHonorEnough(double cost) { return getTotalHonor >= cost; }
    public bool checkCoahuiliteEnough(double cost) { return getTotalCoahuilite >= cost; }

    /// <summary>
    /// 消耗宝石，不足时不扣
    /// </summary>
    public bool costGem(double cost)
    {
        // The amount is compared before anything is subtracted, so a shortfall changes nothing.
        // addGem with a negative count would instead clamp the total to 0.
        if (getTotalGem < cost)
        {
            return false;
        }
        changeResource(ResourceData.ResourceGem, -cost);
        return true;
    }

    /// <summary>
    /// 武器碎片
    /// </summary>
    public void addWeaponChip(int weaponChipId, double count)
    {
        // The chip id doubles as the weapon id, as the getWeaponData lookup with the same id
        // shows; the chip count is clamped at 0.
        WeaponChipData chipData = DataHandler<WeaponChipDataHandler>.Instance.getWeaponChipData(weaponChipId);
        chipData.updateCount(Math.Max(0, chipData.count + count));
        // Only gains on a locked weapon mark the chips as new; spending chips, or gaining them for
        // an unlocked weapon, leaves the flag alone.
        if (count > 0 && !DataHandler<WeaponDataHandler>.Instance.getWeaponData(weaponChipId).unlocked)
        {
            chipData.updateIsNew(true);
            if (weaponChipChangedIsNewEvent != null)
            {
                weaponChipChangedIsNewEvent(weaponChipId);
            }
        }
        DataHandler<WeaponChipDataHandler>.Instance.SaveCacheData();
        if (weaponChipChangedEvent != null)
        {
            weaponChipChangedEvent(weaponChipId);
        }
    }

    public bool checkWeaponChipEnough(int weaponChipId, double count)
    {
        return DataHandler<WeaponChipDataHandler>.Instance.getWeaponChipData(weaponChipId).count >= count;
    }

    /// <summary>
    /// 物品数量是否足够
    /// </summary>
    private bool checkObjectEnough(ObjectKeyCount keyCount)
    {
        // Energy lives in energyData rather than in the resource handler, so it gets its own
        // check. Weapons, combos and any other object type always count as enough.
        ObjectConfig config = ConfigHandler<ObjectDataHandler>.Instance.GetObjectConfig(keyCount.Key);
        if (config.Type == ObjectDataHandler.ObjectTypeResource)
        {
            if (config.Fid == ResourceData.ResourceEnergy)
            {
                return checkEnergyEnough(keyCount.Count);
            }
            return getResourceCount(config.Fid) >= keyCount.Count;
        }
        if (config.Type == ObjectDataHandler.ObjectTypeWeaponChip)
        {
            return checkWeaponChipEnough(config.Fid, keyCount.Count);
        }
        return true;
    }

    /// <summary>
    /// Checks each entry on its own and stops at the first shortfall; two entries for the same key
    /// are not summed.
    /// </summary>
    private bool checkObjectsEnough(List<ObjectKeyCount> list)
    {
        foreach (ObjectKeyCount keyCount in list)
        {
            if (!checkObjectEnough(keyCount))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// 按物品类型加入(count 为负数时扣除)：资源、能量、武器碎片、武器、连击秘籍
    /// </summary>
    private void addObject(ObjectKeyCount keyCount, double count)
    {
        // The sign of count chooses gain or loss only for resources, energy and chips. A weapon is
        // unlocked for free and a combo is collected whatever count is, and other types are
        // ignored.
        ObjectConfig config = ConfigHandler<ObjectDataHandler>.Instance.GetObjectConfig(keyCount.Key);
        if (config.Type == ObjectDataHandler.ObjectTypeResource)
        {
            if (config.Fid == ResourceData.ResourceEnergy)
            {
                // A negative count is passed to costEnergy as a positive amount, and costEnergy
                // may refuse it when energy is short.
                if (count >= 0)
                {
                    addEnergy(count);
                }
                else
                {
                    costEnergy(-count);
                }
            }
            else
            {
                changeResource(config.Fid, count);
            }
        }
        else if (config.Type == ObjectDataHandler.ObjectTypeWeaponChip)
        {
            addWeaponChip(config.Fid, count);
        }
        else if (config.Type == ObjectDataHandler.ObjectTypeWeapon)
        {
            unlockWeapon(config.Fid, true);
        }
        else if (config.Type == ObjectDataHandler.ObjectTypeCombo)
        {
            getCombo(config.Fid);
        }
    }

    /// <summary>
    /// 领取奖励
    /// </summary>
    public void claimReward(ObjectKeyCount reward, string reason)
    {
        // Null and zero rewards are skipped; a negative Count still goes through addObject and
        // subtracts.
        if (reward == null || reward.Count == 0)
        {
            return;
        }
        addObject(reward, reward.Count);
    }

    public void claimRewardList(List<ObjectKeyCount> rewards, string reason)
    {
        foreach (ObjectKeyCount reward in rewards)
        {
            claimReward(reward, reason);
        }
    }

    /// <summary>
    /// 支付消耗，不足时不扣，返回是否支付
    /// </summary>
    public bool claimCost(ObjectKeyCount cost, string reason)
    {
        // A null, zero or negative cost counts as paid and touches nothing.
        if (cost == null || cost.Count <= 0)
        {
            return true;
        }
        if (!checkObjectEnough(cost))
        {
            return false;
        }
        addObject(cost, -cost.Count);
        return true;
    }

    /// <summary>
    /// All costs are checked before any is paid, so a shortfall in one leaves the others unpaid.
    /// </summary>
    private bool claimCostList(List<ObjectKeyCount> costs, string reason)
    {
        if (!checkObjectsEnough(costs))
        {
            return false;
        }
        foreach (ObjectKeyCount cost in costs)
        {
            claimCost(cost, reason);
        }
        return true;
    }
    #endregion

    #region 能量

    public bool checkEnergyEnough(double count)
    {
        // Counts are truncated to int before the energy check, e.g. 2.7 becomes 2; addEnergy and
        // costEnergy truncate the same way.
        return energyData.isCountEnough((int)count);
    }

    public bool costEnergy(double count)
    {
        // Saves only when expendCount reports success, so a refused spend writes nothing.
        bool result = energyData.expendCount((int)count);
        if (result)
        {
            DataHandler<EnergyDataHandler>.Instance.SaveCacheData();
        }
        return result;
    }

    public void addEnergy(double count)
    {
        energyData.addCount((int)count);
        DataHandler<EnergyDataHandler>.Instance.SaveCacheData();
    }

    /// <summary>
    /// 看广告获得能量：计入今日次数并加能量
    /// </summary>
    public void addEnergyAdsCount()
    {
        // With no energy ads left nothing is counted and no energy is given. Otherwise the ad is
        // counted and saved before the energy is added.
        if (adsDataRoot.energyAdsRemainCount <= 0)
        {
            return;
        }
        adsDataRoot.addEnergyAds();
        DataHandler<AdsDataHandler>.Instance.SaveCacheData();
        addEnergy(adsConfigRoot.energyAddCount);
    }

    /// <summary>
    /// 无尽模式能量
    /// </summary>
    public void addEndlessEnergyCount(int count)
    {
        endlessDataRoot.energyData.addCount(count);
        DataHandler<EndlessDataHandler>.Instance.SaveCacheData();
    }

    public void resetEndlessEnergyCount()
    {
        endlessDataRoot.energyData.resetCount();
        DataHandler<EndlessDataHandler>.Instance.SaveCacheData();
    }
    #endregion

    #region 武器

    public Dictionary<int, WeaponData> weaponDatas { get { return DataHandler<WeaponDataHandler>.Instance.weaponDatas; } }

    public List<WeaponInstanceData> selectedWeaponDatas { get { return DataHandler<WeaponDataHandler>.Instance.selectedWeaponDatas; } }

    /// <summary>
    /// 排序后的武器(碎片)列表
    /// </summary>
    public List<WeaponData> weaponSortData { get { return DataHandler<WeaponDataHandler>.Instance.getWeaponDataList(); } }

    /// <summary>
    /// 已有但未装备的装备：武器实例在前，配饰在后
    /// </summary>
    public List<IEquipment> equipInstances
    {
        // Rebuilt on each read, so callers get a fresh list. Each part is sorted with its own
        // type's CompareTo before the two are joined.
        get
        {
            List<WeaponInstanceData> weapons = new List<WeaponInstanceData>();
            foreach (var item in DataHandler<WeaponDataHandler>.Instance.instanceDatas)
            {
                if (!selectedWeaponDatas.Contains(item.Value))
                {
                    weapons.Add(item.Value);
                }
            }
            weapons.Sort((x, y) => x.CompareTo(y));
            List<AccInstanceData> accs = new List<AccInstanceData>();
            foreach (var item in accDataRoot.accInstanceDatas)
            {
                if (item.Value.selectIndex == IC.NotFound)
                {
                    accs.Add(item.Value);
                }
            }
            accs.Sort((x, y) => x.CompareTo(y));
            List<IEquipment> result = new List<IEquipment>();
            result.AddRange(weapons);
            result.AddRange(accs);
            return result;
        }
    }

    public WeaponConfig getWeaponConfig(int weaponId)
    {
        return DataHandler<WeaponDataHandler>.Instance.getWeaponConfig(weaponId);
    }

    /// <summary>
    /// 解锁武器：非免费时消耗解锁所需的碎片，碎片不足返回 null
    /// </summary>
    public WeaponInstanceData unlockWeapon(int weaponId, bool free)
    {
        // With free false, the unlock chips are taken through addWeaponChip before the unlock.
        // With free true, as used by addObject and gameOver, chips are untouched.
        WeaponData weaponData = DataHandler<WeaponDataHandler>.Instance.getWeaponData(weaponId);
        if (!free)
        {
            if (!checkWeaponChipEnough(weaponId, weaponData.unlockChipCost))
            {
                return null;
            }
            addWeaponChip(weaponId, -weaponData.unlockChipCost);
        }
        // Unlocking clears the new flag on that weapon's chips, and both the chip and weapon
        // caches are saved.
        WeaponInstanceData instanceData = DataHandler<WeaponDataHandler>.Instance.unlockWeapon(weaponId);
        DataHandler<WeaponChipDataHandler>.Instance.getWeaponChipData(weaponId).updateIsNew(false);
        DataHandler<WeaponChipDataHandler>.Instance.SaveCacheData();
        DataHandler<WeaponDataHandler>.Instance.SaveCacheData();
        if (weaponUnlockedEvent != null)
        {
            weaponUnlockedEvent(weaponId);
        }
        return instanceData;
    }

    /// <summary>
    /// 该装备类型的槽位是否空着
    /// </summary>
    public bool canSelectWeapon(int equipType)
    {
        // True when no equipped weapon has this equip type.
        return DataHandler<WeaponDataHandler>.Instance.getWeaponByEquipType(equipType) == null;
    }

    /// <summary>
    /// 装备武器：同类型已装备的先卸下
    /// </summary>
    public void selectWeapon(WeaponInstanceData instanceData)
    {
        // One weapon per equip type. Selecting the weapon already in that slot does nothing;
        // otherwise the old one is unselected first, and both events fire, unequip before equip.
        WeaponInstanceData lastData = DataHandler<WeaponDataHandler>.Instance.getWeaponByEquipType(instanceData.config.equipType);
        if (lastData == instanceData)
        {
            return;
        }
        if (lastData != null)
        {
            DataHandler<WeaponDataHandler>.Instance.unselectWeapon(lastData);
        }
        DataHandler<WeaponDataHandler>.Instance.selectWeapon(instanceData);
        DataHandler<WeaponDataHandler>.Instance.SaveCacheData();
        // heroData.reset runs after the save on every change that affects the hero: here and in
        // the upgrade, recast, resolve, accessory, talent and martial paths.
        heroData.reset();
        if (lastData != null && weaponUnequippedEvent != null)
        {
            weaponUnequippedEvent(lastData.id);
        }
        if (weaponEquippedEvent != null)
        {
            weaponEquippedEvent(instanceData.id);
        }
    }

    public void equipWeapon(WeaponInstanceData instanceData)
    {
        selectWeapon(instanceData);
    }

    public void unequipWeapon(WeaponInstanceData instanceData)
    {
        // Unequipping a weapon that is not selected does nothing and raises no event.
        if (!selectedWeaponDatas.Contains(instanceData))
        {
            return;
        }
        DataHandler<WeaponDataHandler>.Instance.unselectWeapon(instanceData);
        DataHandler<WeaponDataHandler>.Instance.SaveCacheData();
        heroData.reset();
        if (weaponUnequippedEvent != null)
        {
            weaponUnequippedEvent(instanceData.id);
        }
    }

    /// <summary>
    /// 升级武器：消耗碎片和金币
    /// </summary>
    public bool upgradeWeapon(WeaponInstanceData instanceData)
    {
        // At max level nothing is checked or spent.
        if (instanceData.isMaxLevel)
        {
            return false;
        }
        // Both costs are read before upgradeLevel, so they are the price of this step. Chips and
        // gold are both checked before either is spent.
        double chip = instanceData.chip;
        double cost = instanceData.cost;
        if (!checkWeaponChipEnough(instanceData.configId, chip) || !checkGoldEnough(cost))
        {
            return false;
        }
        addWeaponChip(instanceData.configId, -chip);
        changeResource(ResourceData.ResourceGold, -cost);
        instanceData.upgradeLevel();
        DataHandler<WeaponDataHandler>.Instance.SaveCacheData();
        heroData.reset();
        if (weaponLevelChangedEvent != null)
        {
            weaponLevelChangedEvent(instanceData.id);
        }
        return true;
    }

    /// <summary>
    /// 随机出属性重铸的结果(未写入武器)
    /// </summary>
    public Dictionary<string, WeaponRecastBaseResultObject> tryRecastWeaponBase(WeaponInstanceData instanceData)
    {
        // Pair with recastWeaponBase, which charges the recast cost and writes a chosen result.
        return instanceData.getRecastBaseObject();
    }

    public Dictionary<int, WeaponRecastSkillResultObject> tryRecastWeaponSkill(WeaponInstanceData instanceData)
    {
        return instanceData.getRecastSkillObject();
    }

    /// <summary>
    /// 属性重铸：支付重铸消耗并写入结果
    /// </summary>
    public bool recastWeaponBase(WeaponInstanceData instanceData, Dictionary<string, WeaponRecastBaseResultObject> result)
    {
        // A null result fails before any cost is paid; otherwise every recast cost must be
        // affordable before any is taken.
        if (result == null || !claimCostList(instanceData.config.recastBaseCost, "属性重铸"))
        {
            return false;
        }
        instanceData.setRecastBaseObject(result);
        finishRecast(instanceData);
        return true;
    }

    /// <summary>
    /// 能力重铸：支付重铸消耗并写入结果
    /// </summary>
    public bool recastWeaponSkill(WeaponInstanceData instanceData, Dictionary<int, WeaponRecastSkillResultObject> result)
    {
        if (result == null || !claimCostList(instanceData.config.recastSkillCost, "能力重铸"))
        {
            return false;
        }
        instanceData.setRecastSkillObject(result);
        finishRecast(instanceData);
        return true;
    }

    /// <summary>
    /// 还原重铸：支付还原消耗，写回重铸前的数值
    /// </summary>
    public bool rollbackRecastWeapon(WeaponInstanceData instanceData, WeaponRecastData recastData)
    {
        // Rollback writes both the base and the skill values back at once from recastData.
        if (!claimCostList(instanceData.config.recast.rollback, "还原重铸"))
        {
            return false;
        }
        instanceData.setRecastBaseObject(recastData.baseValues);
        instanceData.setRecastSkillObject(recastData.skillValues);
        finishRecast(instanceData);
        return true;
    }

    private void finishRecast(WeaponInstanceData instanceData)
    {
        DataHandler<WeaponDataHandler>.Instance.SaveCacheData();
        heroData.reset();
        if (weaponRecastEvent != null)
        {
            weaponRecastEvent(instanceData.id);
        }
    }

    /// <summary>
    /// 分解武器可得的奖励
    /// </summary>
    public List<ObjectKeyCount> getResolveWeapon(WeaponInstanceData instanceData)
    {
        // Copies the rewards so that resolveWeapon can scale the counts without changing the
        // instance's own list.
        instanceData.reloadResolveRewards();
        List<ObjectKeyCount> list = new List<ObjectKeyCount>();
        foreach (ObjectKeyCount reward in instanceData.resolveRewards)
        {
            list.Add(new ObjectKeyCount(reward.Key, reward.Count));
        }
        return list;
    }

    /// <summary>
    /// 分解武器：移除武器实例，按倍数获得分解奖励
    /// </summary>
    public void resolveWeapon(WeaponInstanceData instanceData, float multiple)
    {
        // Rewards are taken from the instance before it is removed. Then the weapon is unselected
        // if equipped, removed and saved, and the scaled rewards are claimed, e.g. 10 iron at
        // multiple 2 gives 20.
        List<ObjectKeyCount> rewards = getResolveWeapon(instanceData);
        bool selected = selectedWeaponDatas.Contains(instanceData);
        if (selected)
        {
            DataHandler<WeaponDataHandler>.Instance.unselectWeapon(instanceData);
        }
        DataHandler<WeaponDataHandler>.Instance.removeWeapon(instanceData);
        DataHandler<WeaponDataHandler>.Instance.SaveCacheData();
        foreach (ObjectKeyCount reward in rewards)
        {
            reward.Count *= multiple;
        }
        claimRewardList(rewards, "分解武器");
        heroData.reset();
        if (selected && weaponUnequippedEvent != null)
        {
            weaponUnequippedEvent(instanceData.id);
        }
        if (weaponRemoveEvent != null)
        {
            weaponRemoveEvent(instanceData.id);
        }
    }

    /// <summary>
    /// 碎片足够可解锁、尚未解锁的第一个武器id，没有为0
    /// </summary>
    public int checkGuide13Trigger()
    {
        // Walks weapons in sorted order, so the id returned is the first match in that order; 0
        // doubles as "none", which getWeaponCanUnlock relies on.
        foreach (WeaponData weaponData in weaponSortData)
        {
            if (!weaponData.unlocked && weaponData.canUnlock)
            {
                return weaponData.id;
            }
        }
        return 0;
    }

    public bool getWeaponCanUnlock()
    {
        return checkGuide13Trigger() != 0;
    }

    public void testRemoveAllWeapon()
    {
        // Clears the selected list directly after the handler removes the weapons; no events are
        // raised.
        DataHandler<WeaponDataHandler>.Instance.testRemoveAllWeapon();
        selectedWeaponDatas.Clear();
        DataHandler<WeaponDataHandler>.Instance.SaveCacheData();
        heroData.reset();
    }
    #endregion

    #region 配饰

    /// <summary>
    /// Slots are numbered from 0 to AccSlotCount - 1, and equipAcc fills the lowest free one.
    /// </summary>
    public const int AccSlotCount = 2;

    /// <summary>
    /// 已装备的配饰：槽位 -> 配饰
    /// </summary>
    public Dictionary<int, AccInstanceData> selectAccInstances
    {
        get
        {
            // Rebuilt on each read from every instance's selectIndex; unequipped instances hold
            // IC.NotFound.
            Dictionary<int, AccInstanceData> result = new Dictionary<int, AccInstanceData>();
            foreach (var item in accDataRoot.accInstanceDatas)
            {
                if (item.Value.selectIndex != IC.NotFound)
                {
                    result[item.Value.selectIndex] = item.Value;
                }
            }
            return result;
        }
    }

    public bool accSlotFull { get { return selectAccInstances.Count >= AccSlotCount; } }

    /// <summary>
    /// 未满级且玄铁足够
    /// </summary>
    public bool canUpgradeAcc(AccInstanceData instanceData)
    {
        // Iron is the only cost checked for an accessory upgrade.
        return !instanceData.isMaxLevel && getTotalIron >= instanceData.cost;
    }

    /// <summary>
    /// 升级配饰：消耗玄铁，按成功率判定，返回是否成功
    /// </summary>
    public bool upgradeAcc(AccInstanceData instanceData)
    {
        if (!canUpgradeAcc(instanceData))
        {
            return false;
        }
        // The rate is read and the iron spent whether the roll succeeds or not. E.g. with succRate
        // 0.3, a roll of 0.25 upgrades and a roll of 0.4 does not. Save, reset and event happen
        // either way.
        float succRate = instanceData.succRate;
        changeResource(ResourceData.ResourceIron, -instanceData.cost);
        bool success = FloatConvert.toCCRandom01(1f) < succRate;
        if (success)
        {
            instanceData.upgrade();
        }
        DataHandler<AccDataHandler>.Instance.SaveCacheData();
        heroData.reset();
        if (accUpgradeEvent != null)
        {
            accUpgradeEvent(instanceData);
        }
        return success;
    }

    public void equipAcc(AccInstanceData instanceData)
    {
        Dictionary<int, AccInstanceData> selects = selectAccInstances;
        // Takes the lowest free slot. When every slot is taken nothing happens and no event is
        // raised, so callers check accSlotFull first.
        for (int slot = 0; slot < AccSlotCount; slot++)
        {
            if (!selects.ContainsKey(slot))
            {
                instanceData.select(slot);
                DataHandler<AccDataHandler>.Instance.SaveCacheData();
                heroData.reset();
                if (accEquippedEvent != null)
                {
                    accEquippedEvent(instanceData.id);
                }
                return;
            }
        }
    }

    public void unequipAcc(AccInstanceData instanceData)
    {
        // There is no check that the accessory was equipped; save, reset and event happen either
        // way.
        instanceData.unselect();
        DataHandler<AccDataHandler>.Instance.SaveCacheData();
        heroData.reset();
        if (accUnequippedEvent != null)
        {
            accUnequippedEvent(instanceData.id);
        }
    }

    /// <summary>
    /// 出售配饰：移除并按倍数获得玄铁
    /// </summary>
    public void sellAccInstanceData(AccInstanceData instanceData, float multiple)
    {
        // Selection is read before unselect, so the unequip event fires only for an accessory that
        // was equipped. Iron gained is sellCount times multiple, e.g. 50 x 1.5 = 75.
        bool selected = instanceData.selectIndex != IC.NotFound;
        instanceData.unselect();
        accDataRoot.removeAccInstance(instanceData);
        DataHandler<AccDataHandler>.Instance.SaveCacheData();
        changeResource(ResourceData.ResourceIron, instanceData.sellCount * multiple);
        heroData.reset();
        if (selected && accUnequippedEvent != null)
        {
            accUnequippedEvent(instanceData.id);
        }
        if (accRemoveEvent != null)
        {
            accRemoveEvent(instanceData);
        }
    }

    /// <summary>
    /// 生成一个该品阶的配饰
    /// </summary>
    public AccInstanceData testGetAccInstanceData(int accId)
    {
        // Creates a fresh instance of the given accessory at no cost and raises accAddEvent.
        AccInstanceData instanceData = accDataRoot.createAccInstance(accDataRoot.getAccData(accId));
        DataHandler<AccDataHandler>.Instance.SaveCacheData();
        if (accAddEvent != null)
        {
            accAddEvent(instanceData);
        }
        return instanceData;
    }
    #endregion

    #region 内功(天赋)和武学

    public TalentData hpTalentData { get { return talentDataRoot.getTalentDataById(TalentType.HPId); } }
    public TalentData atkTalentData { get { return talentDataRoot.getTalentDataById(TalentType.ATKId); } }
    public TalentData reduceDamageTalentData { get { return talentDataRoot.getTalentDataById(TalentType.ReduceDamageId); } }
    public TalentData recoveryTalentData { get { return talentDataRoot.getTalentDataById(TalentType.RecoveryId); } }
    public TalentData chooseBookTalentData { get { return talentDataRoot.getTalentDataById(TalentType.ChooseBookId); } }

    /// <summary>
    /// Each growth stat adds the talent value to the matching total from martial arts;
    /// selectBookCount comes from the talent alone.
    /// </summary>
    public double growthAttack { get { return atkTalentData.value + martialDataRoot.attack; } }
    public double growthHealth { get { return hpTalentData.value + martialDataRoot.health; } }
    public double reduceDamage { get { return reduceDamageTalentData.value + martialDataRoot.defense; } }
    public double recovery { get { return recoveryTalentData.value + martialDataRoot.recovery; } }
    public double selectBookCount { get { return chooseBookTalentData.value; } }

    public bool checkTalentCostGoldEnough()
    {
        return checkGoldEnough(talentDataRoot.cost);
    }

    /// <summary>
    /// 修炼默认武学：消耗金币，按顺序(之后按权重)提升一项天赋
    /// </summary>
    public void upgradeTalent()
    {
        // Nothing is spent at max level, when gold is short, or when getUpgradeData picks no
        // talent; the talent is chosen before any gold is taken.
        if (talentDataRoot.isMaxLevel || !checkTalentCostGoldEnough())
        {
            return;
        }
        TalentData upgradeData = talentDataRoot.getUpgradeData();
        if (upgradeData == null)
        {
            return;
        }
        changeResource(ResourceData.ResourceGold, -talentDataRoot.cost);
        talentDataRoot.upgradeLevel(upgradeData);
        DataHandler<TalentDataHandler>.Instance.SaveCacheData();
        heroData.reset();
        if (talentUpgradeChangedEvent != null)
        {
            talentUpgradeChangedEvent(upgradeData);
        }
    }

    /// <summary>
    /// 显示的武学(按id)
    /// </summary>
    public List<MartialData> showMartialDatas
    {
        get
        {
            // Copies and sorts a new list on each read, leaving the root's own order untouched.
            List<MartialData> list = new List<MartialData>(martialDataRoot.martialDataList);
            list.Sort((x, y) => x.id.CompareTo(y.id));
            return list;
        }
    }

    /// <summary>
    /// 未参悟且已通过解锁章节
    /// </summary>
    public bool canUnlockMartial(MartialData martialData)
    {
        // The current chapter must be strictly past the unlock chapter, e.g. unlockChapterId 3
        // needs chapterId 4 or more.
        return !martialData.isUnlock && chapterDataRoot.chapterId > martialData.config.unlockChapterId;
    }

    /// <summary>
    /// 悟性足够参悟
    /// </summary>
    public bool isUnlockEnough(MartialData martialData)
    {
        return getTotalContribution >= martialData.config.unlockContribution;
    }

    /// <summary>
    /// 武学等级不能超过人物等级
    /// </summary>
    public bool canUpgradeMaritalByLevel(MartialData martialData)
    {
        // A martial art whose level equals the user level cannot rise until the user levels up.
        return martialData.level < userData.userLevel;
    }

    public bool canUpgradeMarital(MartialData martialData)
    {
        return martialData.isUnlock && !martialData.isMaxLevel && canUpgradeMaritalByLevel(martialData);
    }

    public bool isUpgradeEnough(MartialData martialData)
    {
        return checkGoldEnough(martialData.cost);
    }

    /// <summary>
    /// 是否有可参悟的武学
    /// </summary>
    public bool martialCanUnlock()
    {
        // Returns true as soon as one martial art is both unlockable and affordable.
        foreach (MartialData martialData in martialDataRoot.martialDataList)
        {
            if (canUnlockMartial(martialData) && isUnlockEnough(martialData))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 参悟武学：消耗悟性，升到1级
    /// </summary>
    public void learnMarital(MartialData martialData)
    {
        // Learning and training both use upgradeMartial; they differ only in the checks, the
        // resource spent and the event raised.
        if (!canUnlockMartial(martialData) || !isUnlockEnough(martialData))
        {
            return;
        }
        changeResource(ResourceData.ResourceContribution, -martialData.config.unlockContribution);
        martialDataRoot.upgradeMartial(martialData);
        DataHandler<MartialDataHandler>.Instance.SaveCacheData();
        heroData.reset();
        if (learnMartialEvent != null)
        {
            learnMartialEvent(martialData);
        }
    }

    /// <summary>
    /// 修炼武学：消耗金币升一级
    /// </summary>
    public void upgradeMarital(MartialData martialData)
    {
        if (!canUpgradeMarital(martialData) || !isUpgradeEnough(martialData))
        {
            return;
        }
        changeResource(ResourceData.ResourceGold, -martialData.cost);
        martialDataRoot.upgradeMartial(martialData);
        DataHandler<MartialDataHandler>.Instance.SaveCacheData();
        heroData.reset();
        if (changeMartialLevelEvent != null)
        {
            changeMartialLevelEvent(martialData);
        }
    }

    public void testUpgradeMaritalToMax(MartialData martialData)
    {
        // No checks and no cost; raises the level event like a normal training.
        martialDataRoot.testUpgradeMartialToMax(martialData);
        DataHandler<MartialDataHandler>.Instance.SaveCacheData();
        heroData.reset();
        if (changeMartialLevelEvent != null)
        {
            changeMartialLevelEvent(martialData);
        }
    }

    public void testResetMarital()
    {
        // Resets every martial art, then recomputes the summed properties before saving; no event
        // is raised.
        foreach (MartialData martialData in martialDataRoot.martialDataList)
        {
            martialData.testResetLevel();
        }
        martialDataRoot.updateMartialProperty();
        DataHandler<MartialDataHandler>.Instance.SaveCacheData();
        heroData.reset();
    }
    #endregion

    #region 宝箱

    /// <summary>
    /// 最近一次开宝箱获得的物品和配饰
    /// </summary>
    public List<ObjectKeyCount> dropRewards { get; private set; }
    /// <summary>
    /// Holds only the last accessory dropped in the latest openChest; earlier accessories from the
    /// same opening are still created and announced.
    /// </summary>
    public AccInstanceData dropAccData { get; private set; }

    /// <summary>
    /// 免费次数(不看广告)
    /// </summary>
    public bool canOpenChestByFreeCount(ChestData chestData)
    {
        // Free opens are split by whether the free count needs an ad; canOpenChestByFree ignores
        // that split.
        return !chestData.config.free.viewAds && chestData.freeData.isCountEnough;
    }

    /// <summary>
    /// 免费次数(看广告)
    /// </summary>
    public bool canOpenChestByFreeAds(ChestData chestData)
    {
        return chestData.config.free.viewAds && chestData.freeData.isCountEnough;
    }

    public bool canOpenChestByFree(ChestData chestData)
    {
        return chestData.freeData.isCountEnough;
    }

    /// <summary>
    /// 钥匙足够
    /// </summary>
    public bool canOpenChestByKey(ChestData chestData)
    {
        // True if any key cost, key 1 or key 2, in the chest's cost list is affordable; gem costs
        // are not considered here.
        foreach (ObjectKeyCount cost in chestData.config.cost)
        {
            ObjectConfig config = cost.ObjectConfig;
            if (config.Type == ObjectDataHandler.ObjectTypeResource
                && (config.Fid == ResourceData.ResourceKey1 || config.Fid == ResourceData.ResourceKey2)
                && checkObjectEnough(cost))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 可支付的开箱消耗(钥匙优先，其次宝石)，都不够时为 null
    /// </summary>
    public ObjectKeyCount canOpenChestByResource(ChestData chestData)
    {
        // Returns the first affordable non-gem cost at once. An affordable gem cost is only
        // remembered, and the last one found is returned when no other cost can be paid. E.g.
        // costs [gem 100, key1 1] with one key return the key cost.
        ObjectKeyCount result = null;
        foreach (ObjectKeyCount cost in chestData.config.cost)
        {
            if (!checkObjectEnough(cost))
            {
                continue;
            }
            if (cost.ObjectConfig.Fid != ResourceData.ResourceGem)
            {
                return cost;
            }
            result = cost;
        }
        return result;
    }

    public bool canOpenChest(ChestData chestData)
    {
        return canOpenChestByFree(chestData) || canOpenChestByResource(chestData) != null;
    }

    /// <summary>
    /// 开宝箱(顺序同宝箱按钮)：免费次数、钥匙、看广告的免费次数、宝石；按权重抽出掉落并加入
    /// </summary>
    public void openChest(ChestData chestData)
    {
        // Branch order: a free count without an ad comes first; the ad free count is used only
        // when no key is affordable; otherwise a key is used, else gems. No ad is played in this
        // method.
        if (canOpenChestByFreeCount(chestData))
        {
            chestData.freeData.expendCount();
        }
        else if (!canOpenChestByKey(chestData) && canOpenChestByFreeAds(chestData))
        {
            chestData.freeData.expendCount();
        }
        else
        {
            ObjectKeyCount cost = canOpenChestByResource(chestData);
            if (cost == null)
            {
                // When nothing can pay, the method returns before any drop or save.
                return;
            }
            claimCost(cost, "开宝箱");
        }

        // Drop results are reset only after payment has succeeded.
        dropRewards = new List<ObjectKeyCount>();
        dropAccData = null;
        // chestData.open picks a weight config whose ids name the drops; unknown drop ids are
        // skipped.
        ChestWeightConfig weightConfig = chestData.open();
        foreach (int dropId in weightConfig.ids)
        {
            ChestDropConfig dropConfig = chestDataRoot.config.getDropConfig(dropId);
            if (dropConfig == null)
            {
                continue;
            }
            // Each drop runs a number of times picked at random from its count list, or once if
            // that list is empty.
            int times = dropConfig.count.Count > 0 ? ListConvert.getRandomOne(dropConfig.count) : 1;
            for (int i = 0; i < times; i++)
            {
                dropChest(dropConfig);
            }
        }
        DataHandler<ChestDataHandler>.Instance.SaveCacheData();
        // The merged drop list is claimed after the chest cache is saved; accessories were already
        // added inside dropChest.
        claimRewardList(dropRewards, "开宝箱");
    }

    /// <summary>
    /// 一次掉落：objType 为 acc(品阶)、weaponChip(武器品质)或 resource(资源id)，type 取自权重项
    /// </summary>
    private void dropChest(ChestDropConfig dropConfig)
    {
        // One weighted entry decides the drop: its type is the accessory id for acc, the weapon
        // type for chips, or the resource id for resources. Other objType values drop nothing.
        ChestDropWeightConfig weight = ListConvert.getRandomOneByWeight(dropConfig.weight);
        if (dropConfig.objType == "acc")
        {
            AccData accData = accDataRoot.getAccData(weight.type);
            if (accData != null)
            {
                dropAccData = accDataRoot.createAccInstance(accData);
                DataHandler<AccDataHandler>.Instance.SaveCacheData();
                if (accAddEvent != null)
                {
                    accAddEvent(dropAccData);
                }
            }
            return;
        }
        string key = null;
        if (dropConfig.objType == ObjectDataHandler.ObjectTypeWeaponChip)
        {
            // Picks uniformly among all weapons of that type, locked or not; if there are none,
            // the drop is lost.
            List<int> weaponIds = new List<int>();
            foreach (var item in weaponDatas)
            {
                if (item.Value.config.type == weight.type)
                {
                    weaponIds.Add(item.Key);
                }
            }
            if (weaponIds.Count == 0)
            {
                return;
            }
            key = ConfigHandler<ObjectDataHandler>.Instance.GetObjectKey(ObjectDataHandler.ObjectTypeWeaponChip, ListConvert.getRandomOne(weaponIds));
        }
        else if (dropConfig.objType == ObjectDataHandler.ObjectTypeResource)
        {
            key = ConfigHandler<ObjectDataHandler>.Instance.GetObjectKey(ObjectDataHandler.ObjectTypeResource, weight.type);
        }
        if (key == null)
        {
            return;
        }
        int count = weight.getCount();
        // Counts for the same key merge, e.g. two drops of 5 gold become one entry of 10.
        ObjectKeyCount exist = dropRewards.Find(x => x.Key == key);
        if (exist != null)
        {
            exist.Count += count;
        }
        else
        {
            dropRewards.Add(new ObjectKeyCount(key, count));
        }
    }

    /// <summary>
    /// 重置所有宝箱的免费次数
    /// </summary>
    public void testRefreshChest()
    {
        // Resets the free count on every chest and saves once.
        foreach (ChestData chestData in chestDataRoot.chestDataList)
        {
            chestData.freeData.resetCount();
        }
        DataHandler<ChestDataHandler>.Instance.SaveCacheData();
    }
    #endregion

    #region 门派任务

    /// <summary>
    /// 已解锁的门派任务(按id)
    /// </summary>
    public List<MissionData> showMissionDatas
    {
        get
        {
            List<MissionData> list = new List<MissionData>();
            // Keeps the order of missionDataArray and leaves out missions whose status is Lock.
            foreach (MissionData missionData in missionDataRoot.missionDataArray)
            {
                if (missionData.status != MissionStatus.Lock)
                {
                    list.Add(missionData);
                }
            }
            return list;
        }
    }

    /// <summary>
    /// 开始任务(冷却中或进行中不开始)
    /// </summary>
    public void beginMission(MissionData missionData)
    {
        // Only a mission in the Unlock status that is not cooling down starts; it is given the
        // current chapter.
        if (missionData.status != MissionStatus.Unlock || missionData.isCooldowning)
        {
            return;
        }
        missionData.startMission(chapterDataRoot.chapterId);
        DataHandler<MissionDataHandler>.Instance.SaveCacheData();
    }

    /// <summary>
    /// 领取前的奖励(未完成为 null)：可看广告时按碎片配置的倍数
    /// </summary>
    public DropRewardConfig tryClaimMission(MissionData missionData)
    {
        if (!missionData.isComplete)
        {
            return null;
        }
        // Builds copies, so the mission's own rewards are not changed. Without a chip config the
        // ad fields keep the DropRewardConfig defaults.
        DropRewardConfig dropRewardConfig = new DropRewardConfig();
        foreach (ObjectKeyCount reward in missionData.rewardConfigs)
        {
            dropRewardConfig.rewards.Add(new ObjectKeyCount(reward.Key, reward.Count));
        }
        MissionChipConfig chipConfig = missionData.rewardConfig;
        if (chipConfig != null)
        {
            dropRewardConfig.canWatchAds = chipConfig.viewAds;
            dropRewardConfig.adsRate = chipConfig.adsRate;
        }
        return dropRewardConfig;
    }

    /// <summary>
    /// 领取任务奖励(按倍数)，结束任务并刷新下次的碎片；返回额外掉落(未加入，由 claimRewardList 领取)
    /// </summary>
    public DropRewardConfig claimMission(MissionData missionData, float rate)
    {
        if (!missionData.isComplete)
        {
            return null;
        }
        foreach (ObjectKeyCount reward in missionData.rewardConfigs)
        {
            // Each base reward is scaled by rate, e.g. 20 gold at rate 2 gives 40.
            claimReward(new ObjectKeyCount(reward.Key, reward.Count * rate), "任务获得");
        }
        // The mission's chapter is kept before stopMission, so the drop config is looked up for
        // the chapter the mission was started in.
        int chapterId = missionData.chapterId;
        missionData.stopMission();
        // The next chip reward is picked for the current chapter.
        missionData.updateMissionChip(chapterDataRoot.chapterId);
        DataHandler<MissionDataHandler>.Instance.SaveCacheData();

        MissionDropConfig dropConfig = missionDataRoot.config.getDropConfig(chapterId, missionData.config.dropId);
        if (dropConfig == null)
        {
            return null;
        }
        return dropConfig.getRewardConfig();
    }
    #endregion

    #region 订单

    /// <summary>
    /// 订单池：时间有效时按刷新规则生成订单，达哥池按持有的碎片生成出售项
    /// </summary>
    public OrderPoolData getOrderPoolData(int poolId)
    {
        // Reading a pool can change it. With valid network time it runs the day check, advances by
        // the network time and refreshes, saving if anything changed; without valid time the
        // stored pool is returned as is.
        OrderPoolData poolData = orderDataRoot.getPoolData(poolId);
        if (NTPManger.Instance.isEffective)
        {
            poolData.checkDayRefresh();
            poolData.updateByNtpTime(NTPManger.Instance.time);
            refreshOrderPool(poolData, false);
        }
        return poolData;
    }

    /// <summary>
    /// 达叔的订单池
    /// </summary>
    public OrderPoolData specialPoolData { get { return getOrderPoolData(OrderPoolId.Dashu2); } }

    /// <summary>
    /// 按天(周)刷新的订单池到了刷新时间：重新生成订单
    /// </summary>
    private void orderPoolRefreshEvent(OrderPoolData poolData)
    {
        // Forces a full rebuild whatever the pool's counters say.
        refreshOrderPool(poolData, true);
    }

    private void refreshOrderPool(OrderPoolData poolData, bool force)
    {
        OrderConfigRoot orderConfigRoot = DataHandler<OrderDataHandler>.Instance.configRoot;
        bool changed = false;
        // A full rebuild runs when forced, when the pool was never refreshed (refreshCount 0), or
        // when a timed pool is due. Otherwise only orders that are due on their own are
        // regenerated. Either way only orders whose unlockChapterId is below the current chapter
        // are generated.
        if (force || poolData.refreshCount == 0 || (poolData.refreshTime > 0 && poolData.canRefresh))
        {
            poolData.refreshPool(chapterDataRoot);
            poolData.refreshWeaponChipIds(chapterConfigRoot, orderConfigRoot);
            foreach (OrderData orderData in poolData.orderDatas)
            {
                if (orderData.config.unlockChapterId < chapterDataRoot.chapterId)
                {
                    poolData.generateOrder(chapterDataRoot, orderConfigRoot, orderData);
                }
            }
            changed = true;
        }
        else
        {
            foreach (OrderData orderData in poolData.orderDatas)
            {
                if (orderData.canRefresh && orderData.config.unlockChapterId < chapterDataRoot.chapterId)
                {
                    poolData.refreshWeaponChipIds(chapterConfigRoot, orderConfigRoot, orderData);
                    poolData.generateOrder(chapterDataRoot, orderConfigRoot, orderData);
                    changed = true;
                }
            }
        }
        // The Dage pool rebuilds its sold-chip list on every call; this does not count as a change
        // and is not saved here.
        if (poolData.id == OrderPoolId.Dage)
        {
            poolData.reloadSoldChip(chapterDataRoot, orderConfigRoot);
        }
        if (changed)
        {
            DataHandler<OrderDataHandler>.Instance.SaveCacheData();
        }
    }

    public bool isOrderCostEnough(OrderData orderData)
    {
        // An order without a cost is never payable.
        return orderData.cost != null && checkObjectEnough(orderData.cost);
    }

    public bool canSoldoutOrder(OrderData orderData)
    {
        // Needs status 1 and an affordable cost.
        return orderData.status == 1 && isOrderCostEnough(orderData);
    }

    /// <summary>
    /// 完成订单：支付消耗，获得奖励(看广告按次数提高倍数)
    /// </summary>
    public void soldoutOrder(OrderData orderData, bool viewAds)
    {
        if (!canSoldoutOrder(orderData))
        {
            return;
        }
        double rate = 1;
        if (viewAds)
        {
            // The rate is taken for the number of ticket ads watched so far, read before this ad
            // is counted.
            rate = orderDataRoot.getPoolData(orderData.config.pool).getUpRate(adsDataRoot.ticketAdsCount);
            adsDataRoot.addTicketAds();
            DataHandler<AdsDataHandler>.Instance.SaveCacheData();
        }
        // Cost is paid before the reward, which is scaled by rate, e.g. 100 at rate 1.5 gives 150.
        claimCost(orderData.cost, "订单花费");
        claimReward(new ObjectKeyCount(orderData.reward.Key, orderData.reward.Count * rate), "订单获得");
        orderData.soldoutOrder();
        DataHandler<OrderDataHandler>.Instance.SaveCacheData();
    }

    /// <summary>
    /// 出售碎片给达哥：碎片全部卖出换金币(看广告按次数提高倍数)
    /// </summary>
    public void soldoutChip(SoldData soldData, bool viewAds)
    {
        // A sold-out entry or an unaffordable cost ends the call with no change.
        if (soldData.soldOut || !checkObjectEnough(soldData.cost))
        {
            return;
        }
        double rate = 1;
        if (viewAds)
        {
            // Uses the Dage ad counter, separate from the ticket counter in soldoutOrder.
            rate = orderDataRoot.getPoolData(soldData.pool).getUpRate(adsDataRoot.dageAdsCount);
            adsDataRoot.addDageAds();
            DataHandler<AdsDataHandler>.Instance.SaveCacheData();
        }
        claimCost(soldData.cost, "出售碎片");
        claimReward(new ObjectKeyCount(soldData.reward.Key, soldData.reward.Count * rate), "出售碎片");
        // Marked sold out so the entry can be sold only once.
        soldData.soldOut = true;
        DataHandler<OrderDataHandler>.Instance.SaveCacheData();
    }

    public void testRefreshOrder()
    {
        // Forces a full rebuild of every pool.
        foreach (OrderPoolData poolData in orderDataRoot.orderPoolDataArray)
        {
            refreshOrderPool(poolData, true);
        }
    }
    #endregion

    #region 奇遇任务

    /// <summary>
    /// 进行中的战斗任务（奇遇对话类任务不在战斗中完成）
    /// </summary>
    public TaskData battleTaskData
    {
        get
        {
            // Returns the begun task of the first category, in array order, whose task has status
            // 1 and is not an adventure task.
            foreach (TaskCategoryData categoryData in taskDataRoot.categoryDataArray)
            {
                TaskGroupData groupData = categoryData.beginTaskGroupData;
                if (groupData != null && groupData.taskData != null && groupData.taskData.status == 1 && groupData.taskData.config.type != TaskType.adventure)
                {
                    return groupData.taskData;
                }
            }
            return null;
        }
    }

    public bool hasUnCompleteBattleTask
    {
        get
        {
            TaskData taskData = battleTaskData;
            return taskData != null && !taskData.complete;
        }
    }

    public bool isTaskComplete()
    {
        TaskData taskData = battleTaskData;
        return taskData != null && taskData.complete;
    }

    /// <summary>
    /// 任务分类刷新：按当前章节准备新一轮任务
    /// </summary>
    public void taskRefreshEvent(TaskCategoryData categoryData)
    {
        // Prepares the category's next round against the current chapter's data and saves before
        // raising refershTaskEvent.
        categoryData.prepareTask(taskDataRoot, chapterDataRoot.curChapterData);
        DataHandler<TaskDataHandler>.Instance.SaveCacheData();
        if (refershTaskEvent != null)
        {
            refershTaskEvent(categoryData);
        }
    }

    public TaskAdventureUIData createTaskAdventureUIData(TaskCategoryData categoryData, TaskData taskData)
    {
        TaskAdventureUIData uiData = new TaskAdventureUIData(this, categoryData, taskData);
        // Shows the claim list when the task can be claimed, otherwise the normal adventure list.
        uiData.reloadAdventureList(taskData.canClaim ? taskData.claimAdventureList : taskData.adventureList);
        return uiData;
    }

    public void beginTask(TaskCategoryData categoryData, TaskGroupData taskGroupData)
    {
        // A null group is ignored without an event.
        if (taskGroupData == null)
        {
            return;
        }
        categoryData.beginTask(taskGroupData, taskDataRoot, chapterDataRoot.curChapterData);
        DataHandler<TaskDataHandler>.Instance.SaveCacheData();
        if (beginTaskEvent != null)
        {
            beginTaskEvent(taskGroupData.taskData);
        }
    }

    public void endTask(TaskCategoryData categoryData, TaskGroupData taskGroupData)
    {
        if (taskGroupData == null)
        {
            return;
        }
        // The task is read before endTask, so the event carries the task that was ended.
        TaskData taskData = taskGroupData.taskData;
        categoryData.endTask(taskGroupData);
        DataHandler<TaskDataHandler>.Instance.SaveCacheData();
        if (endTaskEvent != null)
        {
            endTaskEvent(taskData);
        }
    }

    /// <summary>
    /// 查看过任务
    /// </summary>
    public void viewTask()
    {
        // Clears the new mark on every category, then saves and notifies once.
        foreach (TaskCategoryData categoryData in taskDataRoot.categoryDataArray)
        {
            categoryData.setUnNew();
        }
        DataHandler<TaskDataHandler>.Instance.SaveCacheData();
        if (viewTaskEvent != null)
        {
            viewTaskEvent();
        }
    }

    public void updateTask(TaskData taskData, string key)
    {
        // Saves and notifies only when updateTask reports progress; a false return leaves
        // everything as it was.
        if (!taskData.updateTask(key))
        {
            return;
        }
        DataHandler<TaskDataHandler>.Instance.SaveCacheData();
        if (updateTaskEvent != null)
        {
            updateTaskEvent(taskData);
        }
    }

    /// <summary>
    /// 战斗中的统计推进进行中的任务
    /// </summary>
    public void updateBattleTask(string key, int count, int param = 0)
    {
        TaskData taskData = battleTaskData;
        // With no running battle task, or no progress from this key, there is no save and no
        // event.
        if (taskData == null || !taskData.updateTask(key, count, param))
        {
            return;
        }
        DataHandler<TaskDataHandler>.Instance.SaveCacheData();
        if (updateTaskEvent != null)
        {
            updateTaskEvent(taskData);
        }
    }

    public void updateBattleTaskByFloat(string key, int count, float floatParam)
    {
        TaskData taskData = battleTaskData;
        if (taskData == null || !taskData.updateTaskByFloat(key, count, floatParam))
        {
            return;
        }
        DataHandler<TaskDataHandler>.Instance.SaveCacheData();
        if (updateTaskEvent != null)
        {
            updateTaskEvent(taskData);
        }
    }

    private void unlockTask()
    {
        // Categories unlock only after the task system itself is unlocked, and then by the current
        // chapter; nothing is saved here.
        if (!DataHandler<UnlockSystemDataHandler>.Instance.isSystemUnlocked(UnlockSystemDataHandler.TaskSystem))
        {
            return;
        }
        foreach (TaskCategoryData categoryData in taskDataRoot.categoryDataArray)
        {
            categoryData.unlockTask(chapterDataRoot.chapterId);
        }
    }
    #endregion

    #region 连击秘籍

    /// <summary>
    /// 战斗中触发连击：收录该连击秘籍
    /// </summary>
    public void getCombo(int comboId)
    {
        ComboData comboData = getComboData(comboId);
        // Unknown ids and combos already collected are ignored. Otherwise the combo is unlocked
        // for the current chapter first and then marked as collected.
        if (comboData == null || comboData.status == ComboStatus.Get)
        {
            return;
        }
        comboData.unlockByChapterId(chapterDataRoot.chapterId);
        comboData.get();
        DataHandler<ComboDataHandler>.Instance.SaveCacheData();
    }

    public ComboData getComboData(int comboId)
    {
        // Uses null as the fallback for an id that is not in comboDatas.
        return DictionaryConvert.objectValue(comboDataRoot.comboDatas, comboId, (ComboData)null);
    }

    public void setComboUnNew(ComboData comboData)
    {
        comboData.setUnNew();
        DataHandler<ComboDataHandler>.Instance.SaveCacheData();
    }
    #endregion

    #region 排行榜

    /// <summary>
    /// Seconds to wait before a failed rank request is sent again.
    /// </summary>
    public const float RankRequestRetryDelay = 3f;

    public RankRequestDataObject requestDataObject { get; private set; }
    public RankUploadDataObject uploadDataObject { get; private set; }
    public RankGetRuleObject getRuleObject { get; private set; }
    public RankGetRewardObject getRewardObject { get; private set; }
    private RankClaimRewardObject _claimRewardObject;

    private void requestDataSuccEvent(HttpObject<RankRequestDataResultObject> obj)
    {
        // The period from the reply is applied first, then uploadData.update decides whether a
        // stored result is sent again.
        RankRequestDataResultObject resultObj = requestDataObject.resultObj;
        rankDataRoot.uploadData.changePeriod(resultObj.period);
        rankDataRoot.requestData.updateLevel(resultObj.currentLevel, resultObj.currentLevelTime, resultObj.currentNo);
        DataHandler<RankDataHandler>.Instance.SaveCacheData();
        // 服务器可达：未上报成功的成绩、未告知服务器的赛季奖励领取重新发送
        RankUploadData uploadData = rankDataRoot.uploadData;
        if (uploadData.update)
        {
            uploadDataObject.request(uploadData.levelStart, uploadData.level, uploadData.levelTime);
        }
        if (rankDataRoot.getReward.needUpload)
        {
            _claimRewardObject.request(rankDataRoot.getReward.period);
        }
    }

    /// <summary>
    /// 请求排行榜失败后稍后重试
    /// </summary>
    public void addRankRequestDataRequest()
    {
        // Schedules retryRankRequest for one run after RankRequestRetryDelay seconds; OnDestroy
        // removes it.
        Timers.inst.Add(RankRequestRetryDelay, 1, retryRankRequest);
    }

    private void retryRankRequest(object param)
    {
        requestDataObject.request();
    }

    /// <summary>
    /// 上报无尽模式成绩：只上报本周期更好的成绩(关卡更多，或相同关卡用时更短)，未上报成功的成绩重新上报
    /// </summary>
    public void rankUploadData(int levelStart, int level, int levelTime)
    {
        RankUploadData uploadData = rankDataRoot.uploadData;
        // Better means more levels, or the same levels in less time. E.g. with 30 in 600 stored,
        // 31 in 700 or 30 in 550 replaces it, but 30 in 600 does not. Otherwise only a stored
        // result still flagged for update is sent again.
        bool better = level > uploadData.level || (level == uploadData.level && levelTime < uploadData.levelTime);
        if (better)
        {
            uploadData.startRequest(levelStart, level, levelTime);
            DataHandler<RankDataHandler>.Instance.SaveCacheData();
        }
        else if (!uploadData.update)
        {
            return;
        }
        uploadDataObject.request(uploadData.levelStart, uploadData.level, uploadData.levelTime);
    }

    private void uploadDataSuccEvent(HttpObject<RankUploadDataResultObject> obj)
    {
        // Clears the pending upload, so later rank replies do not send it again.
        rankDataRoot.uploadData.stopRequest();
        DataHandler<RankDataHandler>.Instance.SaveCacheData();
    }

    private void getRewardSuccEvent(HttpObject<RankGetRewardResultObject> obj)
    {
        RankGetRewardResultObject resultObj = getRewardObject.resultObj;
        // Stores the season rewards from the reply and queues the reward popup only when something
        // is left to claim.
        rankDataRoot.getReward.addRewards(resultObj.bonus, resultObj.period);
        DataHandler<RankDataHandler>.Instance.SaveCacheData();
        if (rankDataRoot.getReward.needClaim)
        {
            SingletonData<PopupManager>.Instance.AddPopupOption(PopupNodeOption.RankGetReward);
        }
    }

    /// <summary>
    /// 赛季奖励已领取(奖励由 claimRewardList 加入)：记录并告知服务器
    /// </summary>
    public void rankClaimReward()
    {
        // The claim is recorded and saved before the request is sent; requestDataSuccEvent resends
        // the period while getReward.needUpload holds.
        rankDataRoot.getReward.claimRewards();
        DataHandler<RankDataHandler>.Instance.SaveCacheData();
        _claimRewardObject.request(rankDataRoot.getReward.period);
    }

    private void claimRewardSuccEvent(HttpObject<RankClaimRewardResultObject> obj)
    {
        rankDataRoot.getReward.upload();
        DataHandler<RankDataHandler>.Instance.SaveCacheData();
    }
    #endregion

    #region 邮件

    private MailGetHttpObject _mailGetObject;
    private MailClaimHttpObject _mailClaimObject;
    /// <summary>
    /// Holds the ids sent in the last claim request; the success handler marks exactly these as
    /// uploaded.
    /// </summary>
    private List<int> _claimMailIds = new List<int>();

    private MailDataRoot mailDataRoot { get { return DataHandler<MailDataHandler>.Instance.dataRoot; } }

    /// <summary>
    /// 收到邮件：记录新邮件并领取附件
    /// </summary>
    private void mailGetSuccEvent(HttpObject<MailGetHttpResultObject> obj)
    {
        // Every mail in the reply is added to the mail data before the pending attachments are
        // claimed.
        foreach (MailGetResultMailObject mail in _mailGetObject.resultObj.mails)
        {
            mailDataRoot.addRewardData(mail);
        }
        claimMails();
    }

    /// <summary>
    /// 领取未领的邮件附件(每封只领一次)，并告知服务器已领取
    /// </summary>
    private void claimMails()
    {
        // Attachments move from Prepare to Claim once given, and to Upload when the server
        // confirms. Mails still in Claim from an earlier run are requested again, so an
        // unconfirmed claim is retried without paying twice.
        _claimMailIds.Clear();
        foreach (var item in mailDataRoot.rewardDatas)
        {
            MailRewardData data = item.Value;
            if (data.status == MailRewardStatus.Prepare)
            {
                foreach (var bonus in data.bonus)
                {
                    // Bonus entries with a null key are skipped.
                    if (bonus.Key != null)
                    {
                        claimReward(new ObjectKeyCount(bonus.Key, bonus.Value), "邮件获得");
                    }
                }
                data.status = MailRewardStatus.Claim;
                data.toCacheData();
            }
            if (data.status == MailRewardStatus.Claim)
            {
                _claimMailIds.Add(data.id);
            }
        }
        DataHandler<MailDataHandler>.Instance.SaveCacheData();
        if (_claimMailIds.Count > 0)
        {
            // Sends a copy, so clearing or refilling _claimMailIds afterwards does not change the
            // list being requested.
            _mailClaimObject.request(new List<int>(_claimMailIds));
        }
    }

    private void mailClaimSuccEvent(HttpObject<MailClaimHttpResultObject> obj)
    {
        foreach (int id in _claimMailIds)
        {
            MailRewardData data;
            // Ids that are no longer in rewardDatas are skipped.
            if (mailDataRoot.rewardDatas.TryGetValue(id, out data))
            {
                data.status = MailRewardStatus.Upload;
                data.toCacheData();
            }
        }
        _claimMailIds.Clear();
        DataHandler<MailDataHandler>.Instance.SaveCacheData();
    }
    #endregion

    #region 离线收益

    /// <summary>
    /// 开始计时离线收益(首次进入时记下时间；需网络时间有效)
    /// </summary>
    private void startOffline()
    {
        // Unsubscribes first, so whether it runs from the constructor or from the synchronization
        // event, it runs once per instance.
        NTPManger.Instance.synchronizeSuccEvent -= startOffline;
        offlineData.startOffline();
        DataHandler<OfflineDataHandler>.Instance.SaveCacheData();
    }

    /// <summary>
    /// 领取离线收益：看广告按 adsRate 加倍，广告失败按原数量
    /// </summary>
    public void claimOfflineReward()
    {
        if (!offlineData.hasReward)
        {
            return;
        }
        mainNode.playRewardedVideoAd("offlinereward", "ad_offlinereward_click_button", (result) =>
        {
            // A true ad result uses the config's adsRate; any other result uses 1.
            claimOfflineRewardByRate(result ? offlineData.config.adsRate : 1f);
        });
    }

    private void claimOfflineRewardByRate(float rate)
    {
        // Checked again because the ad callback arrives after the first check.
        if (!offlineData.hasReward)
        {
            return;
        }
        // The reward repeats once per full offlineCF period, e.g. a duration of 3700 with
        // offlineCF 600 gives 6. Each item is multiplied by that count and by rate.
        int times = Mathf.FloorToInt(offlineData.rewardDuration / offlineData.config.offlineCF);
        List<ObjectKeyCount> rewards = new List<ObjectKeyCount>();
        foreach (ObjectKeyCount item in offlineData.rewardList)
        {
            rewards.Add(new ObjectKeyCount(item.Key, times * item.Count * rate));
        }
        // The reward state is cleared and saved before the items are added and shown.
        offlineData.claimReward();
        DataHandler<OfflineDataHandler>.Instance.SaveCacheData();
        claimRewardList(rewards, "离线收益");
        SingletonData<PopupManager>.Instance.ShowWindow(new GetRewardWindow(rewards, null, null));
    }
    #endregion

    #region 商店

    /// <summary>
    /// 发放商品奖励(超出限购次数时不发)
    /// </summary>
    public bool claimShopProductReward(ShopProductConfig config)
    {
        // A product without saved data has no limit tracking. With data and a positive LimitCount,
        // reaching the limit refuses the reward, e.g. limit 1 after one purchase.
        ShopProductData productData = DictionaryConvert.objectValue(DataHandler<ShopDataHandler>.Instance.shopProductDatas, config.ProductId, (ShopProductData)null);
        if (productData != null && config.LimitCount > 0 && productData.currentCount >= config.LimitCount)
        {
            return false;
        }
        int rewardId = config.LevelRewardId;
        // Without a reward id nothing is given and the purchase count is not raised.
        if (rewardId <= 0)
        {
            return false;
        }
        claimRewardList(ConfigHandler<RewardDataHandler>.Instance.GetRewardList(rewardId), "商店获得");
        if (productData != null)
        {
            // The purchase count is raised only after the rewards are given, and only for products
            // with data.
            productData.currentCount++;
            DataHandler<ShopDataHandler>.Instance.cacheUserData();
            DataHandler<ShopDataHandler>.Instance.SaveCacheData();
        }
        return true;
    }
    #endregion

    #region 游历奇遇

    /// <summary>
    /// 游历奇遇的选项奖励，看广告翻倍
    /// </summary>
    public void getTravelAdventureReward(TravelAdventureDialogueConfig config, bool viewAds)
    {
        // Dialogue choices without a reward give nothing.
        if (!config.hadReward)
        {
            return;
        }
        foreach (ObjectKeyCount reward in ConfigHandler<RewardDataHandler>.Instance.GetRewardList(config.rewardId))
        {
            // Each reward is multiplied by TravelAdsRate when the ad was watched, e.g. 50 becomes
            // 100.
            claimReward(new ObjectKeyCount(reward.Key, reward.Count * (viewAds ? TravelAdsRate : 1)), "游历奇遇");
        }
    }

    public const int TravelAdsRate = 2;
    #endregion

    #region 设置

    public void triggerModifiedUserName()
    {
        if (modifiedUserName != null)
        {
            modifiedUserName();
        }
    }

    public void triggerModifiedUserAvatar()
    {
        if (modifiedUserAvatar != null)
        {
            modifiedUserAvatar();
        }
    }
    #endregion

    #region 战斗

    /// <summary>
    /// 当前战斗的章节数据
    /// </summary>
    public ChapterUIData chapterData { get; private set; }

    /// <summary>
    /// True outside a round; createChapterData clears it, and gameOver and quitBattle set it.
    /// </summary>
    public bool notInBattle { get; private set; }

    /// <summary>
    /// Reads 0 outside battle, even while chapterData still holds the last round.
    /// </summary>
    public int chapterId { get { return chapterData != null && !notInBattle ? chapterData.chapterId : 0; } }

    public bool endlessStage { get { return chapterData != null && chapterData.endlessStage; } }

    /// <summary>
    /// 本局开始的关卡(无尽模式跳过的关卡数)
    /// </summary>
    public int startStageId { get; private set; }

    public int endlessStartStage { get { return startStageId; } }

    /// <summary>
    /// 当前关卡超过了该章节以往到达的最远关卡
    /// </summary>
    public bool stageDifficultyOverflow
    {
        get
        {
            // Only true for a normal round on the frontier chapter, e.g. a best stageIndex of 4
            // and a current one of 5.
            return chapterData != null && !chapterData.endlessStage
                && chapterData.chapterId == chapterDataRoot.chapterId
                && chapterData.stageIndex > chapterDataRoot.stageIndex;
        }
    }

    private bool _heroDead;

    /// <summary>
    /// Attacks need a round in progress, a living hero and the screen status Progress.
    /// </summary>
    public bool canAttack { get { return !notInBattle && !_heroDead && mainNode.status == GameStatus.Progress; } }

    /// <summary>
    /// Endless mode opens once the frontier chapter is past its unlock chapter.
    /// </summary>
    public bool endlessUnlocked { get { return chapterDataRoot.chapterId > endlessConfigRoot.unlockChapterId; } }

    /// <summary>
    /// 本周无尽模式最佳关卡
    /// </summary>
    public int endlessLevel { get { return rankDataRoot.uploadData.level; } }

    /// <summary>
    /// 广告加倍buff的开放(与广告刷新秘籍相同：第2章之后)
    /// </summary>
    public bool hasUnlockAdsBuff { get { return chapterDataRoot.chapterId > 2; } }

    public bool hasAdsBook(HeroData heroData, BookConfig bookConfig)
    {
        return heroData.hasUpgradeAdsBook(bookConfig);
    }

    /// <summary>
    /// 广告增益：攻击或血量上限按基础值的比例提升
    /// </summary>
    public void triggerAdsEffect(string adType)
    {
        // The boost is a fraction of the base value, e.g. adGameBuffATK 0.2 on base attack 500
        // adds 100; other ad types do nothing.
        if (adType == AdsConfigRoot.AdTypeAttack)
        {
            heroData.changeAdditionalAttack(adsConfigRoot.adGameBuffATK * heroData.getBaseAttack(), true);
        }
        else if (adType == AdsConfigRoot.AdTypeHealth)
        {
            heroData.changeAdditionalHealth(adsConfigRoot.adGameBuffHP * heroData.getBaseHealth());
        }
    }

    public string getChapterDialogue(int chapterId)
    {
        string dialogue = DataHandler<ChapterDialogueDataHandler>.Instance.dataRoot.getDialogue(chapterId);
        DataHandler<ChapterDialogueDataHandler>.Instance.SaveCacheData();
        return dialogue;
    }

    /// <summary>
    /// 开始一局：建立章节数据(无尽模式按最佳成绩跳关并消耗一次无尽次数)，重置主角，记录存档
    /// </summary>
    public ChapterUIData createChapterData(bool endless, int chapterId, int stageIndex = 0)
    {
        // Endless ignores the chapterId argument and always uses chapter 1; a stageIndex of 0 lets
        // getEndlessSkipStage choose the start.
        int startStage = stageIndex;
        if (endless)
        {
            if (startStage == 0)
            {
                startStage = getEndlessSkipStage();
            }
            chapterId = 1;
        }
        // The steps run in order: build from the frontier chapter and the book choice count, load
        // the chapter and start stage, apply skips, then create the stage. startStageId is read
        // only after that.
        chapterData = new ChapterUIData(chapterDataRoot.chapterId, (int)selectBookCount);
        chapterData.reloadData(chapterId, startStage, endless, DataHandler<BuffDataHandler>.Instance.configRoot.buffInterval);
        chapterData.reloadSkipStage();
        chapterData.loadData(null);
        chapterData.reloadStageByCreate();
        startStageId = endless ? chapterData.stageId : 0;

        if (endless)
        {
            // Endless spends one endless energy; normal mode records the start on the chapter root
            // instead.
            endlessDataRoot.energyData.expendCount();
            endlessDataRoot.gameStart();
            DataHandler<EndlessDataHandler>.Instance.SaveCacheData();
        }
        else
        {
            chapterDataRoot.gameStart(chapterData.chapterId);
            DataHandler<ChapterDataHandler>.Instance.SaveCacheData();
        }

        // heroData is reloaded before its saveData is stored with the chapter state, and the
        // battle flags are set last.
        heroData.loadData(null, endless);
        stageDataRoot.gameStart(chapterData.chapterId, chapterData.currentStageIndex, endless, rankDataRoot.uploadData.period, heroData.saveData(), chapterData.saveData());
        DataHandler<StageDataHandler>.Instance.SaveCacheData();
        notInBattle = false;
        _heroDead = false;
        return chapterData;
    }

    /// <summary>
    /// 无尽模式开局跳过的关卡：以往最佳 x prevSkipStage，按 skipStage 取整
    /// </summary>
    private int getEndlessSkipStage()
    {
        // E.g. best stage 47 with prevSkipStage 0.5 floors to 23, and skipStage 5 rounds that down
        // to 20. With skipStage 0 or less, the floor alone is used.
        int skip = Mathf.FloorToInt(endlessDataRoot.stageId * endlessConfigRoot.prevSkipStage);
        if (endlessConfigRoot.skipStage > 0)
        {
            skip = skip / endlessConfigRoot.skipStage * endlessConfigRoot.skipStage;
        }
        return skip;
    }

    /// <summary>
    /// 一关的波次全部结束
    /// </summary>
    public void stageOver()
    {
        // Listeners hear of the stage end before the progress is written.
        if (battleChangeStageOverEvent != null)
        {
            battleChangeStageOverEvent();
        }
        saveGameProgress();
    }

    /// <summary>
    /// 保存战斗进度(章节和主角)
    /// </summary>
    public void saveGameProgress()
    {
        // Nothing is saved outside a round.
        if (chapterData == null || notInBattle)
        {
            return;
        }
        chapterData.saveGameProgress(chapterData.currentStageIndex);
        stageDataRoot.gameSave(chapterData.chapterId, chapterData.currentStageIndex, BattleCheckOption.None, heroData.saveData(), chapterData.saveData());
        DataHandler<StageDataHandler>.Instance.SaveCacheData();
    }

    public void triggerHeroDeath()
    {
        _heroDead = true;
    }

    public void triggerHeroDeathEnd()
    {
        mainNode.heroDeathEnd();
    }

    /// <summary>
    /// 复活(ReviveWindow 看完广告后)：计入复活次数，主角恢复
    /// </summary>
    public void reviveHero()
    {
        // Must be called during a round, since chapterData is used directly; the revived state is
        // saved at once.
        chapterData.triggerRevive();
        heroData.revive();
        _heroDead = false;
        saveGameProgress();
    }

    /// <summary>
    /// 中途退出：不发奖励
    /// </summary>
    public void quitBattle()
    {
        // Clears the stage save without rewards or chapter progress and leaves chapterData in
        // place; chapterId reads 0 from then on.
        stageDataRoot.gameOver();
        DataHandler<StageDataHandler>.Instance.SaveCacheData();
        notInBattle = true;
        _heroDead = false;
    }

    /// <summary>
    /// 一局结束：记录进度，计算奖励(击杀金币、间隔奖励、通关奖励、碎片)，加入并保存；返回奖励列表
    /// </summary>
    public List<ObjectKeyCount> gameOver(bool passed, out int curChapterId, out bool isBest, out WeaponInstanceData weaponData)
    {
        // Outputs are set first, so an early return outside a round still gives the frontier
        // chapter, not best, no weapon and an empty list.
        curChapterId = chapterDataRoot.chapterId;
        isBest = false;
        weaponData = null;
        List<ObjectKeyCount> rewards = new List<ObjectKeyCount>();
        if (chapterData == null || notInBattle)
        {
            return rewards;
        }
        // overStageId is read after endGame settles the round. Kill gold is singleEnemyGold times
        // kills, floored, e.g. 2.5 x 13 gives 32.
        chapterData.endGame(chapterData.currentStageIndex, passed);
        int overStageId = chapterData.overStageId;
        addRewardKey(rewards, "resourceGold", Math.Floor(chapterData.singleEnemyGold * chapterData.killNum));

        if (chapterData.endlessStage)
        {
            foreach (ChapterRewardConfig rewardConfig in endlessConfigRoot.intervalReward)
            {
                addIntervalReward(rewards, rewardConfig, overStageId);
            }
            addRewardConfig(rewards, endlessConfigRoot.overReward, 1);
            // The stage reached is compared with the stored endless best before gameOver
            // overwrites it.
            isBest = overStageId > endlessDataRoot.stageId;
            endlessDataRoot.gameOver(chapterData.chapterId, chapterData.currentStageIndex, overStageId);
            DataHandler<EndlessDataHandler>.Instance.SaveCacheData();
        }
        else
        {
            ChapterConfig config = chapterData.chapterConfig;
            // Frontier means the round was on the newest chapter; it selects first-clear rewards
            // over repeat rewards.
            bool frontier = chapterData.chapterId == curChapterId;
            foreach (ChapterRewardConfig rewardConfig in config.intervalReward)
            {
                addIntervalReward(rewards, rewardConfig, overStageId);
            }
            if (passed)
            {
                addRewardConfig(rewards, config.overReward, 1);
                int rewardId = frontier ? config.rewardId : config.repeatRewardId;
                if (rewardId > 0)
                {
                    foreach (ObjectKeyCount reward in ConfigHandler<RewardDataHandler>.Instance.GetRewardList(rewardId))
                    {
                        addRewardKey(rewards, reward.Key, reward.Count);
                    }
                }
                // Falls back to repeatReward when there is no firstReward, even on the frontier.
                ChapterRewardRuleConfig rule = frontier && config.firstReward != null ? config.firstReward : config.repeatReward;
                if (rule != null)
                {
                    addRuleReward(rewards, rule);
                }
                // A first-clear weapon is given for free and only while still locked. The instance
                // goes back through the out parameter and is not in the reward list.
                if (frontier && config.firstBattleWeaponId > 0)
                {
                    WeaponData firstWeapon = DataHandler<WeaponDataHandler>.Instance.getWeaponData(config.firstBattleWeaponId);
                    if (firstWeapon != null && !firstWeapon.unlocked)
                    {
                        weaponData = unlockWeapon(config.firstBattleWeaponId, true);
                    }
                }
                // User experience is only given on a clear.
                addUserExp(config.addExp);
            }
            else
            {
                // A failure adds one to two per-chapter counters in user defaults, e.g.
                // failChapterCountById3.
                addUserDefaultsCount(string.Format("failChapterCountById{0}", chapterData.chapterId));
                addUserDefaultsCount(string.Format("backFailChapterCountById{0}", chapterData.chapterId));
            }
            // Computed before chapterDataRoot.gameOver records the round, so it compares against
            // the previous best stage.
            isBest = frontier && (passed || chapterData.stageIndex > chapterDataRoot.stageIndex);
            chapterDataRoot.gameOver(chapterData.chapterId, chapterData.stageIndex, passed);
            DataHandler<ChapterDataHandler>.Instance.SaveCacheData();
            if (passed)
            {
                // Clear-based system unlocks use the chapter just played; checkUnlock then applies
                // the chapter progress.
                DataHandler<UnlockSystemDataHandler>.Instance.checkUnlockSystemByChapterId(chapterData.chapterId);
                checkUnlock();
            }
        }

        // Rewards are claimed once, already merged; then the stage save is cleared and the battle
        // flags are reset.
        claimRewardList(rewards, "战斗获得");
        stageDataRoot.gameOver();
        DataHandler<StageDataHandler>.Instance.SaveCacheData();
        notInBattle = true;
        _heroDead = false;
        return rewards;
    }

    private void addRewardKey(List<ObjectKeyCount> rewards, string key, double count)
    {
        // Counts of 0 or below are dropped; an existing key is increased instead of being added
        // twice.
        if (count <= 0)
        {
            return;
        }
        ObjectKeyCount exist = rewards.Find(x => x.Key == key);
        if (exist != null)
        {
            exist.Count += count;
        }
        else
        {
            rewards.Add(new ObjectKeyCount(key, count));
        }
    }

    private void addRewardConfig(List<ObjectKeyCount> rewards, ChapterRewardConfig rewardConfig, int times)
    {
        if (rewardConfig == null || times <= 0)
        {
            return;
        }
        // Each amount is multiplied by times; zero amounts are then dropped by addRewardKey.
        addRewardKey(rewards, "resourceGold", rewardConfig.rewardGold * times);
        addRewardKey(rewards, "honor", rewardConfig.rewardHonor * times);
        addRewardKey(rewards, "resourceContribution", rewardConfig.rewardContribution * times);
        addRewardKey(rewards, "coahuilite", rewardConfig.rewardCoahuilite * times);
    }

    /// <summary>
    /// 间隔奖励：[minStage, maxStage] 内每 interval 关一次
    /// </summary>
    private void addIntervalReward(List<ObjectKeyCount> rewards, ChapterRewardConfig rewardConfig, int overStageId)
    {
        // E.g. overStageId 27, maxStage 20, minStage 6 and interval 5: min(27, 20) = 20, minus 5
        // gives 15, so 3 rewards. A result below interval, or a negative one, gives nothing.
        if (rewardConfig.interval <= 0)
        {
            return;
        }
        int stages = overStageId;
        if (rewardConfig.maxStage > 0)
        {
            stages = Math.Min(stages, rewardConfig.maxStage);
        }
        if (rewardConfig.minStage > 0)
        {
            stages -= rewardConfig.minStage - 1;
        }
        addRewardConfig(rewards, rewardConfig, stages / rewardConfig.interval);
    }

    /// <summary>
    /// 武器碎片规则：每 constInterval 场用常数池，否则用概率池；再按概率加随机碎片
    /// </summary>
    private void addRuleReward(List<ObjectKeyCount> rewards, ChapterRewardRuleConfig rule)
    {
        // reloadReward is called on every use before the pools are read.
        rule.reloadReward();
        ChapterData data = chapterData.chapterData;
        // The constant pool is used when the battle count is a multiple of constInterval, e.g. 3,
        // 6 and 9 for interval 3. Without chapter data or a positive interval, the probability
        // pool is used.
        bool useConst = rule.constInterval > 0 && data != null && data.battleCount % rule.constInterval == 0;
        ChapterRewardPoolConfig poolConfig = useConst ? rule.constConfig : rule.poolConfig;
        foreach (var item in poolConfig.selectReward)
        {
            addRewardKey(rewards, ObjectDataHandler.ObjectTypeWeaponChip + item.Key, item.Value);
        }
        foreach (ChapterRewardRandomConfig randomConfig in rule.randomConfigs)
        {
            // Each random entry rolls on its own, so several can drop in one clear.
            if (FloatConvert.toCCRandom01(1f) < randomConfig.probability)
            {
                addRewardKey(rewards, ObjectDataHandler.ObjectTypeWeaponChip + randomConfig.id, randomConfig.count);
            }
        }
    }

    private void addUserDefaultsCount(string key)
    {
        Common.SetIntegerToUserDefaults(Common.IntegerFromUserDefaults(key) + 1, key);
    }

    /// <summary>
    /// 人物经验：升级时领取等级奖励、检查系统解锁并通知
    /// </summary>
    private void addUserExp(double addExp)
    {
        // Works on local copies of level and exp. UserAddExp updates them and reports whether
        // anything changed; only then are they written back and saved.
        int level = userData.userLevel;
        double exp = userData.exp;
        int oldLevel = level;
        if (addExp <= 0 || !userData.UserAddExp(addExp, ref level, ref exp))
        {
            return;
        }
        userData.reloadLevelExp(level, exp);
        DataHandler<UserDataHandler>.Instance.SaveCacheData();
        // Experience without a level-up is saved and stops here.
        if (level <= oldLevel)
        {
            return;
        }
        // Every level gained gives its own reward, e.g. going from 4 to 6 gives the rewards of
        // levels 5 and 6; unlocks are checked once, for the final level.
        for (int i = oldLevel + 1; i <= level; i++)
        {
            UserLevelConfig levelConfig = userData.config.getUserLevelConfig(i);
            if (levelConfig != null && levelConfig.rewardId > 0)
            {
                claimRewardList(ConfigHandler<RewardDataHandler>.Instance.GetRewardList(levelConfig.rewardId), "升级奖励");
            }
        }
        DataHandler<UnlockSystemDataHandler>.Instance.checkUnlockSystemByLevel(level);
        if (changeLevelEvent != null)
        {
            changeLevelEvent(level);
        }
    }
    #endregion

    #region 解锁和刷新

    /// <summary>
    /// Set by the test chapter unlocks and consumed once by lateUpdate.
    /// </summary>
    private bool _needCheckUnlock;

    /// <summary>
    /// 按章节进度解锁门派任务、连击秘籍和奇遇任务
    /// </summary>
    private void checkUnlock()
    {
        // Saves the mission and combo caches each time it runs; unlockTask does not save the task
        // cache.
        int chapterId = chapterDataRoot.chapterId;
        foreach (MissionData missionData in missionDataRoot.missionDataArray)
        {
            missionData.unlockMission(chapterId);
        }
        DataHandler<MissionDataHandler>.Instance.SaveCacheData();
        foreach (ComboData comboData in comboDataRoot.comboDataList)
        {
            comboData.unlockByChapterId(chapterId);
        }
        DataHandler<ComboDataHandler>.Instance.SaveCacheData();
        unlockTask();
    }

    private void unlockSystemNotification(NotificationMessage msg)
    {
        // Source carries the module name; a source that is not a string becomes null and still
        // goes to the event.
        string module = msg.Source as string;
        if (module == UnlockSystemDataHandler.TaskSystem)
        {
            unlockTask();
        }
        if (unlockSystemEvent != null)
        {
            unlockSystemEvent(module, msg.UserInfo as UnlockSystemData);
        }
    }

    /// <summary>
    /// 帧末：章节进度改变后检查解锁并保存
    /// </summary>
    public void lateUpdate(float dt)
    {
        // Runs the check at most once per frame, however many unlocks were flagged. System unlocks
        // use chapterId - 1, the chapter before the current frontier.
        if (!_needCheckUnlock)
        {
            return;
        }
        _needCheckUnlock = false;
        DataHandler<ChapterDataHandler>.Instance.SaveCacheData();
        DataHandler<UnlockSystemDataHandler>.Instance.checkUnlockSystemByChapterId(chapterDataRoot.chapterId - 1);
        checkUnlock();
    }

    public void testUnlockChapter()
    {
        // Only flags the check; the save and the unlocks follow in the next lateUpdate.
        chapterDataRoot.testUnlockChapter();
        _needCheckUnlock = true;
    }

    public void testUnlockChapter(int chapterId)
    {
        chapterDataRoot.testUnlockChapter(chapterId);
        _needCheckUnlock = true;
    }

    public void testUnlockChapter1()
    {
        chapterDataRoot.testUnlockChapter1();
        _needCheckUnlock = true;
    }
    #endregion
}
