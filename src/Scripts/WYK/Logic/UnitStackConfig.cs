/// <summary>
/// 单位堆栈配置: 同一类名同一角色的单位回收后放入同一个堆栈
/// </summary>
public class UnitStackConfig
{
    public string className { get; private set; }
    public string character { get; private set; }

    /// <summary>
    /// Stores the class name and character as given, with no check for null or empty values.
    /// </summary>
    public UnitStackConfig(string className, string character)
    {
        this.className = className;
        this.character = character;
    }
}
