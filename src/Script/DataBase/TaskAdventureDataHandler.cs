/*
 * Loads the task-adventure config from protobuf bytes and a data root built from the
 * "taskAdventure" entry of the saved user data. The data root is written back under that same key,
 * so other keys stay.
 */
using GameHTTP;

public class TaskAdventureDataHandler : DataHandler<TaskAdventureDataHandler>
{
    public TaskAdventureConfigRoot configRoot { get; private set; }
    public TaskAdventureDataRoot dataRoot { get; private set; }

    protected override void OnInit()
    {
        _configRelativeURL = "taskAdventure.bytes";
        _tableName = "taskAdventure";
        // The config is protobuf, parsed from textAsset.bytes with the generated parser in
        // OnLoadConfig.
        isProtobuf = true;
    }

    protected override void OnLoadConfig(UnityEngine.TextAsset textAsset)
    {
        base.OnLoadConfig(textAsset);

        configRoot = TaskAdventureConfigRoot.Parser.ParseFrom(textAsset.bytes);
    }

    protected override void OnLoadUserData()
    {
        base.OnLoadUserData();

        dataRoot = new TaskAdventureDataRoot();
        dataRoot.reloadData(DictionaryConvert.dictionaryValue(_userData, "taskAdventure"), configRoot);

        _userData["taskAdventure"] = dataRoot.toCacheData();
    }

    public override void SaveCacheData()
    {
        dataRoot.toCacheData();
        base.SaveCacheData();
    }
}
