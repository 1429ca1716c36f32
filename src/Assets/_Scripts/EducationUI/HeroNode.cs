/*
 * Runs the hero and pet states of the battle and holds the talent upgrade data. Each hero state
 * keeps a status enum whose setter does the work: it restarts the phase timer, starts a Spine
 * animation (whose length becomes _delay) or moves the state machine on. Update adds dt and
 * advances the status once _delay has passed. The charge state raises a rank while the attack
 * button is held and fires a ranked attack on release, then HeroChargeOver waits out the rest of
 * that animation. Pet states keep the pet at a point behind the hero, and the talent classes turn
 * config dictionaries into per-user levels and choose the next talent to upgrade.
 */
using System;
using System.Collections.Generic;
using FairyGUI;
using Spine;
using Spine.Unity;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Phases of a charged attack. Prepare never stays set, because its setter branch switches straight
/// on to Anime.
/// </summary>
public enum HeroChargeStatus
{
  None,
  Prepare,
  Anime,
  Attack,
  Over
}

public enum HeroChargeOverStatus
{
  None,
  Anime,
  Over
}

public enum HeroDeathStatus
{
  None,
  Anime,
  Over
}

public enum HeroHurtStatus
{
  None,
  Anime,
  Over
}

public enum HeroOverStatus
{
  None,
  Prepare,
  Anime,
  Over
}

public enum HeroPrepareStatus
{
  None,
  Prepare,
  Guide,
  Out,
  Over
}

public enum HeroSkillStatus
{
  None,
  Anime,
  Over
}

public enum PetMoveStatus
{
  None,
  Prepare,
  Move
}

/// <summary>
/// Charged attack: the rank rises while the button is held, and releasing it either fires a ranked
/// charge animation or, at rank 0, falls back to the plain HeroAttack state.
/// </summary>
public class HeroCharge : HeroAttackState
{

  // Data
  public BookData _chargeBook;

  /// <summary>
  /// Number of charge levels reached. reloadDelay caps it at chargeRate.Count.
  /// </summary>
  public int _rank;
  HeroChargeStatus _status;
  // Attributes
  public override string stateType
  {
    get
    {
      return State.HeroCharge;
    }
  }

  public override float attackRate
  {
    get
    {
      if (_rank > 0)
      {
        // Rank r reads entry r-1, clamped to the last entry. For example, rank 4 with a
        // three-entry chargeRate reads entry 2.
        return _chargeBook.config.chargeRate[Mathf.Min(_rank - 1, _chargeBook.config.chargeRate.Count - 1)];
      }
      else
      {
        // Releasing before the first level keeps the normal damage multiplier.
        return 1  ;
      }
    }
  }
  public override float moveRate
  {
    get
    {
      // Fixed value that does not depend on the rank.
      return 2.3333333f;
    }
  }

  public override float range
  {
    get
    {
      if (_rank > 0)
      {
        // Same clamped indexing as attackRate, over chargeRange. Rank 0 keeps the base range.
        return _chargeBook.config.chargeRange[Mathf.Min(_rank - 1, _chargeBook.config.chargeRange.Count - 1)];
      }
      else
      {
        return base.range;
      }
    }
  }

  public HeroChargeStatus status
  {
    get
    {
      return _status;
    }

    set
    {
      // Setting the same status again is ignored, so the phase timer is not reset by repeated
      // assignments.
      if (_status == value) return;
      _currentDelay = 0;
      _status = value;
      if (_status == HeroChargeStatus.Prepare)
      {
        if (hero.chargeUpgrade)
        {
          hero.chargeStart();
        }
        // Recursive set: Anime loads the first charge interval and starts the looping animation.
        status = HeroChargeStatus.Anime;
      }
      else if (_status == HeroChargeStatus.Anime)
      {
        // Without addRank this keeps the rank, starts the next interval and plays the matching
        // charge2 loop.
        reloadDelay();
      }
      else if (_status == HeroChargeStatus.Attack)
      {
        if (hero.chargeUpgrade)
        {
          hero.chargeStop();
        }
        // Released before any level was reached, so the hit is handed to the normal attack state,
        // flagged as a charge attack.
        if (_rank == 0)
        {
          hero.heroData.hasChargeAttack = true;
          hero.stateMachine.TryEnter(State.HeroAttack);
        }
        else
        {
          findEnemy();
          // One-shot ranked attack animation. Its length is stored on the hero, reduced in
          // triggerAttackEvent and then waited out by HeroChargeOver.
          string animeId = string.Format("charge3-{0}", _rank);
          hero.currentAttackDelay = hero.heroNode.sa.setAnimation(animeId, false);
        }
      }
      else if (_status == HeroChargeStatus.Over)
      {
        // Movement started by the animation's move events is stopped before leaving.
        moveStatus = HeroAttackMoveStatus.Stop;
        machine.TryEnter(State.HeroChargeOver);
      }
    }
  }

  public override void DidEnter(State previousState)
  {
    base.DidEnter(previousState);
    // Rank and timers are cleared on every entry. With _delay at 0, the first reloadDelay carries
    // over nothing.
    _rank = 0;
    _currentDelay = 0;
    _delay = 0;
    // Book 16 supplies the rank tables. The same number is passed to changeHealth when damage is
    // dealt.
    _chargeBook = hero.heroData.heroBookData.getBookData(16);

    // Cascades through Prepare into Anime in one assignment.
    status = HeroChargeStatus.Prepare;
    GameSoundManager.playSFX(CommonDefine.XuliyijiSFX);
  }

  public override bool IsValidNextState(State nextState)
  {
    return nextState != null && (nextState.stateType == State.HeroChargeOver || nextState.stateType == State.HeroAttack || nextState.stateType == State.HeroBack || nextState.stateType == State.HeroDeath);
  }

  public override void Update(float dt)
  {
    base.Update(dt);

    if (_status == HeroChargeStatus.Prepare)
    {
      _currentDelay += dt;
      if (_currentDelay >= _delay)
      {
        status = HeroChargeStatus.Anime;
      }
    }
    else if (status == HeroChargeStatus.Anime)
    {
      // Each time the interval passes, the rank goes up. Example: chargeTime [0.5, 0.8]. Rank 1 is
      // reached at 0.5 s, and after that every 0.8 s the rank is re-evaluated (capped) and the
      // text is shown again.
      _currentDelay += dt;
      if (_currentDelay >= _delay)
      {
        reloadDelay(true);
      }
    }
    else if (_status == HeroChargeStatus.Attack)
    {
      // The timer keeps running during the attack animation so that triggerAttackEvent can
      // subtract the time already played.
      _currentDelay += dt;
    }
  }

  public override void WillExit(State nextState, bool disposed)
  {
    // Stops the upgraded charge effect on any exit, including cancel or death.
    if (hero.chargeUpgrade)
    {
      hero.chargeStop();
    }
    // Resets to None so that the Prepare set on the next entry counts as a real change and passes
    // the setter guard.
    status = HeroChargeStatus.None;
    GameSoundManager.stopSFX(CommonDefine.XuliyijiSFX);
    base.WillExit(nextState, disposed);
  }
  // Private
  void reloadDelay(bool addRank = false)
  {
    if (addRank)
    {
      // The rank never goes above the number of chargeRate entries, so it stays a valid rank for
      // attackRate.
      _rank = Mathf.Min(_chargeBook.config.chargeRate.Count, _rank + 1);
      if (_rank > 0)
      {
        hero.textObject.addText("heroCharge", string.Format(Common.LocalizedStringForKey("蓄力{0}段", true), _rank), 1.5f, 0);
      }

    }
    // Subtracts the old interval instead of zeroing the timer, so time spent over one interval
    // counts toward the next one. Example: delay 0.5 and timer 0.52 leave 0.02.
    _currentDelay -= _delay;
    // The next interval is indexed by the new rank and clamped to the table. For example, rank 0
    // uses chargeTime[0].
    _delay = _chargeBook.config.chargeTime[Mathf.Min(_rank, _chargeBook.config.chargeTime.Count - 1)];
    // The loop suffix is rank+1, capped at the chargeTime count. Rank 0 plays charge2-1.
    hero.heroNode.sa.setAnimation(string.Format("charge2-{0}", Mathf.Min(_rank + 1, _chargeBook.config.chargeTime.Count)), true);
  }
  // Public
  public void attackBtnTouchBeginEvent(float direction)
  {
    if (status == HeroChargeStatus.Prepare || status == HeroChargeStatus.Anime)
    {
      // A press opposite to the hero's facing cancels the charge, removes the rank text and starts
      // a normal attack toward the pressed side.
      if (hero.direction * direction < 0)
      {
        if (hero.chargeUpgrade)
        {
          hero.chargeCancel();
        }
        hero.textObject.removeText("heroCharge");
        hero.triggerAttackState(direction, false);
      }
    }
  }

  public void attackBtnTouchEndEvent(float direction)
  {
    if (status == HeroChargeStatus.Prepare || status == HeroChargeStatus.Anime)
    {
      // Releasing toward the facing side fires the charge. Releasing toward the other side leaves
      // charging unchanged.
      if (hero.direction * direction > 0)
      {
        status = HeroChargeStatus.Attack;
      }
    }
  }

  public override void AnimationEvent(TrackEntry trackEntry, Spine.Event e)
  {
    base.AnimationEvent(trackEntry, e);
    // Spine events in the charge attack animation turn the attack movement on and off.
    if (e.Data.Name == "atk.move.start")
    {
      moveStatus = HeroAttackMoveStatus.Start;
    }
    else if (e.Data.Name == "atk.move.stop")
    {
      moveStatus = HeroAttackMoveStatus.Stop;
    }
  }

  // Protected
  override protected void triggerAttackEvent()
  {
    base.triggerAttackEvent();
    GameSoundManager.stopSFX(CommonDefine.XuliyijiSFX);
    GameSoundManager.playSFX(CommonDefine.HeroAttackSFX);
    // Leaves only the remaining animation time. Example: a 1.2 s animation whose hit fires at 0.4
    // s leaves 0.8 s for HeroChargeOver.
    hero.currentAttackDelay -= _currentDelay;
    // Over stops movement and hands control to HeroChargeOver.
    status = HeroChargeStatus.Over;
  }
  override protected void changeHealthWithTarget(Foe target, float attackRate)
  {
    // Damage is the hero's real attack times the rank multiplier, as a negative change. Example:
    // 100 × 1.5 gives -150.
    target.changeHealth(hero, -hero.heroData.realAttack * attackRate, 1, 16, true, true);
  }

}
/// <summary>
/// Waits out the remaining charge attack animation and then returns the hero to HeroHold.
/// </summary>
public class HeroChargeOver : HeroState
{

  // Data    
  public float _currentDelay;

  public float _delay;
  HeroChargeOverStatus _status;
  // Attributes
  public override string stateType
  {
    get
    {
      return State.HeroChargeOver;
    }
  }
  public HeroChargeOverStatus status
  {
    get
    {
      return _status;
    }

    set
    {
      if (_status == value) return;
      _currentDelay = 0;
      _status = value;
      if (_status == HeroChargeOverStatus.Anime)
      {
        // Copies the delay at entry. Later changes to currentAttackDelay do not affect this wait.
        _delay = hero.currentAttackDelay;
      }
      else if (_status == HeroChargeOverStatus.Over)
      {
        machine.TryEnter(State.HeroHold);
      }
    }
  }

  public override void DidEnter(State previousState)
  {
    base.DidEnter(previousState);
    status = HeroChargeOverStatus.Anime;
  }

  public override bool IsValidNextState(State nextState)
  {
    return true;
  }

  public override void Update(float dt)
  {
    if (status == HeroChargeOverStatus.Anime)
    {
      _currentDelay += dt;
      if (_currentDelay >= _delay)
      {
        status = HeroChargeOverStatus.Over;
      }
    }
  }

  public override void WillExit(State nextState, bool disposed)
  {
    status = HeroChargeOverStatus.None;
    base.WillExit(nextState, disposed);
  }

}
/// <summary>
/// Plays the death animation and then reports the end of the death to the main data. The state
/// stays until HeroOver or HeroAwake is entered.
/// </summary>
public class HeroDeath : HeroState
{

  // Data    
  public float _currentDelay;

  public float _delay;
  HeroDeathStatus _status;
  // Attributes
  public override string stateType
  {
    get
    {
      return State.HeroDeath;
    }
  }
  public HeroDeathStatus status
  {
    get
    {
      return _status;
    }

    set
    {
      if (_status == value) return;
      _currentDelay = 0;
      _status = value;
      if (_status == HeroDeathStatus.Anime)
      {
        // The wait equals the length of the one-shot "dead" animation.
        _delay = hero.heroNode.sa.setAnimation("dead", false);
      }
      else if (_status == HeroDeathStatus.Over)
      {
        mainData.triggerHeroDeathEnd();
      }
    }
  }

  public override void DidEnter(State previousState)
  {
    base.DidEnter(previousState);
    // Clears the combo, raises the hero's hideUICount and clears floating text before the
    // animation starts.
    hero.heroData.resetCombo();
    hero.hideUICount++;
    hero.textObject.clearText();
    status = HeroDeathStatus.Anime;
    GameSoundManager.playSFX(CommonDefine.HeroDieSFX);
  }

  public override bool IsValidNextState(State nextState)
  {
    return nextState != null && (nextState.stateType == State.HeroOver || nextState.stateType == State.HeroAwake);
  }

  public override void Update(float dt)
  {
    if (status == HeroDeathStatus.Anime)
    {
      _currentDelay += dt;
      if (_currentDelay >= _delay)
      {
        status = HeroDeathStatus.Over;
      }
    }
  }

  public override void WillExit(State nextState, bool disposed)
  {
    status = HeroDeathStatus.None;
    base.WillExit(nextState, disposed);
  }

}
/// <summary>
/// Idle state: loops the "hold" animation and accepts any next state.
/// </summary>
public class HeroHold : HeroState
{

  // Attributes
  public override string stateType
  {
    get
    {
      return State.HeroHold;
    }
  }

  public override void DidEnter(State previousState)
  {
    base.DidEnter(previousState);
    hero.heroNode.sa.setAnimation("hold", true);
  }

  public override bool IsValidNextState(State nextState)
  {
    return true;
  }

  public override void Update(float dt)
  {

  }

  public override void WillExit(State nextState, bool disposed)
  {
    base.WillExit(nextState, disposed);
  }
}
/// <summary>
/// Plays the hurt animation once and then returns to HeroHold.
/// </summary>
public class HeroHurt : HeroState
{

  // Data    
  public float _currentDelay;

  public float _delay;
  HeroHurtStatus _status;
  // Attributes
  public override string stateType
  {
    get
    {
      return State.HeroHurt;
    }
  }

  public HeroHurtStatus status
  {
    get
    {
      return _status;
    }

    set
    {
      if (_status == value) return;
      _currentDelay = 0;
      _status = value;
      if (_status == HeroHurtStatus.Anime)
      {
        // The animation name comes from the inherited Hurt member, and its length sets the wait.
        _delay = hero.heroNode.sa.setAnimation(this.Hurt, false);
      }
      else if (_status == HeroHurtStatus.Over)
      {
        machine.TryEnter(State.HeroHold);
      }
    }
  }

  public override void DidEnter(State previousState)
  {
    base.DidEnter(previousState);

    // Taking a hit clears the combo.
    hero.heroData.resetCombo();
    status = HeroHurtStatus.Anime;
  }

  public override bool IsValidNextState(State nextState)
  {
    return true;
  }

  public override void Update(float dt)
  {
    if (status == HeroHurtStatus.Anime)
    {
      _currentDelay += dt;
      if (_currentDelay >= _delay)
      {
        status = HeroHurtStatus.Over;
      }
    }
  }

  public override void WillExit(State nextState, bool disposed)
  {
    status = HeroHurtStatus.None;
    base.WillExit(nextState, disposed);
  }

}
/// <summary>
/// End of a run: resets the hero to its starting setup and plays the reset animation, then waits
/// for HeroPrepare.
/// </summary>
public class HeroOver : HeroState
{
  /// <summary>
  /// Skill groups dropped on entry. They are matched both as tags and as name prefixes.
  /// </summary>
  public static HashSet<string> DidEnterRemoveTags = new HashSet<string>
  {
    "Book",
    "Buff",
    "Combo",
  };

  public float _currentDelay;

  public float _delay;
  HeroOverStatus _status;
  // Attributes
  public override string stateType
  {
    get
    {
      return State.HeroOver;
    }
  }
  public HeroOverStatus status
  {
    get
    {
      return _status;
    }

    set
    {
      if (_status == value) return;
      _currentDelay = 0;
      _status = value;
      if (_status == HeroOverStatus.Prepare)
      {
        // The reset animation's callback moves to Anime, which moves straight on to Over. Nothing
        // more happens there until the machine leaves.
        mainNode.playGameResetAni(() =>
        {
          status = HeroOverStatus.Anime;
        });
      }
      else if (_status == HeroOverStatus.Anime)
      {
        status = HeroOverStatus.Over;
      }
    }
  }

  public override void DidEnter(State previousState)
  {
    base.DidEnter(previousState);
    resetStartPoint();
    hero.textObject.clearText();
    hero.removeSkillsByTags(DidEnterRemoveTags);
    foreach (var item in DidEnterRemoveTags)
    {
      hero.removeSkillByPrefix(item);
    }
    status = HeroOverStatus.Prepare;
  }

  public override bool IsValidNextState(State nextState)
  {
    // Only HeroPrepare, or a null state, may follow.
    return nextState == null || nextState.stateType == State.HeroPrepare;
  }

  public override void Update(float dt)
  {

  }

  public override void WillExit(State nextState, bool disposed)
  {
    // Stops the reset animation if the state is left before it finishes.
    mainNode.stopGameResetAni();
    status = HeroOverStatus.None;
    base.WillExit(nextState, disposed);
  }

  // Private
  void resetStartPoint()
  {
    hero.resetEnergy();
    hero.heroData.reset(false, false);
    hero.heroNode.removeHeroSkin();
    hero.clearWeaponSkill();
    hero.reloadHeroNode();
    // Set after reloadHeroNode, so the hold loop plays on whatever heroNode the reload leaves.
    hero.heroNode.sa.setAnimation("hold", true);
  }
}
/// <summary>
/// Pre-battle screen: switches between the normal and guide pages every few seconds until
/// battleBegin plays the start animation and begins the battle.
/// </summary>
public class HeroPrepare : HeroState
{

  // Data
  public float _currentDelay;

  public float _delay;

  /// <summary>
  /// Set to 3 seconds on entry and used as the display time of both pages.
  /// </summary>
  public float _textDelay;
  HeroPrepareStatus _status;
  // Attributes
  public override string stateType
  {
    get
    {
      return State.HeroPrepare;
    }
  }

  public HeroPrepareStatus status
  {
    get
    {
      return _status;
    }

    set
    {
      if (_status == value) return;
      _currentDelay = 0;
      _status = value;
      if (_status == HeroPrepareStatus.Prepare)
      {
        _delay = _textDelay;
        hero.heroNode.page.selectedPage = "normal";
      }
      else if (_status == HeroPrepareStatus.Guide)
      {
        _delay = _textDelay;
        hero.heroNode.page.selectedPage = "guide";
        // Shows the dialogue for the current chapter on the guide page.
        hero.heroNode.dialogNode.dialogLabel.text = mainData.getChapterDialogue(mainData.chapterId);
      }
      else if (_status == HeroPrepareStatus.Out)
      {
        hero.heroNode.page.selectedPage = "normal";
        // The start animation's callback moves to Over, which begins the battle.
        mainNode.playGameStartAni(() =>
        {
          status = HeroPrepareStatus.Over;
        });
      }
      else if (_status == HeroPrepareStatus.Over)
      {
        mainNode.beginBattle();
      }
    }
  }

  public override void DidEnter(State previousState)
  {
    base.DidEnter(previousState);
    _textDelay = 3    ;
    hero.heroNode.setDirection(1);
    // Centres the hero horizontally in the hero layer.
    hero.node.x = mainNode.heroLayer.width / 2;
    hero.heroNode.sa.setAnimation("hold", true);
    hero.textObject.clearText();
    // Zooms the battle node during preparation. WillExit sets it back to one.
    mainNode.battleNode.scale = new Vector2(1.2f, 1.2f);
    status = HeroPrepareStatus.Guide;
  }

  public override bool IsValidNextState(State nextState)
  {
    return nextState == null || nextState.stateType == State.HeroAwake;
  }

  public override void Update(float dt)
  {
    // In chapter 0 the pages never switch on their own, so the Guide page set on entry stays until
    // changeTips or battleBegin.
    if (mainData.chapterId == 0) return;
    if (_status == HeroPrepareStatus.Prepare)
    {
      _currentDelay += dt;
      if (_currentDelay >= _delay)
      {
        status = HeroPrepareStatus.Guide;
      }
    }
    else if (_status == HeroPrepareStatus.Guide)
    {
      _currentDelay += dt;
      if (_currentDelay >= _delay)
      {
        status = HeroPrepareStatus.Prepare;
      }
    }
  }

  public override void WillExit(State nextState, bool disposed)
  {
    mainNode.battleNode.scale = Vector2.one;
    hero.heroNode.page.selectedPage = "normal";
    status = HeroPrepareStatus.None;
    base.WillExit(nextState, disposed);
  }
  public void battleBegin()
  {
    // Once Out or Over is reached, later calls are ignored, so the start animation is not played
    // twice.
    if (status == HeroPrepareStatus.Out || status == HeroPrepareStatus.Over) return;
    status = HeroPrepareStatus.Out;
  }

  /// <summary>
  /// Manual page toggle. It has no effect once Out or Over is reached.
  /// </summary>
  public void changeTips()
  {
    if (status == HeroPrepareStatus.Guide)
    {
      status = HeroPrepareStatus.Prepare;
    }
    else if (status == HeroPrepareStatus.Prepare)
    {
      status = HeroPrepareStatus.Guide;
    }
  }

}
/// <summary>
/// Full-screen skill: hides the hero, plays a separate effect skeleton at the hero's position,
/// damages every assailable enemy on its trigger event and then returns to HeroHold.
/// </summary>
public class HeroSkill : HeroState
{

  // Data    
  public float _currentDelay;
  public float _delay;
  HeroSkillStatus _status;
  // Attributes
  public override string stateType
  {
    get
    {
      return State.HeroSkill;
    }
  }
  public HeroSkillStatus status
  {
    get
    {
      return _status;
    }

    set
    {
      if (_status == value) return;
      _currentDelay = 0;
      _status = value;
      if (_status == HeroSkillStatus.Anime)
      {
        // The hero node is hidden while the effect plays. The "event.skill.appear" event can show
        // it again before the animation ends.
        hero.heroNode.visible = false;

        sa.graph.visible = true;
        sa.graph.xy = hero.heroNode.xy;
        _delay = sa.setAnimation("skill1");
      }
      else if (_status == HeroSkillStatus.Over)
      {
        hero.heroNode.visible = true;
        sa.graph.visible = false;
        machine.TryEnter(State.HeroHold);
      }
    }
  }

  /// <summary>
  /// Created on first entry, added to the hero layer and reused on later entries.
  /// </summary>
  public SkeletonAnimation sa { get; private set; }

  public override void DidEnter(State previousState)
  {
    base.DidEnter(previousState);
    if (sa == null)
    {
      sa = SkeletonAnimation_Init.getSkeletonAnimationGGraph("eft_skill_1");
      mainNode.heroLayer.AddChild(sa.graph);
    }
    // Subscribed on every entry and unsubscribed in WillExit, so only one handler is attached at a
    // time.
    sa.AnimationState.Event += this.AnimationEventGlobe;
    // Invincibility is counted up here and down in WillExit.
    hero.invincibleCount++;
    hero.heroData.triggerSkill();
    status = HeroSkillStatus.Anime;
  }
  private void AnimationEventGlobe(TrackEntry trackEntry, Spine.Event e)
  {
    if (e.Data.Name == "event.atk.trigger")
    {
      // Each active enemy that is assailable loses the hero's attack value. The cast assumes every
      // such unit is a Foe.
      foreach (Unit e2 in unitMgr.activeEnemies())
      {
        if (e2.assailable)
          (e2 as Foe).changeHealth(hero, -hero.heroData.attack, 0, 0, true, true);
      }
    }

    else if (e.Data.Name == "event.skill.appear")
    {
      hero.heroNode.visible = true;

    }
  }
  public override bool IsValidNextState(State nextState)
  {
    return nextState != null && (nextState.stateType == State.HeroHold || nextState.stateType == State.HeroOver);
  }

  public override void Update(float dt)
  {
    if (status == HeroSkillStatus.Anime)
    {
      _currentDelay += dt;
      if (_currentDelay >= _delay)
      {
        status = HeroSkillStatus.Over;
      }
    }

  }

  public override void WillExit(State nextState, bool disposed)
  {
    sa.AnimationState.Event -= AnimationEventGlobe;
    status = HeroSkillStatus.None;
    hero.invincibleCount--;
    // Leaving the skill state also resets the hero's energy.
    hero.resetEnergy();
    base.WillExit(nextState, disposed);
  }
}
/// <summary>
/// Base for hero states: caches the owning unit as a Hero in Init and clears it in Dispose.
/// </summary>
public abstract class HeroState : State
{

  // Accessors
  public Hero hero { get; protected set; }
  public override void Init(StateMachine machine)
  {
    base.Init(machine);
    hero = unit as Hero;
  }

  #region implemented abstract members of State

  public override void DidEnter(State previousState)
  {

  }

  public override void WillExit(State nextState, bool disposed)
  {

  }
  public override void Dispose()
  {
    hero = null;
    base.Dispose();
  }
  #endregion
}
/// <summary>
/// No behaviour of its own beyond PetState, and any next state is accepted.
/// </summary>
public class PetAppear : PetState
{
  // Attributes
  public override string stateType
  {
    get
    {
      return State.PetAppear;
    }
  }

  public override void DidEnter(State previousState)
  {
    base.DidEnter(previousState);
  }

  public override bool IsValidNextState(State nextState)
  {
    return true;
  }

  public override void Update(float dt)
  {

  }

  public override void WillExit(State nextState, bool disposed)
  {
    base.WillExit(nextState, disposed);
  }

}

public class PetAttack : PetState
{
  // Attributes
  public override string stateType
  {
    get
    {
      return State.PetAttack;
    }
  }

  public override void DidEnter(State previousState)
  {
    base.DidEnter(previousState);

  }

  public override bool IsValidNextState(State nextState)
  {
    return true;
  }

  public override void Update(float dt)
  {
  }

  public override void WillExit(State nextState, bool disposed)
  {
    base.WillExit(nextState, disposed);
  }

}

public class PetDeath : PetState
{
  // Attributes
  public override string stateType
  {
    get
    {
      return State.PetDeath;
    }
  }

  public override void DidEnter(State previousState)
  {
    base.DidEnter(previousState);
  }

  public override bool IsValidNextState(State nextState)
  {
    return true;
  }

  public override void Update(float dt)
  {

  }

  public override void WillExit(State nextState, bool disposed)
  {
    base.WillExit(nextState, disposed);
  }
}


/// <summary>
/// Follows the hero horizontally. The pet starts moving when it is far from its target spot and
/// stops when it is close.
/// </summary>
public class PetMove : PetState
{

  PetMoveStatus _status;
  // Attributes
  public override string stateType
  {
    get
    {
      return State.PetMove;
    }
  }
  PetMoveStatus status
  {
    get
    {
      return _status;
    }

    set
    {
      if (_status == value) return;
      _status = value;
    }
  }

  public override void DidEnter(State previousState)
  {
    base.DidEnter(previousState);
    status = PetMoveStatus.Prepare;
  }

  public override bool IsValidNextState(State nextState)
  {
    return true;
  }

  public override void Update(float dt)
  {
    // Dead zone in units. It keeps the pet from jittering around the target.
    float maxOffset = 20;
    Vector2 xy = moveTargetXY;

    if (_status == PetMoveStatus.Prepare)
    {
      // Starts moving only when the horizontal gap is above 20 units.
      if (Mathf.Abs(xy.x - petNode.x) > maxOffset)
      {
        status = PetMoveStatus.Move;
      }
    }
    else if (_status == PetMoveStatus.Move)
    {
      // Faces the target, then moves 1000 units per second in that direction. For example, a dt of
      // 0.016 gives 16 units. Only x changes here.
      petNode.scaleX = petNode.x < xy.x ? 1 : -1;
      petNode.xy += new Vector2(1000f * petNode.scaleX * dt, 0);
      // Stops once the gap is under 20 units and goes back to waiting.
      if (Mathf.Abs(xy.x - petNode.x) < maxOffset)
      {
        status = PetMoveStatus.Prepare;
      }
    }
  }

  public override void WillExit(State nextState, bool disposed)
  {
    base.WillExit(nextState, disposed);
  }

}

/// <summary>
/// Places the pet exactly on its follow point, faces it the way the hero faces and switches to
/// PetMove.
/// </summary>
public class PetPrepare : PetState
{
  // Attributes
  public override string stateType
  {
    get
    {
      return State.PetPrepare;
    }
  }

  public override void DidEnter(State previousState)
  {
    base.DidEnter(previousState);

    petNode.xy = moveTargetXY;
    petNode.scaleX = hero.isFaceRight ? 1 : -1;
    pet.stateMachine.TryEnter(State.PetMove);
  }

  public override bool IsValidNextState(State nextState)
  {
    return true;
  }

  public override void Update(float dt)
  {

  }

  public override void WillExit(State nextState, bool disposed)
  {
    base.WillExit(nextState, disposed);
  }

}

/// <summary>
/// Base for pet states: caches the Pet and its node in Init and fetches the hero from unitMgr on
/// each DidEnter.
/// </summary>
public abstract class PetState : State
{

  // Accessors
  public Pet pet { get; protected set; }

  public EducationUI.PetNode petNode { get; private set; }

  /// <summary>
  /// Set in DidEnter, so moveTargetXY can only be read after a pet state has been entered.
  /// </summary>
  public Hero hero { get; private set; }

  // Attributes

  public Vector2 moveTargetXY
  {
    get
    {
      Vector2 xy = hero.heroNode.xy;
      float w = hero.heroNode.width;
      float h = hero.heroNode.height;
      // The target is 1.2 node widths behind the hero's facing and 0.8 heights lower in y.
      // Example: hero at (500, 300), size 100×200, facing right gives (380, 140).
      Vector2 result = new Vector2(xy.x + w * (hero.isFaceRight ? -1 : 1) * 1.2f, xy.y - h * 0.8f);
      return result;
    }
  }
  public override void Init(StateMachine machine)
  {
    base.Init(machine);
    pet = unit as Pet;
    petNode = pet.petNode;
  }

  #region implemented abstract members of State

  public override void DidEnter(State previousState)
  {
    // Does not call base.DidEnter. It only refreshes the hero reference.
    hero = unitMgr.hero;
  }

  public override void WillExit(State nextState, bool disposed)
  {
  }

  #endregion
}

/// <summary>
/// Talent settings parsed from a config dictionary: the talents by id, the upgrade cost curve, a
/// fixed opening upgrade order and the overall level cap.
/// </summary>
public class TalentConfigRoot
{
  public Dictionary<int, TalentConfig> talentConfigs { get; private set; }

  public List<TalentConfig> talentList { get; private set; }

  public UnitBaseConfig cost { get; private set; }

  public List<int> sequence { get; private set; }

  public int maxLevel { get; private set; }

  public TalentConfigRoot() { }

  public TalentConfigRoot(Dictionary<string, object> config)
  {
    // Talents are keyed by id from the "list" entry, and talentList holds the same objects as a
    // list.
    talentConfigs = DictionaryConvert.objectDictValueByList<TalentConfig>(config, "list");
    talentList = DictionaryConvert.getValuesList(talentConfigs);
    cost = new UnitBaseConfig(DictionaryConvert.dictionaryValue<string, object>(config, "cost"), 4);
    sequence = DictionaryConvert.intListValue(config, "sequence");
    maxLevel = DictionaryConvert.intValue(config, "maxLevel");
  }

  public TalentConfig getConfig(int talentId)
  {
    return DictionaryConvert.objectValue(talentConfigs, talentId);
  }

  public double getCost(int level)
  {
    // The cost is the product of three factors. Example: base 10, extra 1.5 and a level factor of
    // 2 give 30.
    double value = this.cost.baseValue * this.cost.baseExtra * this.cost.getExtraValue(level);
    return value;
  }
}

/// <summary>
/// One talent: its text, pick weight, per-talent level cap and value parameters.
/// </summary>
public class TalentConfig : NSConfigObject
{
  public string title { get; private set; }
  public string desc { get; private set; }
  public int weight { get; private set; }

  public int maxLevel { get; private set; }

  public double baseValue { get; private set; }

  public List<double> baseExtra { get; private set; }

  public double extraValue { get; private set; }

  public int extraCount { get; private set; }

  public int iconId { get; private set; }

  public override void initialize(Dictionary<string, object> parameters)
  {
    base.initialize(parameters);
    id = DictionaryConvert.intValue(parameters, "id");
    title = DictionaryConvert.stringValue(parameters, "title");
    desc = DictionaryConvert.stringValue(parameters, "desc");
    weight = DictionaryConvert.intValue(parameters, "weight");
    maxLevel = DictionaryConvert.intValue(parameters, "maxLevel");
    baseValue = DictionaryConvert.doubleValue(parameters, "base");
    baseExtra = DictionaryConvert.doubleListValue(parameters, "baseExtra");
    // baseExtra may be given as a list or as a single number. An empty list is filled with the
    // scalar reading of the same key.
    if (baseExtra.Count == 0)
    {
      baseExtra.Add(DictionaryConvert.doubleValue(parameters, "baseExtra"));
    }
    extraValue = DictionaryConvert.doubleValue(parameters, "extra");
    extraCount = DictionaryConvert.intValue(parameters, "extraCount");
    iconId = DictionaryConvert.intValue(parameters, "iconId");
  }
}
public class TalentType
{
  public const int HPId = 1;

  public const int ATKId = 2;

  public const int ReduceDamageId = 3;

  public const int RecoveryId = 4;

  public const int ChooseBookId = 5;
}
/// <summary>
/// Per-user talent levels, plus a global upgrade count that drives the cost, the overall level and
/// the choice of the next talent.
/// </summary>
public class TalentDataRoot : UnitSimpleData<TalentConfigRoot>
{
  /// <summary>
  /// Total number of upgrades. The overall level is this count plus one.
  /// </summary>
  public int upgradeCount { get; private set; }

  public List<TalentData> talentDataList;

  public Dictionary<int, TalentData> talentDatas;

  public double cost
  {
    get
    {
      return config.getCost(upgradeCount);
    }
  }

  public bool canUpgrade { get; private set; }

  public int level
  {
    get
    {
      return upgradeCount + 1;
    }
  }

  public bool isMaxLevel
  {
    // Compares the overall level, not any single talent's level, with the config's cap.
    get { return level >= config.maxLevel; }
  }

  public override void initialize()
  {
    base.initialize();
    talentDataList = new List<TalentData>();
    talentDatas = new Dictionary<int, TalentData>();
  }

  protected override void reloadDataByData(Dictionary<string, object> parameters)
  {
    base.reloadDataByData(parameters);
    upgradeCount = DictionaryConvert.intValue(parameters, "upgradeCount");
    // After loading, every configured talent has an entry. The list is sorted by id, so the
    // weighted pick walks talents in a fixed order.
    loadUserData(parameters, "list", talentDatas, config.talentConfigs);
    talentDataList = DictionaryConvert.getValuesList(talentDatas);
    talentDataList.Sort((x, y) =>
    {
      return x.id.CompareTo(y.id);
    });
    updateStatus();
  }

  private void updateStatus()
  {

    // True only when at least one talent is below its own cap and the overall level is below the
    // global cap.
    canUpgrade = false;
    foreach (var item in talentDataList)
    {
      if (!item.isMaxLevel)
      {
        canUpgrade = true;
        break;
      }
    }
    canUpgrade &= !isMaxLevel;
  }

  public TalentData getTalentDataById(int talentId)
  {
    // Dictionary indexer, so an id with no entry throws. loadUserData adds an entry for every
    // configured talent.
    return this.talentDatas[talentId];
  }

  public override Dictionary<string, object> toCacheData()
  {
    // Refreshes each talent's cache before writing the count and returning the base cache.
    foreach (var kvp in talentDatas)
    {
      kvp.Value.toCacheData();
    }
    cacheData["upgradeCount"] = upgradeCount;
    return base.toCacheData();
  }

  public void upgradeLevel(TalentData data, int lv = 1)
  {
    // The count always increases, even if Math.Min leaves a capped talent's level unchanged.
    upgradeCount++;
    data.level = Math.Min(data.config.maxLevel, data.level + lv);
    updateStatus();
  }

  public void updateUpgradeCount(int upgradeCount)
  {
    // Only sets the count. canUpgrade is not recomputed here.
    this.upgradeCount = upgradeCount;
  }

  public TalentData getUpgradeData()
  {
    return getUpgradeByCount(upgradeCount);
  }

  public TalentData getUpgradeByCount(int count)
  {
    // The first sequence.Count upgrades follow the fixed order. Example: with sequence [1, 2, 1],
    // count 2 picks talent 1.
    if (count < config.sequence.Count)
    {
      int talentId = config.sequence[count];
      return this.getTalentDataById(talentId);
    }
    else
    {
      // After the fixed order, the pick is weighted over talents below their cap. Example: weights
      // 3 and 5 with r = 4 give 4-3 = 1, then 1-5 = -4, so the second talent is chosen. If every
      // talent is capped, the result is null.
      int W = 0;
      foreach (TalentData item in talentDataList)
      {
        if (!item.isMaxLevel) W += item.config.weight;
      }
      int r = IntConvert.toCCRandomIndex(W);
      TalentData resultData = null;
      foreach (TalentData item in talentDataList)
      {
        if (item.isMaxLevel)
          continue;
        r -= item.config.weight;
        if (r <= 0)
        {
          resultData = item;
          break;
        }
      }
      return resultData;
    }
  }

  void loadUserData(Dictionary<string, object> parameters, string key, Dictionary<int, TalentData> cds, Dictionary<int, TalentConfig> ccs)
  {
    Dictionary<string, object> bookDict = DictionaryConvert.dictionaryValue<string, object>(parameters, key);
    if (bookDict != null)
    {
      foreach (var kvp in bookDict)
      {
        TalentConfig tc;
        // Saved entries whose id is missing from the config are skipped.
        if (!ccs.TryGetValue(ObjectConvert.toInt(kvp.Key), out tc)) continue;
        TalentData data = new TalentData();
        data.reloadByData(ObjectConvert.toDictionary(kvp.Value), tc);
        cds[data.id] = data;
      }
    }
    foreach (var kvp in ccs)
    {
      TalentData data = null;
      // Configured talents with no saved data get a fresh entry built from config alone.
      if (!cds.TryGetValue(kvp.Key, out data))
      {
        data = new TalentData();
        data.reloadByConfig(kvp.Value);
        cds[data.id] = data;
      }
    }
    // Writes the merged set back into cacheData under the same key.
    cacheUserData(key, cds);
  }

  public void cacheUserData(string key, Dictionary<int, TalentData> cds)
  {
    Dictionary<string, object> dict = new Dictionary<string, object>();
    foreach (var kvp in cds)
    {
      // Ids are stored as string keys, matching the form in which they were read.
      dict[kvp.Key.ToString()] = kvp.Value.toCacheData();
    }
    cacheData[key] = dict;
  }
}
