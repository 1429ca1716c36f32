/// <summary>
/// 可由字典重新加载的数据
/// </summary>
public interface IReloadData
{
}
