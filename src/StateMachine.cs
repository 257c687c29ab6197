/*
 * Finite state machine that drives one agent through states keyed by a behavior value, plus an
 * optional global state that runs alongside the current one. RegisterState stores each state under
 * its key and links it back to this machine; ChangeState looks the key up, exits the old state and
 * enters the new one. The owner must call Update itself, which ticks the global state before the
 * current one.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Utils.FSM;
using UnityEngine;


public class StateMachine<TAgent, TBehavior> 
    where TAgent : MonoBehaviour
{
    private readonly Dictionary<TBehavior, State<TAgent, TBehavior>> _stateMapping = new Dictionary<TBehavior, State<TAgent, TBehavior>>();
    
    private State<TAgent, TBehavior> _globalState;
    private State<TAgent, TBehavior> _currentState;
    
    public TBehavior CurrentStateType { get; private set; }
    public TAgent Agent { get; private set; }

    public StateMachine(TAgent agent)
    {
        Agent = agent;
    }
    
    public void RegisterState(TBehavior behavior, State<TAgent, TBehavior> state)
    {
        // Each key maps to one state; registering a key twice throws instead of replacing.
        if (_stateMapping.ContainsKey(behavior))
        {
            throw new Exception(string.Format("Behavior '{0}' already mapped.", behavior));
        }

        _stateMapping.Add(behavior, state);
        state.SetOwningStateMachine(this);
    }

    public void SetGlobalState(State<TAgent, TBehavior> newState)
    {
        if(newState == null)
            return;
        
        newState.SetOwningStateMachine(this);
        // The global state is kept outside the key map, so it is linked here and swapped with the
        // same exit-then-enter order.
        ChangeState(ref _globalState, newState);
    }

    /// <summary>
    /// Makes the state registered for behavior current; an unregistered one leaves no current
    /// state.
    /// </summary>
    public void ChangeState(TBehavior behavior)
    {
        // The key is recorded even when no state is registered for it. Changing to the current key
        // exits and re-enters that state.
        CurrentStateType = behavior;
        ChangeState(ref _currentState, FindStateByBehavior(behavior));
    }

    private void ChangeState(ref State<TAgent, TBehavior> currentState, State<TAgent, TBehavior> newState)
    {
        // The old state exits before the new one is assigned and entered, so Exit and Enter never
        // overlap.
        if (currentState != null)
        {
            currentState.Exit();
        }

        currentState = newState;

        if (currentState != null)
        {
            currentState.Enter();
        }
    }

    private State<TAgent, TBehavior> FindStateByBehavior(TBehavior behavior)
    {
        if (!_stateMapping.TryGetValue(behavior, out var result))
        {
            return null;
        }

        return result;
    }

    public void Update()
    {
        if (_globalState != null)
        {
            _globalState.Update();
        }

        if (_currentState != null)
        {
            _currentState.Update();
        }
    }
}
