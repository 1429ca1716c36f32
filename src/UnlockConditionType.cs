/*---------------------------------------------
 * Abstract:		system unlock condition type
 *---------------------------------------------*/

[System.Flags]
public enum UnlockConditionType
{
	None = 0,
	ChapterId = 1,
	Level = 2,
	LevelAndExp = 4,
}
