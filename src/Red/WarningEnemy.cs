/*
 * Drives a ground warning marker ahead of an attack through the None, Prepare, Anime and Over
 * steps. createWarning places a pooled effect node under the enemy and sets a wait so that the
 * warning animation, which lasts a fixed 0.8 seconds, ends as the given anime time runs out.
 * enableUpdate then moves the status forward using frame time. Pushing the unit back ends the
 * warning and returns the node to the pool.
 */
using EducationUI;

public enum EnemyWarningStatus
{
    None,
    Prepare,
    Anime,
    Over
}

public class WarningEnemy : Enemy
{
    
    private EnemyWarningStatus _warningStatus;

    public WarningEffectNode effectNode { get; private set; }
    private float _warningTime = 0;
    private float _warningDelay = 0;
    private float _currentWarningDelay = 0;
    public EnemyWarningStatus warningStatus
    {
        get { return _warningStatus; }
        // Setting the same value does nothing. Any real change restarts the timer, and switching
        // to Anime starts the warning animation.
        set
        {
            if (_warningStatus == value)
                return;

            _currentWarningDelay = 0;
            _warningStatus = value;
            if (_warningStatus == EnemyWarningStatus.Anime)
            {
                playWarning();
            }
        }
    }

 

    protected override void deleteExtraParts()
    {
        base.deleteExtraParts();
       
    }

    public override void popPrepare() {
        base.popPrepare();

        atkMax = 1;
        _warningTime = 0.8f;
    }

    public override void pushExtraParts() {
        base.pushExtraParts();

        warningStatus = EnemyWarningStatus.Over;
        deleteWarning();
    }

    public override void enableUpdate(float dt) {
        base.enableUpdate(dt);

        if (_warningStatus == EnemyWarningStatus.Prepare) {
            _currentWarningDelay += dt;
            if (_currentWarningDelay >= _warningDelay) {
                warningStatus = EnemyWarningStatus.Anime;
            }
        } else if (_warningStatus == EnemyWarningStatus.Anime) {
            _currentWarningDelay += dt;
            if (_currentWarningDelay >= _warningTime) {
                warningStatus = EnemyWarningStatus.Over;
            }
        }
    }

    public void createWarning(float animeTime, float width)
    {
        this.effectNode = mainNode.popWarningEffectNode();
        this.effectNode.page.selectedPage = "normal";
        this.mainNode.effectLayer.AddChild(this.effectNode);
        this.effectNode.SetPivot(0.5f, 1f, true);
        this.effectNode.xy = new UnityEngine.Vector2(this.enemyNode.x, this.mainNode.effectLayer.height);
        this.effectNode.width = width;

        // Example: an anime time of 1.5 gives a 0.7-second wait in Prepare, followed by 0.8
        // seconds of Anime. An anime time under 0.8 makes the wait negative, so Anime starts on
        // the next update.
        _warningDelay = animeTime - _warningTime;
        warningStatus = EnemyWarningStatus.Prepare;
    }

    private void playWarning()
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
