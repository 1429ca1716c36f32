/*
 * Forwards timer add and remove calls to FairyGUI's Timers.inst, but only while
 * CommonConfig.DataHandlerCanUseTimer is true; otherwise each call is dropped silently.
 */
using FairyGUI;
using UnityEngine;

public sealed class TimerManager : SingletonData<TimerManager>
{
    protected override void OnInit()
    {
    }

    public void Add(float interval, int repeat, TimerCallback callback)
    {
        if (!CommonConfig.DataHandlerCanUseTimer)
        {
            return;
        }
        Timers.inst.Add(interval, repeat, callback);
    }

    public void AddUpdate(TimerCallback callback)
    {
        if (!CommonConfig.DataHandlerCanUseTimer)
        {
            return;
        }
        Timers.inst.AddUpdate(callback);
    }

    /// <summary>
    /// Removal is gated too, so a callback added while the flag was true stays registered with
    /// Timers if the flag later turns false.
    /// </summary>
    public void Remove(TimerCallback callback)
    {
        if (!CommonConfig.DataHandlerCanUseTimer)
        {
            return;
        }
        Timers.inst.Remove(callback);
    }
}
