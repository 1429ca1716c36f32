/*
 * Animates a GObject's scale, alpha, y or position through DOTween getter/setter pairs, each
 * targeted at the object so FairyGUIAction.stopAllActions can kill them. Also computes an object's
 * displayed rectangle and calls an instance method by name through reflection.
 */
using System.Reflection;
using DG.Tweening;
using FairyGUI;
using UnityEngine;

/// <summary>
/// GObject 的 DOTween 动画与常用转换
/// </summary>
public static class GObjectConvert
{
    public static Tweener DoTweenScale(this GObject obj, Vector2 endValue, float duration)
    {
        return DOTween.To(() => obj.scale, value => obj.scale = value, endValue, duration).SetTarget(obj);
    }

    public static Tweener DoTweenFade(this GObject obj, float endValue, float duration)
    {
        return DOTween.To(() => obj.alpha, value => obj.alpha = value, endValue, duration).SetTarget(obj);
    }

    public static Tweener DoTweenMoveY(this GObject obj, float endValue, float duration)
    {
        return DOTween.To(() => obj.y, value => obj.y = value, endValue, duration).SetTarget(obj);
    }

    public static Tweener DoTweenMove(this GObject obj, Vector2 endValue, float duration, bool snapping = false)
    {
        return DOTween.To(() => obj.xy, value =>
        {
            // Snapping rounds every intermediate position to whole pixels.
            obj.xy = snapping ? new Vector2(Mathf.Round(value.x), Mathf.Round(value.y)) : value;
        }, endValue, duration).SetTarget(obj);
    }

    /// <summary>
    /// 节点在父节点坐标系中的显示区域
    /// </summary>
    public static Rect getArea(this GObject obj)
    {
        // Abs keeps width and height positive for objects flipped with a negative scale.
        float width = obj.width * Mathf.Abs(obj.scaleX);
        float height = obj.height * Mathf.Abs(obj.scaleY);
        float x;
        float y;
        if (obj.pivotAsAnchor)
        {
            // With pivotAsAnchor, x/y is the pivot point itself, so the rect starts pivot times
            // the scaled size back. Example: x 100, width 50, scaleX 2 and pivotX 0.5 give width
            // 100 and left edge 50.
            x = obj.x - obj.pivotX * width;
            y = obj.y - obj.pivotY * height;
        }
        else
        {
            // Otherwise x/y is the unscaled top-left and scaling happens around the pivot, so the
            // edge shifts by pivot times the size change. The same numbers give 100 + 0.5 × (50 −
            // 100) = 75.
            x = obj.x + obj.pivotX * (obj.width - width);
            y = obj.y + obj.pivotY * (obj.height - height);
        }
        return new Rect(x, y, width, height);
    }

    /// <summary>
    /// 按名字调用节点上的无参方法
    /// </summary>
    public static void invokeMethod(this GObject obj, string methodName)
    {
        // Looks up public and non-public instance methods on the runtime type. A missing name does
        // nothing, but an overloaded name throws AmbiguousMatchException, and a method that takes
        // parameters throws on Invoke.
        MethodInfo method = obj.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        if (method != null)
        {
            method.Invoke(obj, null);
        }
    }
}
