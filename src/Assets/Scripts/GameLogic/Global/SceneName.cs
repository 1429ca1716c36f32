/// <summary>
/// 场景（值为 build index）：0 启动加载场景，1 过渡场景，2 教育（主界面与战斗）场景
/// </summary>
public enum SceneName
{
    // 启动加载场景
    LoadingScene = 0,
    // 切换场景时的过渡场景
    LOADING_SCENE = 1,
    // 教育场景
    EDUCATION_SCENE = 2,
    GameEducation = 2,
    MAIN_SCENE = 2
}
