/*
 * Lets the base StepPrepare run at most once per run of the step, and skips it when the step is
 * already stopped. The flag is cleared on completion or end, so a restarted step can prepare
 * again.
 */
using UnityEngine;

public class NPCDialogueStep : NPCGuideStep
{
    private bool _doPrepare;
    public override void StepPrepare()
    {
        if (!this._doPrepare)
        {
            this._doPrepare = true;
            // The flag is set even on this path, so a stopped step does not try again on later
            // passes.
            if (this._isDestroyed)
            {
                return;
            }
            
            base.StepPrepare();
        }

    }
    public override void StepComplete()
    {
        this._doPrepare = false;
        base.StepComplete();
    }

    public override void StepEnd()
    {
        this._doPrepare = false;
        base.StepEnd();
    }

    

}// end NPCDialogueStep
