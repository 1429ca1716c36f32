/*
 * Completes itself once Config.Time seconds of frame time have added up since StepProcess; a Time
 * of 0 completes on the first update.
 */
using UnityEngine;

public class DelayGuideStep : NPCGuideStep
{
    float _currentCheckDelay;
    float _checkDelay;
    override public void StepProcess()
    {
        base.StepProcess();
        _currentCheckDelay = 0;
        _checkDelay = Config.Time;
    }

    protected override void ProcessUpdateStatus()
    {
        base.ProcessUpdateStatus();
        _currentCheckDelay += Time.deltaTime;
        if (_currentCheckDelay < _checkDelay)
        {
            return;
        }
        HandlerStepComplete();
    }
}
