/// <summary>
/// Callback type receiving one TaskCategoryData and returning nothing.
/// </summary>
public delegate void OnTaskRefresh(TaskCategoryData categoryData);
