/*
 * Loads chapterDialogue.json as config and the "chapterDialogue" table's user data into a
 * ChapterDialogueDataRoot built against that config.
 */
using UnityEngine;

public class ChapterDialogueDataHandler : DataHandler<ChapterDialogueDataHandler>
{
    public ChapterDialogueConfigRoot configRoot { get; private set; }

    public ChapterDialogueDataRoot dataRoot { get; private set; }

    protected override void OnInit()
    {
        _configRelativeURL = "chapterDialogue.json";
        _tableName = "chapterDialogue";
    }

    protected override void OnLoadConfig(TextAsset textAsset)
    {
        base.OnLoadConfig(textAsset);
        configRoot = new ChapterDialogueConfigRoot(_config);
    }

    protected override void OnLoadUserData()
    {
        base.OnLoadUserData();
        dataRoot = new ChapterDialogueDataRoot();
        // The data sits under a nested "chapterDialogue" key in the table rather than being the
        // whole table, and the result is written back to that same key.
        dataRoot.reloadData(DictionaryConvert.dictionaryValue(_userData, "chapterDialogue"), configRoot);
        _userData["chapterDialogue"] = dataRoot.toCacheData();
    }

    public override void SaveCacheData()
    {
        dataRoot.toCacheData();
        base.SaveCacheData();
    }
}
