/*
 * Spawns floating text by taking pooled TextParticle instances and running each one's Emit
 * coroutine on this component.
 */
using Assets._3rd_Party.MideRel.UI;
using UnityEngine;

using Assets.Scripts.Utils.ObjectPool;

public class TextParticleSystem : MonoBehaviour
{
    [SerializeField]
    private TextParticle _textPrefab;

    private ObjectPool<TextParticle> _textPool;

    private void Start()
    {
        _textPool = ObjectPool<TextParticle>.GetOrCreatePool(_textPrefab, 0, 0, true, null);
    }
    
    /// <summary>
    /// Start must run before this is called, because _textPool is only assigned there.
    /// </summary>
    public void Emit(Vector3 position, string text, Vector3 velocity, float lifetime, bool billboard = true)
    {
        var textObject = _textPool.Get();
        StartCoroutine(textObject.Emit(text, position, velocity, lifetime, billboard));
    }
    
}
