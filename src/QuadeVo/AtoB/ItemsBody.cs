/*
 * Holds one serialized name-to-prefab pair that ItemsBodies.GetBody searches by Name.
 */
using System;
using UnityEngine;

namespace QuadeVo.AtoB
{
    [Serializable]
    public class ItemsBody
    {
        public string Name;
        public GameObject Body;
    }
}
