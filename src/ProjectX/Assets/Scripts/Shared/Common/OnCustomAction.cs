/// <summary>
/// 无参数的通用事件
/// </summary>
public delegate void OnCustomAction();
