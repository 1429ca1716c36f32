/*
 * Book entry for a combo in a hero's book state. It keeps the ComboConfig, adds a book value of 1
 * through the base class on creation and starts with status None.
 */
using UnityEngine;


public class ComboBookStatus
{
    public const int None   = 0;
    public const int Prepare= 1;
    public const int Stay   = 2;
    public const int Over   = 3;
}
public class ComboBookData : BookData
{
    public int status;
    public ComboData comboData;
    public ComboConfig comboConfig { get; private set; }
    public ComboBookData(ComboConfig config, bool endlessStage, int chapterId, double accRate, HeroBookStateData state) : base(config, endlessStage, chapterId, accRate, state)
    {
        this.comboConfig = config;
        this.addBookValue(1, false);
        this.status = ComboBookStatus.None;
    }
}
