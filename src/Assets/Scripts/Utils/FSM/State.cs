using UnityEngine;

namespace Assets.Scripts.Utils.FSM
{
    /// <summary>
    /// One state of a StateMachine; the machine binds it when the state is registered or set as
    /// the global state, and calls Enter, Update and Exit.
    /// </summary>
    public abstract class State<TAgent, TBehavior> where TAgent : MonoBehaviour
    {
        protected StateMachine<TAgent, TBehavior> StateMachine { get; private set; }

        public void SetOwningStateMachine(StateMachine<TAgent, TBehavior> stateMachine)
        {
            StateMachine = stateMachine;
        }

        public virtual void Enter()
        {
        }

        public virtual void Exit()
        {
        }

        public virtual void Update()
        {
        }
    }
}
