/*
 * Wraps MotionData so motion settings can be saved and created as an asset.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "MotionPreset", menuName = "A to B/Create Motion Preset", order = 1)]
public class MotionPresetScriptable : ScriptableObject
{
    public MotionData Data;
}
