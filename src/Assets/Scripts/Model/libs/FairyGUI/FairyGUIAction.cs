/*
 * Builds DOTween sequences targeted at a FairyGUI node, so stopAllActions can find and kill them
 * through DOTween.Kill(node). CreateSequence is the common entry and by default ties the
 * sequence's life to the node staying on stage. runDelayAction builds on it, while removeCallBack
 * and showCallBack supply callbacks to append to such sequences.
 */
using DG.Tweening;
using FairyGUI;

/// <summary>
/// 节点上的动作：以节点为 target 的 DOTween 序列
/// </summary>
public static class FairyGUIAction
{
    /// <summary>
    /// 创建绑定在节点上的序列；autoKill 时节点离开舞台即停止序列
    /// </summary>
    public static Sequence CreateSequence(this GObject node, bool autoKill = true)
    {
        Sequence sequence = DOTween.Sequence().SetTarget(node);
        if (autoKill)
        {
            EventCallback0 killEvent = null;
            // killEvent is declared before the lambda so the lambda can refer to itself. The
            // handler removes itself before killing, so it runs at most once and the node keeps no
            // reference to a dead sequence.
            killEvent = () =>
            {
                node.onRemovedFromStage.Remove(killEvent);
                sequence.Kill();
            };
            node.onRemovedFromStage.Add(killEvent);
        }
        return sequence;
    }

    /// <summary>
    /// 延时执行
    /// </summary>
    public static Sequence runDelayAction(this GObject node, float delay, TweenCallback callback)
    {
        Sequence sequence = node.CreateSequence();
        sequence.AppendInterval(delay);
        sequence.AppendCallback(callback);
        return sequence;
    }

    /// <summary>
    /// 停止节点上的所有动作
    /// </summary>
    public static void stopAllActions(this GObject node, bool complete = false)
    {
        // Kills every tween targeted at the node, including those from GObjectConvert's DoTween
        // methods; complete = true first jumps them to their end state.
        DOTween.Kill(node, complete);
    }

    /// <summary>
    /// 从父节点移除
    /// </summary>
    public static TweenCallback removeCallBack(GObject node)
    {
        return () =>
        {
            FairyGUIChild.removeFromParent(node);
        };
    }

    /// <summary>
    /// 显示节点
    /// </summary>
    public static TweenCallback showCallBack(GObject node)
    {
        return () =>
        {
            node.visible = true;
        };
    }
}
