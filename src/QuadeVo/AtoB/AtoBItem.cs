using Assets.Scripts.Utils;
using UnityEngine;

namespace QuadeVo.AtoB
{
    /// <summary>
    /// Pooled visual that flies along a segment; its body comes from a prefab under BodyHolder.
    /// </summary>
    public class AtoBItem : PoolableMonoBehaviour<AtoBItem>
    {
        public Transform RotationOffset;
        public Transform BodyHolder;

        private GameObject _bodyPrefab;

        /// <summary>
        /// The body is built again only when the prefab differs from the last one, so a reused
        /// item keeps its body for the same type and swaps it for another.
        /// </summary>
        public void InitBody(GameObject prefab)
        {
            if (_bodyPrefab == prefab)
                return;

            _bodyPrefab = prefab;
            
            ClearHolder();
            Instantiate(prefab, BodyHolder.position, BodyHolder.rotation, BodyHolder);
        } 
        
        private void ClearHolder()
        {
            for (int i = BodyHolder.childCount - 1; i >= 0; i--)
            {
                Destroy(BodyHolder.GetChild(i).gameObject);
            }
        }

        protected override void ResetObject()
        {

        }
    }
}
