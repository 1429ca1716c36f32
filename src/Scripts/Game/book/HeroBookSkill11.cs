/*
 * Gives the hero a damage-absorbing shield sized from the book value, with a bar-style counter
 * above the hero's head and two fading effect layers around it. A status machine drives the
 * visuals: Prepare picks Anime1 (fade in) or Over, Anime2 holds while the shield lasts, and Anime3
 * fades out once changeHealth drains it. The shield is refilled, saved and its node recreated at
 * each stage change and on resetElapsed. stop must run to unhook the stage and position callbacks
 * and return the pooled counter node.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using FairyGUI;
using Spine.Unity;
using UnityEngine;

public enum HeroBookSkill11Status
{
    None,
    Prepare,
    Anime1,
    Anime2,
    Anime3,
    Over
}

public class HeroBookSkill11 : HeroBookSkill
{
    /// <summary>
    /// Key for the floating title text; subclasses override it to keep their text separate.
    /// </summary>
    public virtual string textKey { get { return "bookSkill11"; } }
    
    public SkeletonAnimation upSa { get; private set; }
    public SkeletonAnimation downSa { get; private set; }

    public SkeletonAnimation impact { get; private set; }

    public EducationUI.ShieldCountNode shieldNode { get; protected set; }
    /// <summary>
    /// Remaining absorb amount, saved into bookData on every change so a reloaded run can resume
    /// it.
    /// </summary>
    public double shield { get; private set; }

    private HeroBookSkill11Status _status;

    private float _currentDelay;
    private float _delay;

    /// <summary>
    /// The equality check stops re-entry, and each new state resets _currentDelay. Prepare never
    /// stays set, because the setter moves on at once, so setting Prepare after a stage change
    /// lands in Anime1 or Over.
    /// </summary>
    public HeroBookSkill11Status status
    {
        get { return _status; }
        set
        {
            if (_status == value)
                return;
            
            _currentDelay = 0;
            _status = value;
            if (_status == HeroBookSkill11Status.Prepare)
            {
                if (shield.isZero())
                {
                    status = HeroBookSkill11Status.Over;
                }
                else
                {
                    status = HeroBookSkill11Status.Anime1;
                }
            }
            else if (_status == HeroBookSkill11Status.Anime1)
            {
                upSa.setAnimation("up");
                downSa.setAnimation("down");
                // One third of a second for the fade in, which update drives through skeleton
                // alpha.
                _delay = 0.33333334f;

                upSa.graph.visible = true;
                // Alpha starts at 0 so the fade begins fully transparent.
                upSa.skeleton.A = 0;
                downSa.graph.visible = true;
                downSa.skeleton.A = 0;
            }
            else if (_status == HeroBookSkill11Status.Anime3)
            {
                _delay = 0.33333334f;
            }
            else if (_status == HeroBookSkill11Status.Over)
            {
                upSa.graph.visible = false;
                downSa.graph.visible = false;
            }
        }
    }

    public override void startWithUnit(Unit unit)
    {
        base.startWithUnit(unit);
        
        // Two instances of the same effect: the down one goes in the layer under units, the up one
        // beside the hero node, so together they wrap the hero. Both are moved in
        // onPositionChanged.
        downSa = SkeletonAnimation_Init.getSkeletonAnimationGGraph("eft_book_8");
        mainNode.downLayer.AddChild(downSa.graph);
        downSa.graph.xy = hero.heroNode.xy;
        downSa.graph.visible = false;
        
        upSa = SkeletonAnimation_Init.getSkeletonAnimationGGraph("eft_book_8");
        hero.heroNode.parent.AddChild(upSa.graph);
        upSa.graph.xy = hero.heroNode.xy;
        upSa.graph.visible = false;

        impact = SkeletonAnimation_Init.getSkeletonAnimationGGraph("eft_impact_303");
        hero.heroNode.AddChild(impact.graph);
        // Centred inside the hero node, so it moves with the hero without needing a callback.
        impact.graph.xy = hero.heroNode.size / 2;
        impact.graph.visible = false;
        
        hero.heroNode.onPositionChanged.Add(onPositionChanged);
        
        mainData.battleChangeStageOverEvent += MainData_BattleChangeStageOverEvent;
        // Order matters here. The shield value must exist before reloadShieldNode fills the
        // counter, and status is set last because Prepare reads shield.
        reloadShieldData();
        createShieldNode();
        reloadShieldNode();

        status = HeroBookSkill11Status.Prepare;
    }

    private void MainData_BattleChangeStageOverEvent()
    {
        createNewShield();
        createShieldNode();
        reloadShieldNode();
        status = HeroBookSkill11Status.Prepare;
    }

    public override void update(float dt)
    {
        base.update(dt);
        if(status == HeroBookSkill11Status.Prepare)
        {
            _currentDelay += dt;
            if (_currentDelay >= _delay)
            {
                status = HeroBookSkill11Status.Anime1;
            }
        }
        else if (status == HeroBookSkill11Status.Anime1)
        {
            _currentDelay += dt;
            // Linear fade; for example, at 0.1 s of 0.333 s the alpha is about 0.3.
            upSa.skeleton.A = Mathf.Clamp01(_currentDelay / _delay);
            downSa.skeleton.A = upSa.skeleton.A;
            if (_currentDelay >= _delay)
            {
                status = HeroBookSkill11Status.Anime2;
            }
        }
        else if (status == HeroBookSkill11Status.Anime3)
        {
            _currentDelay += dt;
            // Mirror of the Anime1 fade, running from 1 down to 0.
            upSa.skeleton.A = Mathf.Clamp01(1 - _currentDelay / _delay);
            downSa.skeleton.A = upSa.skeleton.A;
            if (_currentDelay >= _delay)
            {
                status = HeroBookSkill11Status.Over;
            }
        }
    }

    public override void stop()
    {
        mainData.battleChangeStageOverEvent -= MainData_BattleChangeStageOverEvent;
        hero.heroNode.onPositionChanged.Remove(onPositionChanged);
        // Setting Over hides both effect layers before their graphs are removed.
        status = HeroBookSkill11Status.Over;
        FairyGUIChild.removeFromParent(upSa.graph, true);
        FairyGUIChild.removeFromParent(downSa.graph, true);
        FairyGUIChild.removeFromParent(impact.graph, true);
        deleteShieldNode();
        base.stop();
    }

    #region Logic
    public override void resetElapsed(Dictionary<string, object> parameters)
    {
        base.resetElapsed(parameters);
        createNewShield();
        createShieldNode();
        reloadShieldNode();
    }

    #region Shield
    private void reloadShieldData()
    {
        // A resumed save keeps the partly used shield; otherwise a full one is built.
        if (bookData.loadSaveData)
        {
            shield = bookData.value;
        }
        else
        {
            createNewShield();
        }
    }
    
    private void createNewShield()
    {
        var tempShield = bookData.realValue;
        // Values under 10 are read as a multiple of base health, larger ones as a flat amount. For
        // example, 0.5 with base health 400 gives 200, while 250 stays 250.
        shield = tempShield < 10 ? tempShield * hero.heroData.baseHealth : tempShield;
        bookData.saveValue(shield);
        // Shows the book title each time the shield is refilled.
        textObject.addText(textKey, Common.LocalizedStringForKey(bookData.config.objectConfig.Title), 1.5f);
    }
    
    private void createShieldNode()
    {
        // This guard keeps one counter node per skill; on a stage change an existing node is
        // reused.
        if (shieldNode != null)
            return;
        shieldNode = mainNode.popShieldCountNode();
        shieldNode.status.selectedIndex = 1;
        mainNode.battleNode.heroUINode.AddChild(shieldNode);
        shieldNode.SetPivot(0.5f, 1);
        // Places the node 60 units above the top of the hero node, in heroUINode coordinates,
        // pivoted at its bottom centre.
        var pos = unit.node.TransformPoint(new Vector2(0, -unit.node.height), mainNode.battleNode.heroUINode);
        shieldNode.xy = new Vector2(unit.node.x + unit.node.parent.x, pos.y - 60);
        hero.addHeadNode(shieldNode, 1);
    }

    private void deleteShieldNode()
    {
        if(shieldNode == null)
            return;
        hero.removeHeadNode(shieldNode, 1);
        mainNode.pushShieldCountNode(shieldNode);
        shieldNode = null;
    }

    private void reloadShieldNode()
    {
        if (shieldNode == null)
            return;
        shieldNode.healthLabel.text = ObjectConvert.toMPLString(shield.Ceil());
        // Uses the same rule as createNewShield, so the bar reads 100 when full; a shield of 50
        // out of 200 shows 25.
        var maxShield = bookData.realValue < 10 ? bookData.realValue * hero.heroData.baseHealth : bookData.realValue;
        shieldNode.value = (shield / maxShield) * 100f;
        // An empty shield drops its counter, and the next refill creates a new one.
        if (shield.isZero())
        {
            deleteShieldNode();
        }
    }
    #endregion

    #region Callback
    private void onPositionChanged()
    {
        downSa.graph.xy = hero.heroNode.xy;
        upSa.graph.xy = hero.heroNode.xy;
        if (shieldNode != null)
        {
            // Only x follows the hero; the height set at creation is kept.
            shieldNode.x = unit.node.x + mainNode.heroLayer.x;
        }
    }
    #endregion
    
    public override void changeHealth(HealthObject healthObject)
    {
        // Only damage is absorbed; heals pass through untouched.
        if (false == healthObject.isHurt)
            return;
        if (shield.isZero())
        {
            return;
        }
        
        impact.runHideActionByAnimation("impact1");
        
        // Absorbs as much of the hit as the shield holds. A hit of 30 against a shield of 20
        // absorbs 20, which is handed to changeReal, and the shield empties.
        double reduceHealth = Mathd.Min(-healthObject.realChange, shield);
        healthObject.changeReal(reduceHealth);
        shield -= reduceHealth;
        bookData.saveValue(shield);
        reloadShieldNode();
        if (shield.isZero())
        {
            // Starts the fade out; reloadShieldNode has already returned the counter node at this
            // point.
            status = HeroBookSkill11Status.Anime3;
        }
    }
    #endregion
}
