/*
 * Plays a coin fly effect along a Bezier path between two points, using the scene's
 * AtoBFxController. Start looks up the controller, builds the segment once from the chosen camera
 * and starts the effect; StartFx replays it along the same segment.
 */
using QuadeVo.AtoB;
using UnityEngine;

public class CoinsCollect : MonoBehaviour
{
    [SerializeField] BodyType _type;
    [SerializeField] int Count;
    [SerializeField] MotionPresetScriptable _motionPreset;

    [SerializeField] BesierPointInput _inputPointA,
        _inputPointB;

    [SerializeField] bool _reverse;

    [SerializeField] Animator _anim;
    [SerializeField] string _trigger;
    [SerializeField] AtoBFxController _controller;
    [SerializeField] Camera overrideCamera;

    BezierSegment _segment;

    void Start()
    {
        _controller = FindObjectOfType<AtoBFxController>();
        _segment = AtoBUtiles.CalculateSegment(_inputPointA, _inputPointB, overrideCamera == null ? _controller.MainCamera : overrideCamera, _controller.DistanceFromCamera);
        StartFx();
    }

    public void StartFx()
    {
        _controller.StartAtoB(Count, _type.ToString(), _segment, _motionPreset.Data, _reverse, OnCompleteItem, OnCompleteAllItems);
    }

    public void OnCompleteItem()
    {
    }

    private void Update()
    {
        // GetKey is true on every frame the key is held, so holding Space starts a new burst each
        // frame.
        if (Input.GetKey(KeyCode.Space))
        {
            StartFx();
        }
    }

    public void OnCompleteAllItems()
    {
        if (_anim != null)
        {
            _anim.SetTrigger(_trigger);
        }
    }
}
