/*
 * Tracks one attack slot of a foe. Setting nextIndex re-resolves the attack config from the foe's
 * current stage and rage flag. When the attack's own damage range is zero, the move range is used
 * instead. foeData must be set before nextIndex.
 */
using UnityEngine;

public class FoeAttackSkillObject
{
	public FoeData foeData;

	public FoeAttackConfig attackConfig {
		get;
		private set;
	}

	public float damageRange {
		get;
		private set;
	}

	private int _nextIndex;

	public int nextIndex {
		get {
			return _nextIndex;
		}
		set {
			_nextIndex = value;
			attackConfig = foeData.config.getAttackConfig (foeData.stage, _nextIndex, foeData.isRage);
			damageRange = FloatConvert.isZero (attackConfig.damageRange) ? foeData.moveConfig.range : attackConfig.damageRange;
		}
	}
}
