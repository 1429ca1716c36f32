/// <summary>
/// Holds a level number and its exp value, both set only by the constructor.
/// </summary>
public class ChapterLevelConfig
{
    public int level { get; private set; }
    public int exp    { get; private set; }
    
    public ChapterLevelConfig(int level, int exp)
    {
        this.level = level;
        this.exp = exp;
    }
}
