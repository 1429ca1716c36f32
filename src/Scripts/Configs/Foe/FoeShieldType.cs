/// <summary>
/// Three shield kinds, None, Health and Count, numbered 0 to 2.
/// </summary>
public enum FoeShieldType
{
	None,
	Health,
	Count
}
