/*
 * Supplies AtoB items from an object pool rather than creating and destroying them each time.
 */
using Assets.Scripts.Utils.ObjectPool;
using UnityEngine;

namespace QuadeVo.AtoB
{
    public class PooledAtoBFxController : AtoBFxController
    {
        protected override AtoBItem CreateItem(AtoBItem itemBasePrefab, Vector3 startPosition, string type)
        {
            // An unknown type returns null before anything is taken from the pool.
            var prefab = _bodies.GetBody(type);
            if (prefab == null)
                return null;
            
            var item = ObjectPool<AtoBItem>.GetOrCreatePool(itemBasePrefab, 0, 0, false, transform).Get();
            // A reused item still holds its last transform, so position, rotation and scale are
            // reset before InitBody keeps or swaps its body.
            item.transform.position = startPosition;
            item.transform.rotation = Quaternion.identity;
            item.transform.localScale = Vector3.one;
            item.InitBody(prefab);

            return item;
        }

        protected override void ReleaseItem(AtoBItem item)
        {
            item.Recycle();
        }
    }
}
