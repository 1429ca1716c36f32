/*
 * Loads the task config root from the parsed config and a task data root from the "task" entry of
 * the saved user data.
 */
using GameHTTP;

public class TaskDataHandler : DataHandler<TaskDataHandler>
{
    public TaskConfigRoot configRoot { get; private set; }
    public TaskDataRoot dataRoot { get; private set; }

    protected override void OnInit()
    {
        _configRelativeURL = "task.json";
        _tableName = "task";
    }

    protected override void OnLoadConfig(UnityEngine.TextAsset textAsset)
    {
        base.OnLoadConfig(textAsset);

        configRoot = new TaskConfigRoot();
        configRoot.initialize(_config); 
    }

    protected override void OnLoadUserData()
    {
        base.OnLoadUserData();

        dataRoot = new TaskDataRoot();
        dataRoot.reloadData(DictionaryConvert.dictionaryValue(_userData, "task"), configRoot);

        // Only the "task" key is replaced; other keys in the cached table stay as they were.
        _userData["task"] = dataRoot.toCacheData();
    }

    public override void SaveCacheData()
    {
        dataRoot.toCacheData();
        base.SaveCacheData();
    }
}
