/// <summary>
/// 物品实例(资源、武器碎片等)，由ObjectConfig.Inst取得
/// </summary>
public interface IObject
{
}
