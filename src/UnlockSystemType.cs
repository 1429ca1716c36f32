/*---------------------------------------------
 * Abstract:		system unlock type
 *---------------------------------------------*/

public enum UnlockSystemType
{
	System = 0,			// 有解锁条件的系统
	Normal = System,
	Parent = 1,			// 子系统的集合
}
