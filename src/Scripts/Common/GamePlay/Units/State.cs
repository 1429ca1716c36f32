/// <summary>
/// 单位状态基类, 状态名即状态类名, 由 StateMachine.Reload 反射创建
/// </summary>
public abstract class State
{
    #region 状态名
    // 英雄
    public const string HeroAttack = "HeroAttack";
    /// <summary>
    /// Each value spells its own identifier, because StateMachine.Reload resolves the string with
    /// Type.GetType and then uses it as the dictionary key. Renaming a state class therefore means
    /// changing its string too.
    /// </summary>
    public const string HeroAttackOver = "HeroAttackOver";
    public const string HeroAwake = "HeroAwake";
    public const string HeroBack = "HeroBack";
    public const string HeroBackOver = "HeroBackOver";
    public const string HeroChange = "HeroChange";
    public const string HeroCharge = "HeroCharge";
    public const string HeroChargeOver = "HeroChargeOver";
    public const string HeroDeath = "HeroDeath";
    public const string HeroHold = "HeroHold";
    public const string HeroHurt = "HeroHurt";
    public const string HeroOver = "HeroOver";
    public const string HeroPrepare = "HeroPrepare";
    public const string HeroSkill = "HeroSkill";

    // 宠物
    public const string PetAppear = "PetAppear";
    public const string PetAttack = "PetAttack";
    public const string PetDeath = "PetDeath";
    public const string PetMove = "PetMove";
    public const string PetPrepare = "PetPrepare";

    // 敌人 (Foe)
    public const string BombFoeDeath = "BombFoeDeath";
    /// <summary>
    /// These constants are only names. A unit can enter only the ones passed to its machine's
    /// Reload, since getState returns null for any other name.
    /// </summary>
    public const string ComboFoeAttack = "ComboFoeAttack";
    public const string DashFoeAttack = "DashFoeAttack";
    public const string EscapeFoeHiddenMove = "EscapeFoeHiddenMove";
    public const string EscapeFoeMove = "EscapeFoeMove";
    public const string FallingShieldFoeAttack = "FallingShieldFoeAttack";
    public const string FoeAttack = "FoeAttack";
    public const string FoeBombMove = "FoeBombMove";
    public const string FoeDeath = "FoeDeath";
    public const string FoeHiddenMove = "FoeHiddenMove";
    public const string FoeHitBack = "FoeHitBack";
    public const string FoeHitFly = "FoeHitFly";
    public const string FoeHurt = "FoeHurt";
    public const string FoeMove = "FoeMove";
    public const string FoeNegative = "FoeNegative";
    public const string FoePrepare = "FoePrepare";
    public const string FoeRageOver = "FoeRageOver";
    public const string FoeRagePrepare = "FoeRagePrepare";
    public const string FoeRetransform = "FoeRetransform";
    public const string FoeShieldAttack = "FoeShieldAttack";
    public const string FoeShootAttack = "FoeShootAttack";
    public const string FoeSkillAttack = "FoeSkillAttack";
    public const string FoeStun = "FoeStun";
    public const string FoeTransform = "FoeTransform";
    public const string LunFoeAttack = "LunFoeAttack";
    public const string ShootFoeAttack = "ShootFoeAttack";
    public const string ThornFoeAttack = "ThornFoeAttack";
    public const string UmbrellaFoeAttack1 = "UmbrellaFoeAttack1";
    public const string UmbrellaFoeMove = "UmbrellaFoeMove";

    // 敌人 (Enemy)
    public const string BombEnemyDeath = "BombEnemyDeath";
    public const string ComboEnemyAttack = "ComboEnemyAttack";
    public const string DashEnemyAttack = "DashEnemyAttack";
    public const string EnemyAttack = "EnemyAttack";
    public const string EnemyBomb = "EnemyBomb";
    public const string EnemyDeath = "EnemyDeath";
    public const string EnemyDodge = "EnemyDodge";
    public const string EnemyHidden = "EnemyHidden";
    public const string EnemyHitBack = "EnemyHitBack";
    public const string EnemyHitFly = "EnemyHitFly";
    public const string EnemyHitFlyOver = "EnemyHitFlyOver";
    public const string EnemyHold = "EnemyHold";
    public const string EnemyHurt = "EnemyHurt";
    public const string EnemyMove = "EnemyMove";
    public const string EnemyPrepare = "EnemyPrepare";
    public const string EnemyShield = "EnemyShield";
    public const string EnemyShieldOver = "EnemyShieldOver";
    public const string EnemyStun = "EnemyStun";
    public const string EscapeEnemyAttack = "EscapeEnemyAttack";
    public const string FallingEnemyAttack = "FallingEnemyAttack";
    public const string FallingShieldEnemyAttack = "FallingShieldEnemyAttack";
    public const string HiddenEnemyAttack = "HiddenEnemyAttack";
    public const string LunEnemyAttack = "LunEnemyAttack";
    public const string ShootEnemyAttack = "ShootEnemyAttack";
    public const string ThornEnemyAttack = "ThornEnemyAttack";
    // 被击飞 (死亡前的状态为击飞时不再播死亡动画)
    public const string HitFly = FoeHitFly;
    #endregion

    // 受伤动画名
    public string Hurt { get { return "hurt"; } }

    /// <summary>
    /// Set only by Init and cleared by Dispose. Every accessor below reads through it, so they
    /// throw NullReferenceException before Init or after Dispose.
    /// </summary>
    public StateMachine machine { get; private set; }
    /// <summary>
    /// Each read follows machine, then unit, then mainNode, with nothing cached, so these accessors
    /// track the unit's current mainNode.
    /// </summary>
    public Unit unit { get { return machine.unit; } }
    public EducationUI.EducationNode mainNode { get { return unit.mainNode; } }
    public EducationData mainData { get { return mainNode.mainData; } }
    public UnitManager unitMgr { get { return mainNode.unitMgr; } }

    /// <summary>
    /// Defaults to the runtime class name, so a HeroAttack instance reports "HeroAttack". The
    /// machine's dictionary key is the string given to Reload, not this value.
    /// </summary>
    public virtual string stateType { get { return GetType().Name; } }

    /// <summary>
    /// Reload calls this right after creating the instance, so overrides should call base for
    /// machine to be set.
    /// </summary>
    public virtual void Init(StateMachine machine)
    {
        this.machine = machine;
    }

    /// <summary>
    /// Called by StateMachine.changeState after currentState already points at this state.
    /// previousState is null whenever the machine had no current state, for example on the first
    /// Begin or on one after push.
    /// </summary>
    public abstract void DidEnter(State previousState);

    /// <summary>
    /// nextState is the incoming state on a switch. It is null when Begin got an unknown name or
    /// when the call comes from StateMachine.push or Dispose, and disposed is true only from
    /// Dispose.
    /// </summary>
    public abstract void WillExit(State nextState, bool disposed);

    /// <summary>
    /// 当前状态能否切换到 nextState
    /// </summary>
    public abstract bool IsValidNextState(State nextState);

    /// <summary>
    /// 本状态已是待切换的下一个状态时, 能否被 nextState 替换
    /// </summary>
    public virtual bool IsValidNextStateWhenNext(State nextState)
    {
        // By default a queued state is treated like the current one. Override this when a queued
        // transition should be harder or easier to replace than an active state.
        return IsValidNextState(nextState);
    }

    /// <summary>
    /// Runs only while this state is currentState and the machine is not paused, with the dt that
    /// StateMachine.update receives.
    /// </summary>
    public virtual void Update(float dt)
    {
    }

    public virtual void Dispose()
    {
        // StateMachine.Dispose invokes this for every state, after any WillExit.
        machine = null;
    }
}
