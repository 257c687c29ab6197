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

        private bool _isInit;

        /// <summary>
        /// The body is built only once per instance. ResetObject leaves _isInit set, so a reused
        /// item keeps its first body even when given another prefab.
        /// </summary>
        public void InitBody(GameObject prefab)
        {
            if (_isInit)
                return;

            _isInit = true;
            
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
