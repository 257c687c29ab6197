using System;
using UnityEngine;

namespace Assets._3rd_Party.MideRel.External_Utils
{
    /// <summary>
    /// Utility extension methods for Transforms.
    /// </summary>
    public static class TransformExtensions
    {
        /// <summary>
        /// Performs function for each child of given transform.
        /// </summary>
        /// <param name="transform">Transform to process.</param>
        /// <param name="childAction">Action to perform for each child.</param>
        /// <param name="fullRecursion">If true, the action will be performed for specified transform children, and also for their children and so on.</param>
        public static void ForEachChild(this Transform transform, Action<Transform> childAction, bool fullRecursion)
        {
            // The walk is depth-first in pre-order; for A with children B (which holds C) and D,
            // the order is B, C, D.
            for (int i = 0; i < transform.childCount; i++)
            {
                var childTransform = transform.GetChild(i);
                // The action must not add or remove children of this transform, since that shifts
                // the indices still being walked.
                childAction(childTransform);
                if (fullRecursion)
                {
                    ForEachChild(childTransform, childAction, true);
                }
            }
        }
    }
}
