using Spine.Unity;
using UnityEngine;

/// <summary>
/// 骨骼动画坐标转换：世界坐标即 FairyGUI 舞台（全局）坐标
/// </summary>
public static class GameObjectConvert
{
    /// <summary>
    /// 骨骼空间（y 向上，原点在显示它的 GGraph 原点）的点转成世界坐标
    /// </summary>
    public static Vector3 convertToWorldSpace(SkeletonAnimation sa, Vector3 pos)
    {
        Vector2 point = new Vector2(pos.x, -pos.y);
        if (sa.graph != null)
        {
            point = sa.graph.LocalToGlobal(point);
        }
        return new Vector3(point.x, point.y, pos.z);
    }
}
