/// <summary>
/// Two attack kinds, with Normal as 0 and Counter as 1.
/// </summary>
public enum FoeAttackType
{
	Normal,
	Counter
}
