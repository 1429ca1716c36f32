/*
 * Every half second after StepProcess, looks up the window named by Config.ResourceName and
 * completes the step once that window reports OnShowWindow. A window the manager cannot find
 * counts as not shown.
 */
using UnityEngine;

public class PopupCheckGuideStep : NPCGuideStep
{
    float _currentCheckDelay;
    float _checkDelay;
    override public void StepProcess()
    {
        base.StepProcess();
        _currentCheckDelay = 0.0f;
        _checkDelay = 0.5f;
    }

    protected override void ProcessUpdateStatus()
    {
        base.ProcessUpdateStatus();
        _currentCheckDelay += Time.deltaTime;
        if (_currentCheckDelay < _checkDelay)
        {
            return;
        }
        _currentCheckDelay = 0.0f;
        if (SingletonData<PopupManager>.Instance.GetWindow(Config.ResourceName)?.OnShowWindow ?? false)
        {
            HandlerStepComplete();
        }
    }
}
