/*
 * Maps an item type name to its body prefab.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace QuadeVo.AtoB
{
    [Serializable]
    public class ItemsBodies
    {
        [SerializeField] private List<ItemsBody> Bodies = null;

        public GameObject GetBody(String name)
        {
            // Names must match exactly; with duplicate names the first entry wins, and an unknown
            // name gives null.
            var body = Bodies.Find(x => x.Name == name);
            return body == null ? null : body.Body;
        }
    }
}
