/// <summary>
/// 子弹伤害来源 (HealthObject.source)
/// </summary>
public enum BulletSource
{
    None = 0,
    Book = 1
}
