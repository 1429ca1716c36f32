/// <summary>
/// 子弹伤害来源 (HealthObject.source)
/// </summary>
public enum BulletSource
{
    Book = 1
}
