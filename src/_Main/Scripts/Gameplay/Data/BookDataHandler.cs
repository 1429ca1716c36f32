/*
 * Loads book.json into a BookConfigRoot and answers which books unlock in a given chapter; no user
 * data of its own is kept beyond the base handler's.
 */
using System.Collections.Generic;
using UnityEngine;

public class BookDataHandler : DataHandler<BookDataHandler>
{
    public BookConfigRoot configRoot { get; private set; }
    public List<BookConfig> unlockBookConfigs { get; private set; }

    protected override void OnInit()
    {
        _configRelativeURL = "book.json";
        unlockBookConfigs = new List<BookConfig>();
    }

    protected override void OnLoadConfig(TextAsset textAsset)
    {
        base.OnLoadConfig(textAsset);
        configRoot = new BookConfigRoot(_config);
    }

    protected override void OnLoadUserData()
    {
        base.OnLoadUserData();
    }

    public override void SaveCacheData()
    {
        base.SaveCacheData();
    }

    public List<BookConfig> getUnlockBookConfigs(int chapterId)
    {
        // The same list instance is cleared and refilled on every call, so a list returned earlier
        // changes on the next call. Only books whose unlock chapter equals chapterId exactly are
        // included.
        unlockBookConfigs.Clear();
        foreach(BookConfig config in configRoot.bookList)
        {
            if (config.unlock.chapterId == chapterId)
            {
                unlockBookConfigs.Add(config);
            }
        }
        return unlockBookConfigs;
    }
}
