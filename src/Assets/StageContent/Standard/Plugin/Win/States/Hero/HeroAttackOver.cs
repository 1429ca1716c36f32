/*
 * Waits out the remainder of the attack animation that HeroAttack left in hero.currentAttackDelay,
 * then requests HeroHold. On exit it stops the weapon sound for the current animation index if
 * that sound is flagged stopWhenExit. This pairs with HeroAttack, which leaves such sounds playing
 * when it hands over to this state.
 */
using FairyGUI;
using UnityEngine;

public enum HeroAttackOverStatus
{
    None,
    Anime,
    Over
}

// 攻击
public class HeroAttackOver : HeroState
{
    public float _currentDelay;
    public float _delay;
    private HeroAttackOverStatus _status;

    public override string stateType { get { return State.HeroAttackOver; } }
    public WeaponUIData weaponData { get; protected set; }
    public WeaponSoundConfig sound { get; protected set; }
    public HeroAttackOverStatus status
    {
        get
        {
            return _status;
        }
        set
        {
            if (_status == value)
            {
                return;
            }

            _currentDelay = 0;
            _status = value;
            if (_status == HeroAttackOverStatus.Anime)
            {
                // currentAttackDelay is the animation length minus aniDelay, so a zero or negative
                // value ends this state on the first Update.
                _delay = hero.currentAttackDelay;
            }
            else if (_status == HeroAttackOverStatus.Over)
            {
                machine.TryEnter(State.HeroHold);
            }
        }
    }

    public override void DidEnter(State previousState)
    {
        base.DidEnter(previousState);

        weaponData = hero.heroData.weaponData;
        // Looked up again by index rather than taken from HeroAttack, which clears its own sound
        // on exit.
        sound = DictionaryConvert.objectValue<int, WeaponSoundConfig>(weaponData.config.sounds, hero.atkAniIndex);

        status = HeroAttackOverStatus.Anime;
    }

    public override bool IsValidNextState(State nextState)
    {
        // Every next state is accepted, null included, so anything may interrupt the recovery.
        return true;
    }

    public override void Update(float dt)
    {
        if (status == HeroAttackOverStatus.Anime)
        {
            _currentDelay += dt;
            if (_currentDelay >= _delay)
            {
                status = HeroAttackOverStatus.Over;
            }
        }
    }

    public override void WillExit(State nextState, bool disposed)
    {
        if (sound != null && sound.stopWhenExit)
        {
            GameSoundManager.stopSFX(sound.sound);
        }
        sound = null;
        status = HeroAttackOverStatus.None;
        hero.checkAniChanged();
        base.WillExit(nextState, disposed);
    }
}
