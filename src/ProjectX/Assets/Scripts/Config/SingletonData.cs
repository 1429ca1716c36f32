/// <summary>
/// 单例基类：第一次取 Instance 时创建，构造时调用 OnInit
/// </summary>
public abstract class SingletonData<T> where T : new()
{
    private static T _instance;

    public static T Instance
    {
        get
        {
            // The instance is created on the first read of Instance; every later read returns the
            // same object.
            if (_instance == null)
            {
                _instance = new T();
            }
            return _instance;
        }
    }

    protected SingletonData()
    {
        // This virtual call runs from the base constructor, so a subclass's OnInit override runs
        // before the subclass's own constructor body.
        OnInit();
    }

    /// <summary>
    /// 构造时的初始化，子类重写
    /// </summary>
    protected virtual void OnInit()
    {
    }
}
