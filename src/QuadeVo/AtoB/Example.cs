/*
 * Configures one point-A-to-point-B run in the inspector and starts it on the controller. The
 * Bezier segment is rebuilt from the two point inputs and the chosen camera whenever a point
 * changes, and again just before every start. The segment therefore follows points that moved
 * since the last call. When all items finish, the controller calls OnCompleteAllItems, which fires
 * the optional animator trigger.
 */
using DG.Tweening;
using UnityEngine;

namespace QuadeVo.AtoB
{
    public class Example : MonoBehaviour
    {

        [SerializeField]
        private BodyType _type;

        [SerializeField]
        private int Count;

        [SerializeField]
        private MotionPresetScriptable _motionPreset;

        [SerializeField]
        private BesierPointInput _inputPointA;

        [SerializeField]
        private BesierPointInput _inputPointB;

        [SerializeField]
        private bool _reverse;

        [SerializeField]
        private Animator _anim;

        [SerializeField]
        private string _trigger;

        [SerializeField]
        private AtoBFxController _controller;

        [SerializeField]
        private Camera overrideCamera;

        /// <summary>
        /// Holds the cached result of AtoBUtiles.CalculateSegment; only SetSegment writes it.
        /// </summary>
        private BezierSegment _segment;

        [SerializeField] 
        private string _followLayer;
        

        void Start()
        {
            // A non-empty follow layer retargets point B to the object tagged Coins, which serves
            // as both point and tangent; the layer string is read nowhere else.
            if (!string.IsNullOrEmpty(_followLayer))
            {
                var coins = GameObject.FindGameObjectWithTag("Coins").transform;
                SetPointB(new BesierPointInput() {Point = coins, Tangent = coins});
            }


            SetSegment();
        }

        private void SetSegment()
        {
            // overrideCamera takes precedence over the controller's camera, but the distance
            // always comes from the controller.
            _segment = AtoBUtiles.CalculateSegment(_inputPointA, _inputPointB, overrideCamera == null ? _controller.MainCamera : overrideCamera, _controller.DistanceFromCamera);
        }

        public void SetPointA(BesierPointInput pointA)
        {
            _inputPointA = pointA;
            SetSegment();
        }
        public void SetPointB(BesierPointInput pointB)
        {
            _inputPointB = pointB;
            SetSegment();
        }

        public void StartFx()
        {
            SetSegment();
            // The body type enum is passed by its name, so that name has to be a key that the
            // controller's body lookup accepts.
            _controller.StartAtoB(Count, _type.ToString(), _segment, _motionPreset.Data, _reverse, OnCompleteItem, OnCompleteAllItems);
        }

        public void OnCompleteItem()
        {

        }

        public void OnCompleteAllItems()
        {
            if (_anim != null)
            {
                _anim.SetTrigger(_trigger);
            }
        }
    }
}
