/*
 * Converts a stage (global) point into the coordinate space of a node's parent, so the result can
 * be assigned to the node's position.
 */
using FairyGUI;
using UnityEngine;

/// <summary>
/// FairyGUI 坐标转换：世界坐标即舞台（全局）坐标
/// </summary>
public static class FairyGUIConvert
{
    /// <summary>
    /// 世界坐标转成节点所在的坐标系（父节点空间），可直接赋给节点的 xy
    /// </summary>
    public static Vector3 convertToNodeSpace(GObject node, Vector3 worldPos)
    {
        Vector2 point = new Vector2(worldPos.x, worldPos.y);
        if (node.parent != null)
        {
            // With no parent the global point is returned as is; z passes through untouched either
            // way.
            point = node.parent.GlobalToLocal(point);
        }
        return new Vector3(point.x, point.y, worldPos.z);
    }
}
