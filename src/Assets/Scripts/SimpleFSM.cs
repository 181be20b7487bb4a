/*
 * Generic enum-keyed state machine whose states are built with AddState, each holding UnityEvents
 * for enter, update and exit. SetState runs the old state's exit, records it as previous, then
 * runs the new state's enter. The class is not a MonoBehaviour, so onUpdate fires only when the
 * owner calls Update. With requireInitialization on, SetState does nothing until Initialize has
 * run.
 */
using UnityEngine;
using UnityEngine.Events;
using System;
using System.Collections.Generic;

public abstract class SimpleFSM <StateEnumType, StateClass> where StateEnumType : struct, IConvertible, IComparable, IFormattable where StateClass : SimpleState<StateEnumType>, new() {
    /// <summary>
    /// Starts at the enum's default value with no state class, so a first SetState to that value is
    /// ignored unless forceSet is true.
    /// </summary>
    public StateEnumType currentState = default(StateEnumType); 
    public StateEnumType previousState = default(StateEnumType);
    [NonSerialized]
    public StateClass currentStateClass = null;
    [NonSerialized]
    public StateClass previousStateClass = null;

    public List<StateClass> states = new List<StateClass>();

    public bool requireInitialization = true;
    bool _wasInit = false;
    public bool wasInit => _wasInit;

    /// <summary>
    /// composeFSM runs only on the first call; a call with null still marks the machine
    /// initialized.
    /// </summary>
    public void Initialize(Action composeFSM = null){
        if (!_wasInit && composeFSM != null){
            composeFSM();
        }
        _wasInit = true;
    }

    public StateClass GetState(StateEnumType stateType){
        StateClass state = null;
        for (int i = 0; i < states.Count; i++){
            state = states[i];
            if (state.stateType.Equals(stateType)){
                return state;
            }
        }
        return null;
    }

    /// <summary>
    /// A second AddState for an existing stateType is ignored along with its callbacks, so
    /// listeners cannot be added to a state this way.
    /// </summary>
    public void AddState(StateEnumType stateType, UnityAction onEnter, UnityAction onUpdate = null, UnityAction onExit = null){
        StateClass state = GetState(stateType);
        if (state != null){
            return;
        }
        state = new StateClass();
        state.stateType = stateType;
        state.Name = stateType.ToString();

        if (state.onEnter == null){
            state.onEnter = new UnityEvent();
        }
        if (state.onUpdate == null){
            state.onUpdate = new UnityEvent();   
        }
        if (state.onExit == null){
            state.onExit = new UnityEvent();
        }

        if (onEnter != null){
            state.onEnter.AddListener(onEnter);
        }
        if (onUpdate != null){
            state.onUpdate.AddListener(onUpdate);
        }
        if (onExit != null){
            state.onExit.AddListener(onExit);
        }

        states.Add(state);
    }

    public void SetState(StateEnumType newState, bool forceSet = false){
        if (!wasInit && requireInitialization){
            return;
        }
            
        // forceSet re-runs exit and enter on the current state, and previousState then equals
        // currentState.
        if (currentState.Equals(newState) && !forceSet){
            return;
        }

        if (currentStateClass != null && currentStateClass.onExit != null){
            currentStateClass.onExit.Invoke();
        }

        previousStateClass = currentStateClass;
        previousState = currentState;

        // An unregistered newState still becomes currentState with no class, so no onEnter runs
        // and Update and the next exit do nothing.
        StateClass newStateClass = GetState(newState);    
        currentState = newState;
        currentStateClass = newStateClass;

        if (newStateClass != null && currentStateClass.onEnter != null){
            currentStateClass.onEnter.Invoke();
        } 
    }

    public void Update(){
        if (currentStateClass != null && currentStateClass.onUpdate != null){
            currentStateClass.onUpdate.Invoke();
        }
    }
}


[System.Serializable]
public abstract class SimpleState<StateEnumType> where StateEnumType : struct, IConvertible, IComparable, IFormattable{
        public string Name;
        public StateEnumType stateType;       
        public UnityEvent onEnter;
        public UnityEvent onUpdate;
        public UnityEvent onExit;
}
