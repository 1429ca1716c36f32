/*
 * Runs one battle scene as its root UI component. Construction binds the child nodes and creates
 * the main data, the unit manager and the rule manager. Each frame it drives units, rules, auto
 * attack, auto select and enemy waves unless paused. A battle goes from battleFromCreate (Prepare)
 * through beginBattle and a chain of pre-battle choice windows to startStage (Progress).
 * updateWave spawns enemies and advances waves until stageOver runs the post-stage windows and the
 * next stage. endBattle or forceEndBattle finish with status Over. The node also pools reusable
 * nodes by resource URL, grants adventure rewards, shows notices and checks network time and cheat
 * flags.
 */
using System;
using System.Collections.Generic;
using FairyGUI;
using GameLib.NotificationCenter;
using UnityEngine;
using DG.Tweening;

namespace EducationUI
{
    /// <summary>
    /// 战斗场景根节点: 主数据, 单位/规则管理, 战斗流程, 战斗界面与节点池
    /// </summary>
    public class EducationNode : GComponent
    {
        public const string URL = "ui://i5c3g3lsgwnt0";

        /// <summary>
        /// Set in awake. OnDestroy clears it only if it still points to this node, so a newer
        /// scene's instance is kept.
        /// </summary>
        public static EducationNode Instance { get; private set; }

        public Controller page;
        public EducationBattleNode battleNode;
        public GameInfoStatusNode gameInfoNode;
        public EnemyWaveNode enemyWaveNode;
        public ComboNode comboNode;
        public SkillButton skillBtn;
        public AttackBtn leftPunchBtn;
        public AttackBtn rightPunchBtn;
        public AutoNode autoAttackNode;
        public AutoNode autoSelectNode;
        public GButton pauseBtn;
        public GButton testBtn;
        public GGraph guideNode;

        public EducationData mainData { get; private set; }
        public UnitManager unitMgr { get; private set; }
        public RuleManager ruleMgr { get; private set; }
        public NotificationCenter noticeCenter { get; private set; }
        /// <summary>
        /// Gates most handlers. None means idle, Prepare means before start, Start and Progress
        /// mean in battle, Stop means between stages or during the quick start banner, and Over
        /// means ended.
        /// </summary>
        public GameStatus status { get; private set; }
        public Hero hero { get; private set; }

        // 战斗层 (在场景节点内)
        public GComponent downLayer { get { return battleNode.stageNode.downLayer; } }
        public GComponent enemyLayer { get { return battleNode.stageNode.enemyLayer; } }
        public GComponent heroLayer { get { return battleNode.stageNode.heroLayer; } }
        public GComponent bulletLayer { get { return battleNode.stageNode.bulletLayer; } }
        public GComponent effectLayer { get { return battleNode.stageNode.effectLayer; } }
        public GComponent numberLayer { get { return battleNode.stageNode.numberLayer; } }
        public GComponent petLayer { get { return battleNode.stageNode.petLayer; } }

        // 自动攻击 / 自动选择
        public event Action changeAutoSelectEvent;
        /// <summary>
        /// Full auto mode. It forces both auto indicators on, auto attacks, auto selects and
        /// presses start during Prepare. This class reads it but does not set it.
        /// </summary>
        public bool auto;
        public bool autoAttacking { get; private set; }
        /// <summary>
        /// The player's own auto-select toggle. autoSelecting combines it with auto.
        /// </summary>
        private bool _autoSelect;
        /// <summary>
        /// Seconds since the last auto attack. It is reset when auto attack is toggled and after
        /// each attack.
        /// </summary>
        private float _autoAttackDelay;
        /// <summary>
        /// The window updateAutoSelect last acted on, so it does not act on the same window twice
        /// while that window stays touchable.
        /// </summary>
        private object _autoSelectWindow;

        public bool autoSelecting
        {
            get { return auto || _autoSelect; }
        }

        // 网络时间 / 作弊检测
        public NTPNetworkStatus ntpStatus = NTPNetworkStatus.Timeing;
        /// <summary>
        /// How many network windows have been shown since the last reshow. Above 1, the window gets
        /// a true flag.
        /// </summary>
        public int showNTPwindowCount;
        /// <summary>
        /// Set to true when the cheat window opens, which keeps checkCheat from opening another
        /// one.
        /// </summary>
        public bool canCheckChaat;
        /// <summary>
        /// Seconds counted by ntpUpdate toward NTPRetryInterval, after which ntpStatus becomes
        /// ReShowWindow.
        /// </summary>
        private float _ntpDelay;
        public const float NTPRetryInterval = 30f;

        /// <summary>
        /// Lets OnUpdate call start once, on the first frame.
        /// </summary>
        private bool _started;
        /// <summary>
        /// Pause nesting counter. Units pause when it goes from 0 to 1 and resume when it goes from
        /// 1 to 0.
        /// </summary>
        private int _pauseCount;
        /// <summary>
        /// Current stage. It is null before the first stage, which makes startNextStage skip the
        /// quick start banner.
        /// </summary>
        private StageData _stageData;
        /// <summary>
        /// Current wave. It is null once the stage has no more waves.
        /// </summary>
        private WaveData _waveData;

        /// <summary>
        /// Reusable detached components, keyed by resource URL, one stack per URL.
        /// </summary>
        private readonly Dictionary<string, Stack<GComponent>> _nodePools = new Dictionary<string, Stack<GComponent>>();

        #region 系统函数

        /// <summary>
        /// The indices must match the layout's child and controller order. A reordered layout would
        /// make these casts fail.
        /// </summary>
        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);
            page = GetControllerAt(0);
            battleNode = (EducationBattleNode)GetChildAt(0);
            gameInfoNode = (GameInfoStatusNode)GetChildAt(1);
            enemyWaveNode = (EnemyWaveNode)GetChildAt(2);
            comboNode = (ComboNode)GetChildAt(3);
            skillBtn = (SkillButton)GetChildAt(4);
            leftPunchBtn = (AttackBtn)GetChildAt(5);
            rightPunchBtn = (AttackBtn)GetChildAt(6);
            autoAttackNode = (AutoNode)GetChildAt(7);
            autoSelectNode = (AutoNode)GetChildAt(8);
            pauseBtn = (GButton)GetChildAt(9);
            testBtn = (GButton)GetChildAt(10);
            guideNode = (GGraph)GetChildAt(11);
        }

        public override void ConstructFromResource()
        {
            base.ConstructFromResource();
            // awake runs after the base construction and depends on the child fields bound above.
            awake();
        }

        private void awake()
        {
            Instance = this;

            mainData = new EducationData(this);
            unitMgr = new UnitManager();
            unitMgr.mainNode = this;
            ruleMgr = new RuleManager();
            ruleMgr.mainNode = this;
            noticeCenter = new NotificationCenter();
            status = GameStatus.None;

            page.selectedPage = "none";
            leftPunchBtn.page.selectedPage = "left";
            rightPunchBtn.page.selectedPage = "right";
            autoAttackNode.type.selectedPage = "attack";
            autoSelectNode.type.selectedPage = "select";
            autoAttackNode.visible = false;
            autoSelectNode.visible = false;
            // Syncs both auto indicators with the current flags before any battle exists.
            reloadAutoNodes();
            skillBtn.Reload(mainData.heroData);
            gameInfoNode.reload(mainData);
            testBtn.visible = CommonConfig.supportTestTool && !TestUI.TestNode.HideTestButton;
            guideNode.touchable = false;

            pauseBtn.onClick.Add(pauseBtnEvent);
            skillBtn.onClick.Add(skillBtnEvent);
            autoAttackNode.onClick.Add(autoAttackEvent);
            autoSelectNode.onClick.Add(autoSelectEvent);
            testBtn.onClick.Add(testBtnEvent);
            battleNode.startBtn.onClick.Add(startBtnEvent);
            battleNode.heroBtn.onClick.Add(heroBtnEvent);

            // In FairyGUI Timers, a repeat of 0 means the call repeats every second until
            // OnDestroy removes it.
            Timers.inst.Add(1f, 0, checkCheat);
        }

        /// <summary>
        /// 场景销毁 (PretreatEducationController.OnDestroy)
        /// </summary>
        public void OnDestroy()
        {
            // The timer and tweens are stopped first, so none of their callbacks run against the
            // state that stop and mainData.OnDestroy tear down.
            Timers.inst.Remove(checkCheat);
            this.stopAllActions();
            battleNode.stopAllActions();

            stop();
            mainData.OnDestroy();

            pauseBtn.onClick.Remove(pauseBtnEvent);
            skillBtn.onClick.Remove(skillBtnEvent);
            autoAttackNode.onClick.Remove(autoAttackEvent);
            autoSelectNode.onClick.Remove(autoSelectEvent);
            testBtn.onClick.Remove(testBtnEvent);
            battleNode.startBtn.onClick.Remove(startBtnEvent);
            battleNode.heroBtn.onClick.Remove(heroBtnEvent);
            changeAutoSelectEvent = null;

            // Pooled nodes are detached from the display list, so they must be disposed here
            // explicitly.
            foreach (var pool in _nodePools.Values)
            {
                foreach (var node in pool)
                {
                    node.Dispose();
                }
            }
            _nodePools.Clear();

            if (Instance == this)
            {
                Instance = null;
            }
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            if (!_started)
            {
                _started = true;
                start();
            }
            updateNode(Time.deltaTime);
        }

        /// <summary>
        /// 场景开始: 打开主界面, 关闭转场和加载界面
        /// </summary>
        private void start()
        {
            SingletonData<PopupManager>.Instance.ShowWindow<GameEducationWindow>();
            NotificationCenter.Default.Post(TransitionWindow.TransitionCloseWindowNotification);
            NotificationCenter.Default.Post(LoadingWindow.LoadingCloseWindowNotification);
        }

        #endregion

        #region 战斗流程

        /// <summary>
        /// 创建一场战斗 (章节或无尽)
        /// </summary>
        public void battleFromCreate(bool endless, int chapterId, int stage = 0)
        {
            // Cancels any running reset fade, then clears the units and rules of the previous
            // battle before new chapter data is built.
            stopGameResetAni();
            unitMgr.deleteAllUnits();
            ruleMgr.removeAllRules();
            unitMgr.mainNode = this;
            ruleMgr.mainNode = this;
            _stageData = null;
            _waveData = null;
            page.selectedPage = "none";

            ChapterUIData chapterData = mainData.createChapterData(endless, chapterId, stage);

            // hero is read from unitMgr only after preload has run.
            unitMgr.preload();
            hero = unitMgr.hero;
            leftPunchBtn.reload(this);
            rightPunchBtn.reload(this);
            leftPunchBtn.reset();
            rightPunchBtn.reset();
            autoAttacking = false;
            _autoSelect = false;
            autoAttackNode.visible = false;
            autoSelectNode.visible = false;
            reloadAutoNodes();

            battleNode.endlessLabel.visible = chapterData.endlessStage;
            battleNode.prepareLabel.text = Common.LocalizedStringForKey("点击开始战斗");
            // Shows the upcoming stage as stageId + 1; for example, stageId 0 shows stage 1.
            battleNode.stageInfoNode.stageLabel.text = getStageText(chapterData.stageId + 1);
            enemyWaveNode.Reload(0);

            // In Prepare, auto mode presses start on every frame until the battle begins.
            status = GameStatus.Prepare;
            ruleMgr.updateStatus(status);
        }

        /// <summary>
        /// 开场动画 (HeroPrepare 退场时)
        /// </summary>
        public void playGameStartAni(Action callback)
        {
            // callback is invoked directly inside the lambda, so it must not be null.
            battleNode.playStartAction(() => callback());
        }

        /// <summary>
        /// 开始战斗 (HeroPrepare 结束): 先处理战前选择, 再进入第一关
        /// </summary>
        public void beginBattle()
        {
            ChapterUIData chapterData = mainData.chapterData;
            // Tells the chapter data whether pre-battle book selection is unlocked before the
            // choice chain runs.
            chapterData.startGame(isPrepareBookUnlock);
            status = GameStatus.Start;
            ruleMgr.updateStatus(status);
            hero.startGame();
            // The choices run strictly in order: ad buff, book, weapon buff, adventure, then the
            // first stage. Each step either calls next directly when it has nothing to show, or
            // hands next to its window.
            checkPrepareAdsBuff(() => checkPrepareBook(() => checkPrepareBuff(() => checkPrepareAdventure(startNextStage))));
        }

        /// <summary>
        /// 战前选书: 有预选次数 (天赋) 时开启
        /// </summary>
        private bool isPrepareBookUnlock
        {
            // For example, preSelectCount 0 with moreSelectCount 1 unlocks it; both at 0 keep it
            // locked.
            get { return mainData.chapterData.preSelectCount + mainData.chapterData.moreSelectCount > 0; }
        }

        private void checkPrepareAdsBuff(Action next)
        {
            // Skipped when the ad buff is not unlocked and in every endless battle.
            if (!mainData.hasUnlockAdsBuff || mainData.chapterData.endlessStage)
            {
                next();
                return;
            }
            List<BookConfig> bookConfigs = new List<BookConfig>();
            foreach (int bookId in mainData.adsConfigRoot.constBookIds)
            {
                bookConfigs.Add(DataHandler<BookDataHandler>.Instance.configRoot.getBookConfig(bookId));
            }
            // 随机增益按序列轮换, 记录已出现的次数
            string adsType = mainData.adsDataRoot.getRandomAds();
            // Saved right after the draw, so the recorded ad rotation persists whatever happens in
            // the window.
            DataHandler<AdsDataHandler>.Instance.SaveCacheData();
            showBattleWindow(new AdGameBuffWindow(bookConfigs, adsType, next));
        }

        private void checkPrepareBook(Action next)
        {
            ChapterUIData chapterData = mainData.chapterData;
            if (!chapterData.checkPrepareBook(isPrepareBookUnlock))
            {
                next();
                return;
            }
            // 选书界面按 hasPrepareBook 取书, 选完再记录
            Action claim = () =>
            {
                chapterData.claimPrepareBook();
                next();
            };
            // Endless mode uses the endless selection window with the prepare turn count. Chapter
            // mode uses the normal book window. Both close through claim.
            if (chapterData.endlessStage)
            {
                showBattleWindow(new EndlessSelectBookWindow(chapterData.prepareEndlessSelectBookTurn, chapterData.endlessConfig.bookSelect, claim));
            }
            else
            {
                showBattleWindow(new BookWindow(claim));
            }
        }

        private void checkPrepareBuff(Action next)
        {
            ChapterUIData chapterData = mainData.chapterData;
            // Needs both the permission and at least one buff config. The claim is recorded before
            // the window opens, unlike the book step, which records after selection.
            if (!chapterData.canPrepareBuff || chapterData.buffConfigs.Count == 0)
            {
                next();
                return;
            }
            chapterData.claimPrepareBuff();
            showBattleWindow(new WeaponWindow(next));
        }

        private void checkPrepareAdventure(Action next)
        {
            ChapterUIData chapterData = mainData.chapterData;
            // Checks the stage after the current one; for example, stageIndex 0 checks index 1.
            // Endless and chapter modes use different trigger checks.
            int stageIndex = chapterData.stageIndex + 1;
            bool trigger = chapterData.endlessStage ? chapterData.checkEndlessPrepareAdventure(stageIndex) : chapterData.checkAdventureTrigger(stageIndex);
            if (!chapterData.canPrepareAdventure || !trigger)
            {
                next();
                return;
            }
            int rewardIndex = 0;
            // getAdventureTriggerId fills rewardIndex by reference, and showAdventureWindow stores
            // it on the chosen adventure.
            int poolId = chapterData.getAdventureTriggerId(stageIndex, ref rewardIndex);
            chapterData.claimPrepareAdventure();
            showAdventureWindow(DataHandler<StageAdventureDataHandler>.Instance.getConfig(poolId), rewardIndex, next);
        }

        /// <summary>
        /// 关卡结束后的选择: 秘籍, buff, 奇遇
        /// </summary>
        private void checkBook(Action next)
        {
            ChapterUIData chapterData = mainData.chapterData;
            // Post-stage choices key off the finished stage's index. Endless mode offers one
            // selection turn.
            if (!chapterData.checkBook(_stageData.stageIndex))
            {
                next();
                return;
            }
            if (chapterData.endlessStage)
            {
                showBattleWindow(new EndlessSelectBookWindow(1, chapterData.endlessConfig.bookSelect, next));
            }
            else
            {
                showBattleWindow(new BookWindow(next));
            }
        }

        private void checkBuff(Action next)
        {
            if (!mainData.chapterData.checkBuff())
            {
                next();
                return;
            }
            showBattleWindow(new WeaponWindow(next));
        }

        private void checkAdventure(Action next)
        {
            ChapterUIData chapterData = mainData.chapterData;
            if (!chapterData.checkAdventure())
            {
                next();
                return;
            }
            StageAdventurePoolConfig poolConfig;
            int rewardIndex = 0;
            if (chapterData.endlessStage)
            {
                int poolId = chapterData.getAdventureTriggerId(chapterData.stageId, ref rewardIndex);
                poolConfig = DataHandler<StageAdventureDataHandler>.Instance.getConfig(poolId);
            }
            else
            {
                // Chapter mode takes the config at currentAdventureIndex - 1, so index 1 picks the
                // first one; rewardIndex stays 0.
                poolConfig = chapterData.chapterConfig.adventureConfigs[chapterData.currentAdventureIndex - 1];
            }
            showAdventureWindow(poolConfig, rewardIndex, next);
        }

        /// <summary>
        /// 从奇遇池中取一个本轮未出现过的奇遇
        /// </summary>
        private void showAdventureWindow(StageAdventurePoolConfig poolConfig, int rewardIndex, Action next)
        {
            // A missing or empty pool skips straight to next.
            if (poolConfig == null || poolConfig.Adventure.Count == 0)
            {
                next();
                return;
            }
            StageAdventurePoolData poolData = DataHandler<StageAdventureDataHandler>.Instance.getData(poolConfig.Id);
            List<StageAdventureConfig> configs = new List<StageAdventureConfig>();
            foreach (StageAdventureConfig config in poolConfig.Adventure)
            {
                // Without a pool record, every adventure in the pool is eligible.
                if (poolData == null || !poolData.adventures.Contains(config.Id))
                {
                    configs.Add(config);
                }
            }
            // When every adventure has already been seen, the first one is reused, so a window
            // still shows.
            StageAdventureConfig adventureConfig = configs.Count > 0 ? configs.getRandomOne() : poolConfig.Adventure[0];
            // The shared config object carries the reward index and the reloaded content into the
            // window.
            adventureConfig.adventureRewardIndex = rewardIndex;
            adventureConfig.reloadContent();
            // Records the pick and saves it, so later draws from this pool exclude it.
            if (poolData != null)
            {
                poolData.addAdventure(adventureConfig);
                DataHandler<StageAdventureDataHandler>.Instance.SaveCacheData();
            }
            showBattleWindow(new StageAdventureWindow(mainData.chapterData.endlessStage, adventureConfig, next));
        }

        private void showBattleWindow(Window window)
        {
            SingletonData<PopupManager>.Instance.ShowWindow(window);
        }

        /// <summary>
        /// 进入下一关, 章节打完则结算
        /// </summary>
        private void startNextStage()
        {
            // Runs only in Start or Progress, so a callback arriving after endBattle or
            // forceEndBattle does nothing. stageOver restores Progress before calling this.
            if (status != GameStatus.Start && status != GameStatus.Progress)
            {
                return;
            }
            ChapterUIData chapterData = mainData.chapterData;
            // When an endless round is finished, the next chapter id is loaded at stage 0 and its
            // stages are recreated before the next stage is fetched.
            if (chapterData.endlessStage && chapterData.isOver)
            {
                // 无尽模式: 一轮关卡打完进入下一轮, 难度按总关卡数递增
                chapterData.reloadData(chapterData.chapterId + 1, 0, true, DataHandler<BuffDataHandler>.Instance.configRoot.buffInterval);
                chapterData.reloadStageByCreate();
            }
            // A null stage means the chapter is done, which counts as a win.
            StageData stageData = chapterData.checkChapterOver();
            if (stageData == null)
            {
                endBattle(true);
                return;
            }
            // The first stage of a battle starts at once. Later stages first set Stop and play the
            // quick start banner, then start.
            if (_stageData == null)
            {
                startStage(stageData);
                return;
            }
            status = GameStatus.Stop;
            battleNode.playQuickStartAction(getStageText(mainData.chapterData.stageId), null, () => startStage(stageData));
        }

        private void startStage(StageData stageData)
        {
            _stageData = stageData;
            // Fetches the stage's first wave here. Later waves come from updateWave.
            _waveData = _stageData.checkStageOver();
            hero.heroData.changeWave();
            enemyWaveNode.Reload(_stageData.remainEnemyCount);
            battleNode.stageInfoNode.stageLabel.text = getStageText(mainData.chapterData.stageId);
            status = GameStatus.Progress;
            ruleMgr.updateStatus(status);
            GuideDataHandler.PostNotficationGuide4();
        }

        private string getStageText(int stageId)
        {
            return string.Format(Common.LocalizedStringForKey("第{0}关"), stageId);
        }

        /// <summary>
        /// 波次推进: 当前波次的编队全部发出且场上没有敌人时进入下一波, 没有下一波则关卡结束
        /// </summary>
        private void updateWave(float dt)
        {
            if (_waveData != null)
            {
                // Spawns every foe the wave releases this frame.
                foreach (FoeData foeData in _waveData.update(dt))
                {
                    unitMgr.createEnemy(foeData);
                }
                // Waits while the wave still has foes to release or any enemy is still alive.
                if (!_waveData.over || hasActiveEnemies())
                {
                    return;
                }
                // The next wave starts as soon as the field clears, and changeWave tells the hero
                // data about it.
                _waveData = _stageData.checkStageOver();
                if (_waveData != null)
                {
                    hero.heroData.changeWave();
                    return;
                }
            }
            // With no wave left, the stage ends once the last enemy is gone. stageOver sets Stop,
            // so this path does not run again.
            if (!hasActiveEnemies())
            {
                stageOver();
            }
        }

        private bool hasActiveEnemies()
        {
            // Returns on the first element, so only emptiness is tested and the enemy sequence is
            // not fully walked.
            foreach (Unit unit in unitMgr.activeEnemies())
            {
                return true;
            }
            return false;
        }

        private void stageOver()
        {
            // Stop halts wave and auto attack updates while the post-stage windows are open.
            status = GameStatus.Stop;
            ruleMgr.updateStatus(status);
            mainData.stageOver();
            // Post-stage chain: book, buff, adventure. The last step restores Progress so that
            // startNextStage passes its status check.
            checkBook(() => checkBuff(() => checkAdventure(() =>
            {
                status = GameStatus.Progress;
                startNextStage();
            })));
        }

        /// <summary>
        /// 敌人死亡 (FoeDeath)
        /// </summary>
        public void enemyDeath(Foe enemy)
        {
            mainData.chapterData.killEnemy();
            if (_stageData != null)
            {
                // Counts kills within the current stage, so it only applies while a stage exists.
                _stageData.curEnemyCount++;
            }
            enemyWaveNode.killEnemy();
            hero.killEnemy(enemy);
        }

        /// <summary>
        /// 英雄死亡动画结束 (EducationData.triggerHeroDeathEnd): 可复活则弹复活, 否则失败结算
        /// </summary>
        public void heroDeathEnd()
        {
            ChapterUIData chapterData = mainData.chapterData;
            // For example, reviveCount 2 with one normal and no extra revives used still offers a
            // revive; with two used, the battle is lost.
            if (chapterData.canRevive && chapterData.currentReviveCount + chapterData.currentExtraReviveCount < chapterData.reviveCount)
            {
                // 复活界面关闭时可能多次回调, 只取第一次
                bool answered = false;
                showBattleWindow(new ReviveWindow(result =>
                {
                    if (answered)
                    {
                        return;
                    }
                    answered = true;
                    reviveEvent(result);
                }));
            }
            else
            {
                endBattle(false);
            }
        }

        private void reviveEvent(bool revive)
        {
            if (!revive)
            {
                endBattle(false);
                return;
            }
            // Clears enemies and bullets, rewinds the current wave if there is one and the stage,
            // then refreshes the enemy counter before the hero restarts.
            mainData.reviveHero();
            pushBattleUnits();
            if (_waveData != null)
            {
                _waveData.revive();
            }
            _stageData.revive();
            enemyWaveNode.Reload(_stageData.remainEnemyCount);
            hero.startGame();
        }

        /// <summary>
        /// 战斗结束: 结算并打开结果界面
        /// </summary>
        private void endBattle(bool passed)
        {
            // Over is set first, so startNextStage and the pause button ignore any later
            // callbacks.
            status = GameStatus.Over;
            ruleMgr.updateStatus(status);
            pushBattleUnits();
            stopAutoAttack();
            page.selectedPage = "none";

            ChapterUIData chapterData = mainData.chapterData;
            int curChapterId;
            bool isBest;
            WeaponInstanceData weaponData;
            // Returns the rewards and fills in the current chapter id, the best flag and any
            // weapon through out parameters.
            List<ObjectKeyCount> rewards = mainData.gameOver(passed, out curChapterId, out isBest, out weaponData);
            hero.stopGame();

            // Endless and chapter battles open different result windows; only the chapter one
            // receives the difficulty overflow.
            if (chapterData.endlessStage)
            {
                showBattleWindow(new GameEndlessResultsWindow(chapterData, hero.heroData, chapterData.chapterId, rewards, isBest, weaponData));
            }
            else
            {
                showBattleWindow(new GameResultsWindow(chapterData, curChapterId, chapterData.chapterId, rewards, isBest, mainData.stageDifficultyOverflow, weaponData));
            }
        }

        /// <summary>
        /// 强制结束战斗 (暂停界面返回主页): 不结算
        /// </summary>
        public void forceEndBattle()
        {
            // Returns when no battle runs or it has already ended, so a second call has no effect.
            if (status == GameStatus.None || status == GameStatus.Over)
            {
                return;
            }
            status = GameStatus.Over;
            ruleMgr.updateStatus(status);
            // Stops both start banners, so their callbacks cannot start the hero or a stage after
            // the quit.
            battleNode.stopStartAction();
            battleNode.stopQuickStartAction();
            pushBattleUnits();
            stopAutoAttack();
            page.selectedPage = "none";
            // Unlike endBattle, this calls quitBattle and shows no result window.
            mainData.quitBattle();
            hero.stopGame();
        }

        private void pushBattleUnits()
        {
            // Returns enemies, enemy bullets and hero bullets to their pools; other groups are
            // left as they are.
            unitMgr.pushUnits(UnitGroup.ENEMY);
            unitMgr.pushUnits(UnitGroup.ENEMY_BULLET);
            unitMgr.pushUnits(UnitGroup.HERO_BULLET);
        }

        /// <summary>
        /// 停止战斗, 清空单位和规则
        /// </summary>
        public void stop()
        {
            // None makes updateNode return at once, so nothing updates until the next
            // battleFromCreate.
            status = GameStatus.None;
            _stageData = null;
            _waveData = null;
            hero = null;
            unitMgr.stop();
            ruleMgr.stop();
        }

        /// <summary>
        /// 重置动画 (HeroOver): 场景淡出, 背景复位, 淡入
        /// </summary>
        public void playGameResetAni(Action callback)
        {
            battleNode.stopAllActions();
            // Opacity is set to full first, so a fade interrupted by stopAllActions does not leave
            // the scene half faded.
            battleNode.alpha = 1;
            // Fades out over 0.3 s, resets both backgrounds while invisible, fades back in over
            // 0.3 s, then calls back, 0.6 s in all.
            Sequence sequence = battleNode.CreateSequence();
            sequence.Append(battleNode.DoTweenFade(0, 0.3f));
            sequence.AppendCallback(() =>
            {
                battleNode.stageNode.bgNode.resetBg();
                battleNode.stageNode.groundNode.resetBg();
            });
            sequence.Append(battleNode.DoTweenFade(1, 0.3f));
            sequence.AppendCallback(() => callback());
        }

        public void stopGameResetAni()
        {
            battleNode.stopAllActions();
            battleNode.alpha = 1;
        }

        /// <summary>
        /// 屏幕震动
        /// </summary>
        public void runShakeAnimation()
        {
            battleNode.shakeAni.Play();
        }

        #endregion

        #region 暂停

        public void increasePauseCount()
        {
            // Only the step from 0 to 1 pauses units. If two pauses are added and one is removed,
            // units stay paused until the second is removed.
            _pauseCount++;
            if (_pauseCount == 1)
            {
                unitMgr.pauseAllUnits();
            }
        }

        public void decreasePauseCount()
        {
            // Extra decreases are ignored, so the counter never goes below 0.
            if (_pauseCount <= 0)
            {
                return;
            }
            _pauseCount--;
            if (_pauseCount == 0)
            {
                unitMgr.resumeAllUnits();
            }
        }

        private void updateNode(float dt)
        {
            if (status == GameStatus.None)
            {
                return;
            }
            // These checks come before the pause check, so auto select and auto start still work
            // while units are paused.
            if (autoSelecting)
            {
                updateAutoSelect();
            }
            if (auto && status == GameStatus.Prepare)
            {
                startBtnEvent();
            }
            if (_pauseCount > 0)
            {
                return;
            }
            unitMgr.update(dt);
            ruleMgr.update(dt);
            leftPunchBtn.update(dt);
            rightPunchBtn.update(dt);
            // Auto attack and waves run only in Progress and while the hero is active.
            if (status == GameStatus.Progress && hero.active)
            {
                updateAutoAttack(dt);
                updateWave(dt);
            }
        }

        #endregion

        #region 界面事件

        private void pauseBtnEvent()
        {
            // Pause is offered only during Progress or between stages.
            if (status != GameStatus.Progress && status != GameStatus.Stop)
            {
                return;
            }
            showBattleWindow(new GamePauseWindow());
        }

        private void skillBtnEvent()
        {
            // A skill needs Progress and the hero data's permission before it tries the HeroSkill
            // state.
            if (status != GameStatus.Progress || !hero.heroData.canUseSkill)
            {
                return;
            }
            hero.stateMachine.TryEnter(State.HeroSkill);
        }

        private void startBtnEvent()
        {
            // Acts only while the hero's current state is HeroPrepare; otherwise the click is
            // ignored.
            HeroPrepare prepare = hero != null ? hero.stateMachine.currentState as HeroPrepare : null;
            if (prepare != null)
            {
                prepare.battleBegin();
            }
        }

        private void heroBtnEvent()
        {
            HeroPrepare prepare = hero != null ? hero.stateMachine.currentState as HeroPrepare : null;
            if (prepare != null)
            {
                prepare.changeTips();
            }
        }

        private void testBtnEvent()
        {
            SingletonData<PopupManager>.Instance.ShowWindow<TestWindow>();
        }

        private void autoAttackEvent()
        {
            // Resetting the delay makes the first auto attack wait a full hero interval.
            autoAttacking = !autoAttacking;
            _autoAttackDelay = 0;
            reloadAutoNodes();
        }

        private void autoSelectEvent()
        {
            _autoSelect = !_autoSelect;
            reloadAutoNodes();
            // Listeners hear about the change after the indicator has been updated.
            if (changeAutoSelectEvent != null)
            {
                changeAutoSelectEvent();
            }
        }

        private void reloadAutoNodes()
        {
            // Index 1 shows an indicator as on. Auto mode forces both on.
            autoAttackNode.status.selectedIndex = autoAttacking || auto ? 1 : 0;
            autoSelectNode.status.selectedIndex = autoSelecting ? 1 : 0;
        }

        /// <summary>
        /// 手动攻击时取消自动攻击 (AttackBtn)
        /// </summary>
        public void stopAutoAttack()
        {
            if (!autoAttacking)
            {
                return;
            }
            autoAttacking = false;
            reloadAutoNodes();
        }

        /// <summary>
        /// 自动攻击: 按英雄的自动攻击间隔朝最近的敌人出招 (出招时英雄会向敌人冲刺)
        /// </summary>
        private void updateAutoAttack(float dt)
        {
            // Runs when the player turned auto attack on, or in auto mode.
            if (!autoAttacking && !auto)
            {
                return;
            }
            // For example, with a 0.5 s interval at 60 fps it fires around the 30th frame. Without
            // a target the delay keeps growing, so the attack fires on the first frame a target
            // appears.
            _autoAttackDelay += dt;
            if (_autoAttackDelay < hero.heroData.autoAttackDelay)
            {
                return;
            }
            Foe target = hero.findNearestTarget();
            if (target == null)
            {
                return;
            }
            _autoAttackDelay = 0;
            // The direction is -1 when the target is to the left of the hero, and 1 otherwise.
            hero.triggerAttackState(target.node.x < hero.node.x ? -1 : 1, true);
        }

        /// <summary>
        /// 自动选择: 最上层的战斗选择界面可点击时替玩家选择
        /// </summary>
        private void updateAutoSelect()
        {
            Window window = GRoot.inst.GetTopWindow();
            if (window == null || !window.isShowing)
            {
                return;
            }
            // 界面在自动选择的效果中不可点击; 之后又可点击(奇遇的下一步)时再选一次
            if (!window.touchable)
            {
                if (window == _autoSelectWindow)
                {
                    _autoSelectWindow = null;
                }
                return;
            }
            // The same window is still touchable, so it has already been handled.
            if (window == _autoSelectWindow)
            {
                return;
            }
            // Recorded before dispatch. The else branch clears it, so an unknown window is checked
            // again on every frame.
            _autoSelectWindow = window;
            // Each known choice window type gets its own autoSelectBook call.
            if (window is BookWindow)
            {
                (window as BookWindow).autoSelectBook();
            }
            else if (window is WeaponWindow)
            {
                (window as WeaponWindow).autoSelectBook();
            }
            else if (window is GetBuffWindow)
            {
                (window as GetBuffWindow).autoSelectBook();
            }
            else if (window is GetBookWindow)
            {
                (window as GetBookWindow).autoSelectBook();
            }
            else if (window is AdGameBuffWindow)
            {
                (window as AdGameBuffWindow).autoSelectBook();
            }
            else if (window is StageAdventureWindow)
            {
                (window as StageAdventureWindow).autoSelectBook();
            }
            else if (window is ReviveWindow)
            {
                (window as ReviveWindow).autoSelectBook();
            }
            else if (auto && window is GameResultsWindow)
            {
                // Result windows are handled only in full auto mode and receive the chapter id by
                // reference.
                int chapterId = mainData.chapterData.chapterId;
                (window as GameResultsWindow).autoSelectBook(ref chapterId);
            }
            else
            {
                _autoSelectWindow = null;
            }
        }

        /// <summary>
        /// 自动选择的点击效果, 之后执行选择
        /// </summary>
        public void createAutoSelectEffect(GObject target, Vector2 pos, Action callback)
        {
            // The effect shows at the target point on the root for 0.5 s, then goes back to the
            // pool before the selection callback runs.
            EffectNode effectNode = popEffectNode();
            GRoot.inst.AddChild(effectNode);
            effectNode.sortingOrder = Global.locusAnimationOrder;
            effectNode.SetPivot(0.5f, 0.5f, true);
            effectNode.xy = target.LocalToGlobal(pos);
            this.runDelayAction(0.5f, () =>
            {
                // The sorting order is reset before pooling, so a reused node does not keep the
                // top order.
                effectNode.sortingOrder = 0;
                pushEffectNode(effectNode);
                callback();
            });
        }

        #endregion

        #region 奇遇奖励

        /// <summary>
        /// 领取奇遇选项的奖励 (StageAdventureWindow); doubleReward 时奖励翻倍
        /// </summary>
        public void claimAdventureReward(StageAdventureConfig adventureConfig, StageAdventureDialogueConfig selectConfig, bool doubleReward)
        {
            // Doubling applies to reward lists, resources, book levels, skill counts and positive
            // stat rates. Decreases and weapons are not doubled, and buffs receive the flag
            // itself.
            int times = doubleReward ? 2 : 1;
            List<StageAdventureRewardConfig> rewardConfigs = selectConfig.rewardList;
            // For adventure Id 98 in endless mode, only one entry is used, picked by
            // adventureRewardIndex and capped at the last index. For example, three entries with
            // index 5 pick index 2.
            if (mainData.chapterData.endlessStage && adventureConfig.Id == 98)
            {
                rewardConfigs = new List<StageAdventureRewardConfig>() { selectConfig.rewardList[Mathf.Min(selectConfig.rewardList.Count - 1, adventureConfig.adventureRewardIndex)] };
            }
            HeroData heroData = hero.heroData;
            foreach (StageAdventureRewardConfig rewardConfig in rewardConfigs)
            {
                switch (rewardConfig.rewardType)
                {
                    case StageAdventureRewardType.RewardId:
                        for (int i = 0; i < times; i++)
                        {
                            mainData.claimRewardList(ConfigHandler<RewardDataHandler>.Instance.GetRewardList(rewardConfig.rewardId), "奇遇获得");
                        }
                        break;
                    case StageAdventureRewardType.ResourceGold:
                    case StageAdventureRewardType.WeaponChip:
                        mainData.claimReward(new ObjectKeyCount(rewardConfig.randomReward.Key, rewardConfig.randomReward.Count * times), "奇遇获得");
                        break;
                    case StageAdventureRewardType.DecreaseGold:
                        // Gold loss is capped at the current total; for example, value 100 with 40
                        // gold removes 40.
                        mainData.addGold(-Math.Min(rewardConfig.value, mainData.getTotalGold));
                        break;
                    case StageAdventureRewardType.Weapon:
                        // A claimed weapon is unlocked into the player's data. Otherwise a level
                        // one instance is fetched without unlocking, and either is added to the
                        // hero.
                        WeaponInstanceData weaponData = rewardConfig.weaponClaimed
                            ? mainData.unlockWeapon(rewardConfig.weaponId, true)
                            : DataHandler<WeaponDataHandler>.Instance.getLevelOneWeaoponData(rewardConfig.weaponId);
                        hero.addWeapon(weaponData, true, true);
                        break;
                    case StageAdventureRewardType.Book:
                        hero.addBook(DataHandler<BookDataHandler>.Instance.configRoot.getBookConfig(rewardConfig.bookId), rewardConfig.bookLevel * times);
                        break;
                    case StageAdventureRewardType.Buff:
                        hero.addBuff(DataHandler<BuffDataHandler>.Instance.configRoot.getBuffConfig(rewardConfig.buffId), doubleReward);
                        break;
                    case StageAdventureRewardType.Skill:
                        // The new count is the current count plus triggerCount times the
                        // multiplier; for example, 1 + 2 * 2 = 5 when doubled.
                        heroData.triggerCanUseSkill(true, heroData.skillCount + rewardConfig.triggerCount * times);
                        break;
                    case StageAdventureRewardType.IncreaseHealth:
                        heroData.changeAdditionalHealthRate(rewardConfig.value * times, true);
                        break;
                    case StageAdventureRewardType.DecreaseHealth:
                        heroData.changeAdditionalHealthRate(-rewardConfig.value, true);
                        break;
                    case StageAdventureRewardType.IncreaseAttack:
                        heroData.changeAdditionalAttackRate(rewardConfig.value * times, true);
                        break;
                    case StageAdventureRewardType.DecreaseAttack:
                        heroData.changeAdditionalAttackRate(-rewardConfig.value, true);
                        break;
                }
            }
            // After the rewards, bet adventures record a right or wrong bet according to the
            // selected option's Right flag.
            if (adventureConfig.Bet)
            {
                if (selectConfig.Right)
                {
                    mainData.chapterData.rightBet();
                }
                else
                {
                    mainData.chapterData.wrongBet();
                }
            }
        }

        #endregion

        #region 服务

        /// <summary>
        /// 播放激励视频
        /// </summary>
        public bool playRewardedVideoAd(string adScene, string adClickButton, Action<bool> callback)
        {
            return SingletonData<AdsManager>.Instance.ShowRewardedVideoAd(adScene, adClickButton, callback);
        }

        /// <summary>
        /// 飘字提示
        /// </summary>
        public void showNoticeInformationNodeByString(string text, bool localize = true)
        {
            // Each notice is a new node, centred on the root, that disposes itself when its
            // animation ends.
            NoticeInformationNode node = (NoticeInformationNode)UIPackage.CreateObject("EducationUI", "NoticeInformationNode");
            node.infoNode.titleLabel.text = localize ? Common.LocalizedStringForKey(text) : text;
            GRoot.inst.AddChild(node);
            node.sortingOrder = Global.locusAnimationOrder;
            node.SetPivot(0.5f, 0.5f, true);
            node.xy = GRoot.inst.size * 0.5f;
            node.playAni.Play(() => node.Dispose());
        }

        public void showNoticeInformationNodeByErrorCode(ServerErrorCode errorCode, bool localize = true)
        {
            // The key is ServerErrorKey followed by the numeric code; for example, GOLD_NOT_ENOUGH
            // gives ServerErrorKey7.
            showNoticeInformationNodeByString(Common.LocalizedStringForKey(string.Format("ServerErrorKey{0}", (int)errorCode)), localize);
        }

        public void goldNotEnough()
        {
            showNoticeInformationNodeByString(Common.LocalizedStringForKey("金币不足！"));
        }

        public void honorNotEnough()
        {
            showNoticeInformationNodeByString(Common.LocalizedStringForKey("荣誉值不足！"));
        }

        public void coahuiliteNotEnough()
        {
            showNoticeInformationNodeByString(Common.LocalizedStringForKey("陨铁不足！"));
        }

        /// <summary>
        /// 能量不足: 还有看广告次数时打开能量界面, 否则提示
        /// </summary>
        public void energyNotEnough()
        {
            if (mainData.adsDataRoot.energyAdsRemainCount > 0)
            {
                SingletonData<PopupManager>.Instance.ShowWindow(new AdEnergyWindow());
            }
            else
            {
                showNoticeInformationNodeByString(Common.LocalizedStringForKey("能量不足！"));
            }
        }

        /// <summary>
        /// 宝石飞行动画 (count 为负时表示扣除)
        /// </summary>
        public void runGemAnimation(GObject targetNode, double count)
        {
            // Flies from the target's centre. The sign of count picks the direction and its
            // absolute value the amount; for example, -5 animates 5 gems as spent.
            Vector2 pos = targetNode.LocalToGlobal(targetNode.size * 0.5f);
            Global.Instance.CollectObjectAnimation(new ObjectKeyCount("resourceGem", Math.Abs(count)), pos, targetNode.size, count >= 0);
        }

        public void updateUserNameUI()
        {
            mainData.triggerModifiedUserName();
        }

        public void updateUserAvatarUI()
        {
            mainData.triggerModifiedUserAvatar();
        }

        #endregion

        #region 网络时间 / 作弊

        /// <summary>
        /// 网络时间未同步时每秒调用 (Global): 计时到了提示重连; 重连后仍未同步则再次提示
        /// </summary>
        public void ntpUpdate(float dt)
        {
            // Does nothing while the network window is already open.
            if (SingletonData<PopupManager>.Instance.GetWindow("NetworkInfoMainNode") != null)
            {
                return;
            }
            // In ReShowWindow, every call that finds no open window shows one. The second and
            // later shows pass true.
            if (ntpStatus == NTPNetworkStatus.ReShowWindow)
            {
                showNTPwindowCount++;
                SingletonData<PopupManager>.Instance.ShowWindow(new NetworkWindow(showNTPwindowCount > 1));
                return;
            }
            // Otherwise dt is summed up to NTPRetryInterval, for example 30 calls of 1 s. Then the
            // counter resets and the status switches to ReShowWindow.
            _ntpDelay += dt;
            if (_ntpDelay < NTPRetryInterval)
            {
                return;
            }
            _ntpDelay = 0;
            showNTPwindowCount = 0;
            ntpStatus = NTPNetworkStatus.ReShowWindow;
        }

        /// <summary>
        /// 每秒检测作弊, 被标记时打开作弊界面 (canCheckChaat: 作弊界面打开中)
        /// </summary>
        private void checkCheat(object param = null)
        {
            CheatDataHandler cheatDataHandler = DataHandler<CheatDataHandler>.Instance;
            // Skipped while the cheat window is open or while the handler disallows checks.
            if (canCheckChaat || !cheatDataHandler.canCheackCheat)
            {
                return;
            }
            // Any positive cheat level, or a jailbroken device, opens the window once and sets the
            // flag.
            if (cheatDataHandler.cheatLevel > 0 || cheatDataHandler.cheatMidLevel > 0 || Global.Instance.isIosJailbreak)
            {
                canCheckChaat = true;
                SingletonData<PopupManager>.Instance.ShowWindow(new CheatWindow());
            }
        }

        #endregion

        #region 节点池

        private T popNode<T>(string url) where T : GComponent
        {
            Stack<GComponent> pool;
            // Pops from the URL's stack when it has nodes; otherwise it creates a new object. The
            // pools therefore fill only through pushNode.
            if (_nodePools.TryGetValue(url, out pool) && pool.Count > 0)
            {
                GComponent node = pool.Pop();
                // Made visible on reuse in case it was hidden while in use.
                node.visible = true;
                return (T)node;
            }
            return (T)UIPackage.CreateObjectFromURL(url);
        }

        private void pushNode(GObject node)
        {
            GComponent com = node as GComponent;
            // Ignores non-components and disposed nodes, so a disposed object never enters a pool.
            if (com == null || com.isDisposed)
            {
                return;
            }
            // Detached from its layer, so a pooled node is no longer displayed.
            com.RemoveFromParent();
            Stack<GComponent> pool;
            // Keyed by the node's own resourceURL, which must equal the URL that popNode later
            // asks for.
            if (!_nodePools.TryGetValue(com.resourceURL, out pool))
            {
                pool = new Stack<GComponent>();
                _nodePools[com.resourceURL] = pool;
            }
            // Pushing the same node twice would hand it to two users; the Contains check scans the
            // stack to prevent that.
            if (!pool.Contains(com))
            {
                pool.Push(com);
            }
        }

        public HeroNode popHeroNode(HeroData heroData)
        {
            HeroNode node = popNode<HeroNode>(HeroNode.URL);
            // Pop methods that take data reload the node before returning it. The bare ones return
            // the node as pooled or new, and the caller sets it up.
            node.reload(mainData, heroData);
            return node;
        }

        public void pushHeroNode(GComponent node)
        {
            pushNode(node);
        }

        public EnemyNode popEnemyNode(FoeData foeData)
        {
            EnemyNode node = popNode<EnemyNode>(EnemyNode.URL);
            node.reload(foeData);
            return node;
        }

        /// <summary>
        /// This overload only resizes the node to the enemy config size; it does not reload its
        /// content.
        /// </summary>
        public EnemyNode popEnemyNode(EnemyData enemyData)
        {
            EnemyNode node = popNode<EnemyNode>(EnemyNode.URL);
            node.size = enemyData.config.size;
            return node;
        }

        public void pushEnemyNode(GComponent node)
        {
            pushNode(node);
        }

        public PetNode popPetNode(WeaponInstanceData petData)
        {
            PetNode node = popNode<PetNode>(PetNode.URL);
            node.Reload(petData);
            return node;
        }

        public BulletNode popBulletNode(WeaponBulletConfig bulletConfig)
        {
            BulletNode node = popNode<BulletNode>(BulletNode.URL);
            node.Reload(bulletConfig);
            return node;
        }

        public void pushBulletNode(GComponent node)
        {
            pushNode(node);
        }

        public WarningEffectNode popWarningEffectNode()
        {
            return popNode<WarningEffectNode>(WarningEffectNode.URL);
        }

        public void pushWarningEffectNode(GComponent node)
        {
            pushNode(node);
        }

        public DamageNode popDamageNode()
        {
            return popNode<DamageNode>(DamageNode.URL);
        }

        public void pushDamageNode(GComponent node)
        {
            pushNode(node);
        }

        public EffectNode popEffectNode()
        {
            return popNode<EffectNode>(EffectNode.URL);
        }

        public void pushEffectNode(GComponent node)
        {
            pushNode(node);
        }

        public EnemyHealthNode popEnemyHealthNode()
        {
            return popNode<EnemyHealthNode>(EnemyHealthNode.URL);
        }

        public void pushEnemyHealthNode(GComponent node)
        {
            pushNode(node);
        }

        public ShieldCountNode popShieldCountNode()
        {
            return popNode<ShieldCountNode>(ShieldCountNode.URL);
        }

        public void pushShieldCountNode(GComponent node)
        {
            pushNode(node);
        }

        public WeaponCountNode popWeaponCountNode()
        {
            return popNode<WeaponCountNode>(WeaponCountNode.URL);
        }

        public void pushWeaponCountNode(GComponent node)
        {
            pushNode(node);
        }

        public WeaponEffectNode popWeaponEffectNode()
        {
            return popNode<WeaponEffectNode>(WeaponEffectNode.URL);
        }

        public void pushWeaponEffectNode(GComponent node)
        {
            pushNode(node);
        }

        public FoeRageCountNode popFoeRageCountNode()
        {
            return popNode<FoeRageCountNode>(FoeRageCountNode.URL);
        }

        public void pushFoeRageCountNode(GComponent node)
        {
            pushNode(node);
        }

        #endregion

        /// <summary>
        /// The cast succeeds only when EducationNode is registered as the extension for that
        /// package item.
        /// </summary>
        public static EducationNode CreateInstance()
        {
            return (EducationNode)UIPackage.CreateObject("EducationUI", "EducationNode");
        }
    }
}
