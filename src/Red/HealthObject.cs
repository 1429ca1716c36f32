/// <summary>
/// Carries one health change from a source unit to a target and works out the amount that actually
/// lands. The constructor records the raw change and whether the hit comes from behind.
/// changeHealth must then be called to settle the critical, benumb, instant-kill and dodge rolls on
/// the two units' data and to fill realAttack and realChange. Callers may adjust those results
/// afterwards through changeAttack and changeReal. isHeal and isHurt read realChange, so they only
/// reflect the hit after changeHealth has run.
/// </summary>
public class HealthObject
{
    public HealthUnit sourceUnit { get; private set; }
    public HealthUnit targetUnit { get; private set; }

    /// <summary>
    /// Both data getters read through their unit, so they need that unit to be set.
    /// </summary>
    public HealthData sourceData { get { return sourceUnit.unitData; } }
    public HealthData targetData { get { return targetUnit.unitData; } }

    /// <summary>
    /// 设置的伤害
    /// </summary>
    public double change { get; private set; }
    /// <summary>
    /// sourceParam的来源，0：source unit hurt 1：book 2：weapon 3：buff
    /// </summary>
    public int source { get; private set; }
    /// <summary>
    /// 1：book id 2：weapon id 
    /// </summary>
    public int sourceParam { get; private set; }
    /// <summary>
    /// 是否被麻痹
    /// </summary>
    public bool benumb { get; private set; }
    /// <summary>
    /// 是否致命一击
    /// </summary>
    public bool critical { get; private set; }
    /// <summary>
    /// 是否躲闪
    /// </summary>
    public bool isDodging { get; private set; }
    /// <summary>
    /// 躲闪类型
    /// </summary>
    public string dodgeType { get; private set; }

    /// <summary>
    /// 是否立即杀死
    /// </summary>
    public bool killImmediately { get; private set; }

    /// <summary>
    /// 是否背刺伤害
    /// </summary>
    public bool isBackDamage { get; private set; }
    /// <summary>
    /// 计算过后的实际伤害
    /// </summary>
    public double realAttack { get; private set; }
    /// <summary>
    /// Amount applied to health: positive heals and negative hurts. changeHealth sets it equal to
    /// realAttack, except for heals.
    /// </summary>
    public double realChange { get; private set; }

    /// <summary>
    /// 是否触发技能动画，默认为ture
    /// </summary>
    public bool triggerAnime { get; set; }
    /// <summary>
    /// 是否触发技能音效，默认为ture
    /// </summary>
    public bool triggerSound { get; set; }


    /// <summary>
    /// Before changeHealth runs, realChange is 0, so isHeal and isHurt are both false.
    /// </summary>
    public bool isHeal { get { return realChange > 0; } }
    public bool isHurt  { get { return realChange < 0; } }
    public bool isDamage { get { return Mathd.isZero(realChange); } }

    public HealthObject(HealthUnit sourceUnit, HealthUnit targetUnit, double change, int source = 0, int sourceParam = 0, bool triggerAnime = true, bool triggerSound = true)
    {
        this.sourceUnit = sourceUnit;
        this.targetUnit = targetUnit;
        this.change = change;
        this.source = source;
        this.sourceParam = sourceParam;
        this.triggerAnime = triggerAnime;
        this.triggerSound = triggerSound;

        // The back-hit flag is only worked out when both units exist; otherwise it stays false.
        if (sourceUnit != null && targetUnit != null)
            isBackDamage = targetUnit.isBackToTarget(sourceUnit);
    }

    public void changeHealth()
    {
        // A positive change is a heal and skips every roll and the defence step.
        if (change > 0)
        {
            realChange = change;
            return;
        }

        double attackChange = change;

        critical = false;
        benumb = false;

        // 计算攻击方效果
        if (sourceUnit != null)
        {
            // addAttackCount returns critical data or null. Only a triggered critical with a
            // positive rate scales the attack. It then sets source and sourceParam to the weapon
            // id, the book id, or source 3 for a buff, where the param is left unchanged.
            CriticalAttackData criticalAttackData = sourceData.addAttackCount();
            if (criticalAttackData == null)
            {
                critical = false;
            }
            else
            {
                critical = criticalAttackData.triggered;

                float currentAttackRate = criticalAttackData.currentAttackRate;
                if (critical && currentAttackRate > 0)
                {
                    // Example: a change of -100 with a rate of 1.5 becomes -150.
                    attackChange *= currentAttackRate;

                    if (criticalAttackData.type == "weapon")
                    {
                        source = 2;
                        sourceParam = criticalAttackData.weaponData.config.id;
                    }
                    else if (criticalAttackData.type == "book")
                    {
                        source = 1;
                        sourceParam = criticalAttackData.bookData.config.id;
                    }
                    else if (criticalAttackData.type == "buff")
                    {
                        source = 3;
                    }

                    sourceData.triggerStatCritical();

                    sourceUnit.triggerCriticalAttack(criticalAttackData);
                }
                else
                {
                    critical = false;
                }
            }

            // Benumb and instant kill are rolled on every hit that has a source unit, critical or
            // not.
            benumb = sourceData.triggerBenumb();

            killImmediately = sourceData.triggerKillImmediately();
            if (killImmediately)
                sourceData.triggerStatKillImmediately();
        }

        // 计算受攻击方效果
        if (targetData.invincible)
        {
            // Invincibility zeroes the attack and skips the dodge roll, so an invincible target
            // never reports a dodge.
            attackChange = 0;
            targetData.triggerStatInvincibleDefense();
            targetUnit.triggerInvincibleDefense();
        }
        else
        {
            // A non-null dodge result records its type and zeroes the attack.
            DodgeData dodgeData = targetData.triggerDodging();
            isDodging = dodgeData != null;
            if (isDodging)
            {
                dodgeType = dodgeData.type;
                targetData.triggerStatDodge();
                if (targetUnit != null)
                    targetUnit.triggerDodge(dodgeData);

                attackChange = 0;
            }
        }

        // Defence and damage reduction are added to the negative attack, and the result is capped
        // at 0, so a hit never heals. Example: an attack of -150 with defence 30 and reduceDamage
        // 20 gives -100; an attack of -40 with the same values gives 0.
        realAttack = Mathd.Min(0, attackChange + targetData.defense + targetData.reduceDamage);
        realChange = realAttack;
    }

    public void changeAttack(double change)
    {
        // Only the attack figure changes here; realChange keeps its value.
        realAttack += change;
    }

    public void changeReal(double change)
    {
        realChange += change;
    }
}
