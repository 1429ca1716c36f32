/*
 * Keeps one instance per state name for a unit and switches between them in a deferred way.
 * TryEnter checks the current state and any queued state but only records the target, and the next
 * update applies that target before ticking. Begin skips those checks and switches at once.
 * Pausing stops ticking but not queued switches. push exits the current state and keeps the
 * instances for reuse. Dispose exits with disposed set, disposes every state and empties the
 * table.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 单位状态机: 状态按类名反射创建; TryEnter 记下下一个状态(nextState), 在下一次 update 时切换
/// </summary>
public class StateMachine
{
    public Unit unit { get; private set; }
    public State currentState { get; private set; }
    public State nextState { get; private set; }
    public bool paused { get; set; }

    public event Action<State> changeStateEvent;

    private Dictionary<string, State> _states;
    private string _defaultStateType;

    public StateMachine(Unit unit)
    {
        this.unit = unit;
        _states = new Dictionary<string, State>();
    }

    /// <summary>
    /// 重新创建状态, defaultStateType 为 Begin 时进入的状态
    /// </summary>
    public void Reload(string[] stateTypes, string defaultStateType)
    {
        // Disposing first makes the old current state exit and drops the old instances before new
        // ones are built.
        Dispose();
        foreach (var stateType in stateTypes)
        {
            if (_states.ContainsKey(stateType))
                continue;
            // An unresolvable name makes CreateInstance throw. A resolved type that is not a State
            // gives null here, and Init then throws.
            State state = Activator.CreateInstance(Type.GetType(stateType)) as State;
            _states[stateType] = state;
            state.Init(this);
        }
        _defaultStateType = defaultStateType;
    }

    public State getState(string stateType)
    {
        State state = null;
        // A null name returns null without a lookup, because Dictionary.TryGetValue throws on a
        // null key.
        if (stateType != null)
            _states.TryGetValue(stateType, out state);
        return state;
    }

    /// <summary>
    /// 直接进入初始状态 (stateType 为空时进入默认状态)
    /// </summary>
    public void Begin(string stateType = null)
    {
        nextState = null;
        // This bypasses canEnterState. An unknown name exits the current state and leaves the
        // machine with none.
        changeState(getState(stateType ?? _defaultStateType));
    }

    public bool CanEnterState(string stateType)
    {
        return canEnterState(getState(stateType));
    }

    public bool TryEnter(string stateType)
    {
        State state = getState(stateType);
        if (!canEnterState(state))
            return false;
        // Overwrites any earlier queued state, so when several calls succeed in one frame the last
        // one wins.
        nextState = state;
        return true;
    }

    public void update(float dt)
    {
        if (nextState != null)
        {
            State state = nextState;
            // Cleared before switching so that a TryEnter made inside WillExit or DidEnter stays
            // queued for the next update instead of being wiped.
            nextState = null;
            changeState(state);
        }
        if (paused || currentState == null)
            return;
        currentState.Update(dt);
    }

    /// <summary>
    /// 单位回收: 退出当前状态
    /// </summary>
    public void push()
    {
        nextState = null;
        if (currentState == null)
            return;
        State state = currentState;
        currentState = null;
        state.WillExit(null, false);
    }

    public void Dispose()
    {
        nextState = null;
        if (currentState != null)
        {
            State state = currentState;
            currentState = null;
            state.WillExit(null, true);
        }
        foreach (var pair in _states)
        {
            pair.Value.Dispose();
        }
        _states.Clear();
    }

    private bool canEnterState(State state)
    {
        if (state == null)
            return false;
        if (currentState != null && !currentState.IsValidNextState(state))
            return false;
        if (nextState != null && !nextState.IsValidNextStateWhenNext(state))
            return false;
        return true;
    }

    private void changeState(State state)
    {
        State previousState = currentState;
        if (previousState != null)
            previousState.WillExit(state, false);
        currentState = state;
        if (state == null)
            return;
        state.DidEnter(previousState);
        changeStateEvent?.Invoke(state);
    }
}
