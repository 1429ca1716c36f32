/*
 * Drives an enemy bullet's warning marker through timed Prepare, Anime and Over phases, advanced
 * by the per-frame update. createWarning takes a marker from the main node's pool, places it at
 * the bullet's x on top of the effect layer and sets the wait so the 0.8-second warning animation
 * ends at the given time. pushExtraParts ends the sequence and returns the marker to the pool.
 */
using UnityEngine;


public class EnemyWarningBullet : EnemyBullet
{
    private float _warningTime;
    private float _warningDelay;
    private float _currentWarningDelay;
    private EnemyWarningStatus _warningStatus;

    public EducationUI.WarningEffectNode effectNode { get; private set; }

    public EnemyWarningStatus warningStatus
    {
        get { return _warningStatus; }
        set
        {
            if (_warningStatus == value)
                return;
            // Each status change restarts the shared timer, so Prepare and Anime each count from
            // zero.
            _currentWarningDelay = 0;
            _warningStatus = value;

            if (_warningStatus == EnemyWarningStatus.Anime)
                playWarning();
        }
    }

    protected override void deleteExtraParts()
    {
        base.deleteExtraParts();
    }

    public override void popPrepare()
    {
        base.popPrepare();

        _warningTime = 0.8f;
    }

    public override void pushExtraParts()
    {
        base.pushExtraParts();

        warningStatus = EnemyWarningStatus.Over;
        deleteWarning();
    }

    public override void enableUpdate(float dt)
    {
        base.enableUpdate(dt);

        if (_warningStatus == EnemyWarningStatus.Prepare)
        {
            _currentWarningDelay += dt;
            if (_currentWarningDelay >= _warningDelay)
            {
                warningStatus = EnemyWarningStatus.Anime;
            }
        }
        else if (_warningStatus == EnemyWarningStatus.Anime)
        {
            _currentWarningDelay += dt;
            if (_currentWarningDelay >= _warningTime)
            {
                warningStatus = EnemyWarningStatus.Over;
            }
        }
    }

    public void createWarning(float animeTime, float width)
    {
        effectNode = mainNode.popWarningEffectNode();
        effectNode.page.selectedPage = "normal";
        mainNode.effectLayer.AddChild(effectNode);
        effectNode.SetPivot(0.5f, 1, true);
        effectNode.xy = new Vector2(bulletNode.x, mainNode.effectLayer.height);
        effectNode.width = width;

        // Waits so the warning animation finishes at animeTime: for animeTime 2.0 and the 0.8 set
        // in popPrepare, the wait is 1.2 seconds. An animeTime under 0.8 gives a negative wait, so
        // Anime starts on the next update.
        _warningDelay = animeTime - _warningTime;
        warningStatus = EnemyWarningStatus.Prepare;
    }
    void playWarning()
    {
        effectNode.page.selectedPage = "warning";
        effectNode.warningAni.Play();
    }
    public void deleteWarning()
    {
        if (effectNode != null)
        {
            mainNode.pushWarningEffectNode(effectNode);
            effectNode = null;
        }
    }
}
