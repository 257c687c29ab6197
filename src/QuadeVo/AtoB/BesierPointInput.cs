/*
 * Holds the scene references for one curve end; a non-null Canvas makes PreparePoint treat Point
 * as a UI element.
 */
using System;
using Assets.Scripts.Utils;
using UnityEngine;

namespace QuadeVo.AtoB
{
    [Serializable]
    public class BesierPointInput
    {
        public Transform Point;
        public Transform Tangent;
        public Canvas Canvas;
    }
}
