/// <summary>
/// Scene types; only the education type, value 1, is defined.
/// </summary>
public enum GlobalSceneType
{
    SceneTypeEdu = 1,
}
