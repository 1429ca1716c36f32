/// <summary>
/// Flags enum in which None is 0 and Count is bit 1.
/// </summary>
[System.Flags]
public enum FoeCounterOption
{
	None = 0,
	Count = 1
}
