using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;


namespace Game.Core
{
    /// <summary>
    /// The press animation plays before onClick fires. The gameObject needs an Animator with a
    /// "Pressed" trigger.
    /// </summary>
    public class AnimatedButton : UIBehaviour, IPointerClickHandler // required interface when using the OnPointerClick method.
    {
        [SerializeField]
       
        private ButtonClickedEvent m_onClick = new ButtonClickedEvent();
        public bool interactable = true;
        private bool processingPress;
        private Animator animator;
        public ButtonClickedEvent onClick
        {
            get { return m_onClick; }
            set { m_onClick = value; }
        }
        protected override void Start()
        {
            base.Start();
            animator = GetComponent<Animator>();
        }
        // Hiding the button stops the pending click, so the next tap must not be blocked by it.
        protected override void OnDisable()
        {
            base.OnDisable();
            processingPress = false;
        }
        // Do this when the mouse is clicked over the selectable object this script is attached to.
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || interactable == false) // Only a left mouse button click on an interactable button counts.
                return; // Ignore the click otherwise.

            // processingPress blocks repeat taps until the delayed invoke finishes or the button is
            // hidden, so a fast double tap fires onClick once.
            if (!processingPress) {
                processingPress = true;
                Press();
            }
        }
        private void Press()
        {
            if (!IsActive())
                return;

            animator.SetTrigger("Pressed");
            StartCoroutine(InvokeOnClickAction());
        }
        private IEnumerator InvokeOnClickAction()
        {
            // Listeners run 0.1 s after the tap, and the flag clears only after they return.
            yield return new WaitForSeconds(0.1f);
            m_onClick.Invoke();
            processingPress = false;
        }
        [System.Serializable]
        public class ButtonClickedEvent : UnityEvent { }
    }
}
