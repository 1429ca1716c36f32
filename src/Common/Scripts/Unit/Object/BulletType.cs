/// <summary>
/// 子弹碰撞区域
/// </summary>
public enum BulletType
{
    /// <summary>
    /// Box is 0 and Circle 1; inserting a member shifts later values.
    /// </summary>
    Box,//矩形区域相交
    Circle//以子弹中心为圆心, radius 为半径
}
