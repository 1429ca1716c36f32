
/// <summary>
/// Holds two skills. HeroBaseSkill caches the hero, its node, its data and its text object when
/// started on a Hero, and clears them on stop. It also offers a sweep over active enemies through
/// overridable hooks. BookDotSkill is a looping book effect that deals damage every config interval
/// until the config's effectTime is used up, and resetElapsed refreshes its book data and remaining
/// time.
/// </summary>
public class HeroBaseSkill : UnitBaseSkill
{
	protected Hero hero { get; private set; }
	protected EducationUI.HeroNode heroNode { get; private set; }
	protected HeroData heroData { get; private set; }
	protected UnitTextObject textObject { get; private set; }

	public override void startWithUnit(Unit unit)
	{
		base.startWithUnit(unit);
		hero = unit as Hero;
		heroNode = hero.heroNode;
		heroData = hero.heroData;
		textObject = hero.textObject;
	}

	public override void stop()
	{
		hero = null;
		heroNode = null;
		heroData = null;
		textObject = null;
		base.stop();
	}

	protected virtual void triggerDamage()
	{
		// An enemy reaches beginContact only if it is assailable and checkContact accepts it, and
		// the base checkContact rejects every unit.
		foreach (Unit unit in unitMgr.activeEnemies())
		{
			if (!unit.assailable) continue;
			if (!checkContact(unit)) continue;
			beginContact(unit);
		}
	}

	protected virtual bool checkContact(Unit unit)
    {
        return false;
    }

    protected virtual void beginContact(Unit unit)
    {
    }
}

public class BookDotSkill : UnitEffectSkill
{
	private BookData _bookData;
	private HealthUnit _sourceUnit;
	private float _attackRate;

	public override FairyGUI.GComponent parentNode
	{
		get { return unit.node.parent; }
	}

	public override string effectKey
	{
		get { return "eft_book_5"; }
	}

	public override string effectAni
	{
		get { return "book1"; }
	}


	public override void initialize(System.Collections.Generic.Dictionary<string, object> parameters)
	{
		base.initialize(parameters);
		_sourceUnit = parameters["sourceUnit"] as HealthUnit;
		_bookData = parameters["bookData"] as BookData;
		_attackRate = DictionaryConvert.floatValue(parameters, "attackRate", 1);
	}

	public override void startWithUnit(Unit unit)
	{
		base.startWithUnit(unit);
		// Replaces the _delay that the base start took from the effect animation, so the lifetime
		// comes from the book config.
		_delay = _bookData.config.effectTime;
	}

	protected override void updateByNormalOver(float dt)
	{
		base.updateByNormalOver(dt);
		_currentDelay += dt;
		// Example: effectTime 3 and interval 1 give ticks near 1, 2 and 3 seconds, after which
		// _delay is zero or below.
		if (_currentDelay >= _bookData.config.interval)
		{
			triggerDamage();
			_delay -= _currentDelay;
			_currentDelay = 0;
			if (_delay <= 0)
			{
				_normalOver = true;
			}
		}
	}

	public override void stop()
	{
		base.stop();
	}

	private void triggerDamage()
	{
		HealthUnit healthUnit = unit as HealthUnit;
		// Example: realValue 0.5, accRate 1, baseAttack 100 and baseExtra 10 give -50 - 10 = -60,
		// which is then multiplied by attackRate.
		double change = (-_bookData.realValue * _bookData.accRate) * _sourceUnit.unitData.baseAttack - _bookData.config.baseExtra;
		healthUnit.changeHealth(null, change * _attackRate, 1, _bookData.config.id, false, false);
	}

	public override void resetElapsed(System.Collections.Generic.Dictionary<string, object> parameters)
	{
		base.resetElapsed(parameters);
		_bookData = parameters["bookData"] as BookData;
		_delay = _bookData.config.effectTime;
	}
}
