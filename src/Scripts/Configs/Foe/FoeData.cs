/*
 * Holds the live state of one spawned foe: stats scaled by the chapter stage rates, the current
 * stage and rage flag, shield, cooldown, counter, and one attack skill object per attack type.
 * Stage and rage together select the move config and, through the skill objects, the attack
 * config. Construction ends by entering stage 1, which sets the normal attack at index 1, applies
 * that stage's shield and resets cooldown. The state-type properties map the current stage to
 * state names.
 */
using System.Collections.Generic;
using UnityEngine;

public class FoeData : HealthData
{
	public bool isRage;

	public string nextStateType;

	/// <summary>
	/// Foes are never benumbed and take no damage reduction here.
	/// </summary>
	public override bool benumb {
		get {
			return false;
		}
	}

	public override double reduceDamage {
		get {
			return 0d;
		}
	}

	public FoeConfig config {
		get;
		private set;
	}

	public ChapterStageConfig chapterStageConfig {
		get;
		private set;
	}

	public WaveData waveData {
		get;
		private set;
	}

	public float scale {
		get;
		private set;
	}

	public int cooldownIndex {
		get;
		private set;
	}

	public double shield {
		get;
		private set;
	}

	public double maxShield {
		get;
		private set;
	}

	public FoeShieldType shieldType {
		get;
		private set;
	}

	public int dodgeCount {
		get;
		private set;
	}

	public bool ingoreFrontFoe {
		get;
		private set;
	}

	public int target {
		get;
		private set;
	}

	public float cooldown {
		get;
		private set;
	}

	public int stage {
		get;
		private set;
	}

	public MultiplyObjectByDouble attackObj {
		get;
		private set;
	}

	public event OnHealthChanged changeShieldEvent;

	public event OnCustomAction changeShieldTypeEvent;

	public FoeCounterData counter {
		get;
		private set;
	}

	public FoeAttackType attackType {
		get;
		private set;
	}

	public Dictionary <FoeAttackType, FoeAttackSkillObject> attackSkillObjs {
		get;
		private set;
	}

	/// <summary>
	/// Throws KeyNotFoundException if attackType has no skill object; the constructor ensures
	/// Normal exists through increaseStage.
	/// </summary>
	public FoeAttackSkillObject atkSkillObj {
		get {
			return attackSkillObjs [attackType];
		}
	}

	public FoeData (FoeConfig config, ChapterStageConfig chapterStageConfig, WaveData waveData, float scale)
	{
		this.config = config;
		this.chapterStageConfig = chapterStageConfig;
		this.waveData = waveData;
		this.scale = scale;
		// Base stats are config values times the chapter stage rates. For example, health 100 at
		// healthRate 1.5 starts at 150, with maxHealth the same.
		baseHealth = this.config.basic.health * this.chapterStageConfig.healthRate;
		maxHealth = baseHealth;
		health = maxHealth;
		baseAttack = this.config.basic.attack * this.chapterStageConfig.attackRate;
		// attack is read back from attackObj's result so that changeAttackRate can later update it
		// by key.
		attackObj = new MultiplyObjectByDouble (baseAttack, 6);
		attack = attackObj.result;
		defense = this.config.basic.defense * this.chapterStageConfig.defenseRate;

		attackSkillObjs = new Dictionary <FoeAttackType, FoeAttackSkillObject> ();
		counter = new FoeCounterData (this.config.counter);
		ingoreFrontFoe = this.config.basic.ignoreContactFoe;
		target = this.config.basic.target;
		// Starting at 0 and calling increaseStage enters stage 1; config and chapterStageConfig
		// must already be assigned.
		stage = 0;
		increaseStage ();
		isRage = false;
		nextStateType = null;
	}

	public void resetAttack ()
	{
		// Only a counter attack reverts: it switches back to the normal attack type and resets the
		// counter's count.
		if (attackType == FoeAttackType.Counter) {
			attackType = FoeAttackType.Normal;
			counter.clearCounter ();
		}
	}

	public void setAttack (FoeAttackType type, int index)
	{
		FoeAttackSkillObject skillObject = null;

		// Skill objects are created once per attack type and then reused. foeData is set before
		// nextIndex because the setter reads it.
		if (!attackSkillObjs.TryGetValue (type, out skillObject)) {
			skillObject = new FoeAttackSkillObject ();
			skillObject.foeData = this;

			attackSkillObjs [type] = skillObject;
		}

		skillObject.nextIndex = index;
		attackType = type;
	}

	private void resetCooldown ()
	{
		cooldownIndex = 0;
		setCooldown ();
	}

	public void addCooldownIndex ()
	{
		cooldownIndex++;
		setCooldown ();
	}

	private void setCooldown ()
	{
		// Clamps to the last cooldown entry, so a list [1, 2] with cooldownIndex 5 uses 2. The
		// list is never empty because FoeMoveConfig adds a fallback entry.
		int index = Mathf.Min (cooldownIndex, moveConfig.cooldown.Count - 1);
		cooldown = moveConfig.cooldown [index];
	}

	public override void changeHealth (HealthObject healthObject)
	{
		// Without a shield, the base health handling runs. With one, only hurt changes are
		// applied, to the shield rather than health, and other changes are ignored.
		if (shieldType == FoeShieldType.None) {
			base.changeHealth (healthObject);

			return;
		}

		if (healthObject.isHurt) {
			double shield = Mathd.Min (healthObject.realChange, this.shield);
			this.shield += shield;

			if (changeShieldEvent != null) {
				changeShieldEvent (this.shield);
			}

			// Once the shield reaches zero the type drops to None, so later hits go through the
			// base health handling.
			if (Mathd.isZero (this.shield)) {
				changeShieldType (FoeShieldType.None);
			}
		}
	}

	public void changeShieldType (FoeShieldType shieldType)
	{
		this.shieldType = shieldType;

		if (changeShieldTypeEvent != null) {
			changeShieldTypeEvent ();
		}
	}

	public bool checkCanDodge ()
	{
		return false;
	}

	public void triggerDodge ()
	{
	}

	/// <summary>
	/// Stores rate under key in attackObj and refreshes attack from its result.
	/// </summary>
	public void changeAttackRate (string key, double rate)
	{
		attackObj.set (key, rate);
		attack = attackObj.result;
	}

	public override void clearEvents ()
	{
		base.clearEvents ();
	}

	public void increaseStage ()
	{
		stage++;
		setAttack (FoeAttackType.Normal, 1);

		// A stage with no shield config keeps the previous shield values and type. Health shields
		// scale with healthRate; Count shields do not.
		FoeShieldConfig shieldCon = config.getShieldConfig (stage);
		if (shieldCon != null) {
			shield = shieldCon.count;
			if (shieldCon.type == FoeShieldType.Health) {
				shield *= chapterStageConfig.healthRate;
			}
			maxShield = shield;

			changeShieldType (shieldCon.type);
		}

		resetCooldown ();
	}

	public void decreaseStage ()
	{
		// Stepping back only resets cooldown; the attack, shield and skill objects stay as they
		// were.
		stage--;
		resetCooldown ();
	}

	public FoeMoveConfig moveConfig {
		get {
			return config.getMoveConfig (stage, isRage);
		}
	}

	public FoeDeathConfig deathConfig {
		get {
			return config.death;
		}
	}

	public FoeSpineConfig spineConfig {
		get {
			return config.spine;
		}
	}

	/// <summary>
	/// Passes the current attack skill's index, so each attack index can map to its own state; the
	/// other state types pass 0.
	/// </summary>
	public string attackStateType {
		get {
			return config.getStateType (stage, "attack", "FoeAttack", atkSkillObj.nextIndex);
		}
	}

	public string deathStateType {
		get {
			return config.getStateType (stage, "death", "FoeDeath", 0);
		}
	}

	public string hitBackStateType {
		get {
			return config.getStateType (stage, "hitBack", "FoeHitBack", 0);
		}
	}

	public string hitFlyStateType {
		get {
			return config.getStateType (stage, "hitFly", "FoeHitFly", 0);
		}
	}

	public string moveStateType {
		get {
			return config.getStateType (stage, "move", "FoeMove", 0);
		}
	}

	public string prepareStateType {
		get {
			return config.getStateType (stage, "prepare", "FoePrepare", 0);
		}
	}

	public string retransformStateType {
		get {
			return config.getStateType (stage, "retransform", "FoeRetransform", 0);
		}
	}

	public string stunStateType {
		get {
			return config.getStateType (stage, "stun", "FoeStun", 0);
		}
	}

	public string transformStateType {
		get {
			return config.getStateType (stage, "transform", "FoeTransform", 0);
		}
	}

	public string hurtStateType {
		get {
			return config.getStateType (stage, "hurt", "FoeHurt", 0);
		}
	}

	public string ragePrepareStateType {
		get {
			return "FoeRagePrepare";
		}
	}

	public string rageOverStateType {
		get {
			return "FoeRageOver";
		}
	}

	public void startRage ()
	{
		isRage = true;
		// Assigning nextIndex to itself runs its setter, which re-resolves the attack config and
		// damage range under the new rage flag. Cooldown resets because moveConfig also depends on
		// isRage.
		foreach (KeyValuePair <FoeAttackType, FoeAttackSkillObject> each in attackSkillObjs) {
			each.Value.nextIndex = each.Value.nextIndex;
		}
		resetCooldown ();
	}

	public void stopRage ()
	{
		isRage = false;
		foreach (KeyValuePair <FoeAttackType, FoeAttackSkillObject> each in attackSkillObjs) {
			each.Value.nextIndex = each.Value.nextIndex;
		}
		resetCooldown ();
	}
}
