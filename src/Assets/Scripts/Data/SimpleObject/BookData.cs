/// <summary>
/// Tracks one book's level and accumulated bonus during a run. The constructor fixes the level cap
/// for the chapter or for endless mode, and the first-level value, from BookConfig. addBookValue
/// then sums the configured per-level values as levels are added. The live value and isOver come
/// from the shared HeroBookStateData, which saveValue updates under this book's id.
/// </summary>
public class BookData
{
    // Resource中的配置数据
    public BookConfig config { get; private set; }
    // 等级
    public int level { get; private set; }
    // 当前属性加成 相较于前一级
    public double currentValue { get; private set; }
    // 真实的属性加成
    public double realValue { get; private set; }

    public float realValueByFloat { get { return (float)realValue; } }

    // 第一级增加的属性加成
    public double firstValue { get; private set; }

    public float firstValueByFloat { get { return (float)firstValue; } }

    // 达到上限
    public int max { get; private set; }

    public bool isMaxLevel { get { return level >= max; } }

    /// <summary>
    /// This is the configured maxValue scaled by the accRate passed to the constructor.
    /// </summary>
    public double maxValue { get { return config.maxValue * accRate; } }

    // 积累率
    public double accRate { get; private set; }

    protected HeroBookStateData stateData { get; private set; }

    public bool loadSaveData { get; private set; }

    // 图鉴数值
    public double value { get { return stateData.value; } }

    // 图鉴数值是否为0
    public bool isOver { get { return Mathd.isZero(value); } }

    public void saveValue(double value)
    {
        stateData.reloadByValue(config.id, value);
    }

    public BookData(BookConfig config, bool endlessStage, int chapterId, double accRate, HeroBookStateData state)
    {
        this.config = config;
        level = 0;
        this.accRate = accRate;
        max = this.config.getChapterMax(endlessStage, chapterId);
        firstValue = this.config.getFirstLevelValue();
        stateData = state;
    }

    /// <summary>
    /// currentValue is the sum for the levels just added, and realValue keeps the running total.
    /// With values [1, 2, 3] and starting from level 0, addBookValue(2) gives currentValue 3 and
    /// level 2. addBookValue(1) then adds values[2] = 3, which makes realValue 6.
    /// </summary>
    public void addBookValue(int addLevel, bool loadSaveData = false)
    {
        // 当前数值
        currentValue = config.getLevelValue(level, addLevel);
        // 累积数值
        realValue += currentValue;
        level += addLevel;
        this.loadSaveData = loadSaveData;
    }

    public void addSaveFlag(bool loadSaveData)
    {
        this.loadSaveData = loadSaveData;
    }
}
