public enum GlobalSceneType
{
    SceneTypeNone = 0,
    SceneTypeEdu = 1,
}
