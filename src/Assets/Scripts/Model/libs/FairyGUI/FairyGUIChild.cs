/*
 * Detaches a node from its parent and optionally disposes it; a null node is ignored.
 */
using FairyGUI;

public static class FairyGUIChild
{
    /// <summary>
    /// 从父节点移除，dispose 时一并销毁
    /// </summary>
    public static void removeFromParent(this GObject node, bool dispose = false)
    {
        if (node == null)
        {
            return;
        }
        node.RemoveFromParent();
        if (dispose)
        {
            node.Dispose();
        }
    }
}
