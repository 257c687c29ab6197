/*
 * Spawns a batch of items that travel along a Bezier segment from point A to point B, and returns
 * them when their run ends or is stopped. StartAtoB builds the items through GetItems and
 * CreateItem and records them in _allItems. It then hands them to
 * AnimationUtils.StartAnimationProcesses as a coroutine, with ReleaseItem as the return callback
 * for each item. ReleaseItem removes items from _allItems, so the list holds only items that have
 * not yet been released. Items come from the pool when one is assigned; otherwise they are
 * instantiated and later destroyed.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;
using Game.Core;

namespace QuadeVo.AtoB
{

    public class AtoBFxController : MonoBehaviour
    {

        [SerializeField]
        public Example AtoB;

        [SerializeField]
        private Camera _mainCamera;

        [SerializeField]
        private float _distanceFromCamera = 5f;

        [SerializeField]
        protected ItemsBodies _bodies;
        /// <summary>
        /// Holds items handed out by StartAtoB and not yet released; several overlapping runs share
        /// this one list.
        /// </summary>
        private List<AtoBItem> _allItems = new List<AtoBItem>();
        [SerializeField]
        private AtoBItem _itemBasePrefab;
        [SerializeField]
        private ObjectPool _poolItem;
        public Camera MainCamera { get => _mainCamera; }
        public float DistanceFromCamera { get => _distanceFromCamera; }

        private void Update()
        {
            // Each Space press starts another run through Example, on top of any run still
            // playing.
            if (Input.GetKeyDown(KeyCode.Space))
            {
                AtoB.StartFx();
            }
        }

        void Start()
        {
            AtoB.StartFx();
        }

        public void StartAtoB(int count, string type, BezierSegment segment, MotionData motionData, bool reverse = false, Action onCompleteItem = null, Action onCompleteAllItems = null)
        {
            AtoBItem[] items = GetItems(count, type, segment.PointA.Point, _itemBasePrefab);
            _allItems.AddRange(items.ToList());

            // ReleaseItem is passed in so the animation returns each item through the same path
            // that StopAtoB uses.
            StartCoroutine(AnimationUtils.StartAnimationProcesses(items, segment, motionData, this, ReleaseItem, reverse, onCompleteItem, onCompleteAllItems));
        }

        public void StopAtoB()
        {
            // Coroutines stop first, so no running animation calls ReleaseItem while the loop
            // below releases items.
            StopAllCoroutines();
            // The copy is needed because ReleaseItem removes entries from _allItems, and changing
            // a List inside a foreach over it would throw.
            var list = _allItems.ToArray();
            foreach (AtoBItem item in list)
            {
                // This check skips entries whose objects Unity has already destroyed, and null
                // entries stored for a type with no body.
                if (item != null)
                {
                    ReleaseItem(item);
                }
            }
        }

        private AtoBItem[] GetItems(int count, string type, Vector3 pos, AtoBItem itemBasePrefab)
        {
            List<AtoBItem> items = new List<AtoBItem>();

            for (int i = 0; i < count; i++)
            {
                var item = CreateItem(itemBasePrefab, pos, type); 
                // Items start inactive at point A; an unknown type gives null, which the run skips.
                if (item != null)
                    item.gameObject.SetActive(false);
                items.Add(item);
            }

            return items.ToArray();
        }
        
        protected virtual AtoBItem CreateItem(AtoBItem itemBasePrefab, Vector3 startPosition, string type)
        {
            GameObject currentBody = _bodies.GetBody(type);
            if (currentBody == null)
                return null;

            GameObject item = null;

        
            if (_poolItem == null)
            {
                item = Instantiate(itemBasePrefab.gameObject, startPosition, Quaternion.identity);
            }
            else
            {
                item = _poolItem.GetObject();
            }
            
            // Scale is reset so a reused object starts at unit scale, whatever a previous run left
            // it at.
            item.transform.localScale = Vector3.one;
            AtoBItem itemBody = item.GetComponent<AtoBItem>();
            if (itemBody != null)
            {
                itemBody.InitBody(currentBody);
            }
            return itemBody;
        }

        protected virtual void ReleaseItem(AtoBItem item)
        {
            // Remove returns false without error when the item is already gone from the list.
            _allItems.Remove(item);

            // Each branch tests the same _poolItem field that CreateItem tested, so objects go
            // back the way they came.
            if (_poolItem == null)
                Destroy(item.gameObject);
            else
                _poolItem.ReturnObject(item.gameObject);
        }
    }
}
