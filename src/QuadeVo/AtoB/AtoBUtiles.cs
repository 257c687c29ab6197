/*
 * Builds a BezierSegment from two scene or UI anchors. CalculateSegment runs each end through
 * PreparePoint. For an anchor on a canvas, PreparePoint maps its position into the main camera's
 * world through UiSpaceToMainCameraSpace and one of the two screen-space helpers. A UI anchor is
 * converted only when a camera is passed in; without one it keeps its raw position and the default
 * upward tangent.
 */
using UnityEngine;

namespace QuadeVo.AtoB
{
    public static class AtoBUtiles
    {
        public static BezierSegment CalculateSegment(BesierPointInput inputPointA, BesierPointInput inputPointB,
            Camera mainCamera = null, float distance = 0f)
        {
            var preparedPointA = PreparePoint(inputPointA, mainCamera, distance);
            var preparedPointB = PreparePoint(inputPointB, mainCamera, distance);

            return new BezierSegment(preparedPointA, preparedPointB);
        }

        private static BesierPoint PreparePoint(BesierPointInput inputPoint, Camera mainCamera = null,
            float distance = 0f)
        {
            // The default tangent sits one unit above the point, so the curve leaves upward when
            // no Tangent transform is set or a UI point is not converted.
            var transformPosition = inputPoint.Point.position;

            var tangentPosition = transformPosition + Vector3.up;
            // A canvas takes priority, so the Tangent transform of a UI input is ignored even when
            // set.
            if (inputPoint.Canvas != null)
            {
                if (mainCamera != null)
                {
                    transformPosition = UiSpaceToMainCameraSpace(mainCamera, transformPosition, inputPoint.Canvas, distance);
                    // The tangent runs along the camera's forward axis, so the curve leaves a
                    // converted UI anchor heading away from the camera.
                    tangentPosition = transformPosition + mainCamera.transform.forward;
                }
            }
            else if (inputPoint.Tangent != null)
            {
                tangentPosition = inputPoint.Tangent.position;
            }

            return new BesierPoint(transformPosition, tangentPosition);
        }

        /// <summary>
        /// Returns Vector3.zero when a camera is missing, which callers cannot tell from a real
        /// origin. A world-space canvas already places the point in the world, so it is kept.
        /// </summary>
        public static Vector3 UiSpaceToMainCameraSpace(Camera mainCamera, Vector3 point, Canvas canvas,
            float distanceFromCamera = 5f)
        {
            if (mainCamera == null)
            {
                Debug.LogError("Main Camera Not Assigned");
                return Vector3.zero;
            }

            switch (canvas.renderMode)
            {
                case RenderMode.ScreenSpaceOverlay:
                    // In overlay mode a UI element's world position equals its screen pixel
                    // position, so its x and y go straight to the main camera, with the distance
                    // as depth.
                    return GetTargetPointUiOverlay(mainCamera, point, distanceFromCamera);
                case RenderMode.ScreenSpaceCamera:
                    if (canvas.worldCamera == null)
                    {
                        Debug.LogError("Canvas World Camera Not Assigned");
                        return Vector3.zero;
                    }

                    return GetTargetPointUiCameraSpace(mainCamera, point, canvas.worldCamera,
                        distanceFromCamera);
                default:
                    return point;
            }
        }

        public static Vector3 GetTargetPointUiOverlay(Camera mainCamera, Vector3 point, float distanceFromCamera)
        {
            return mainCamera.ScreenToWorldPoint(new Vector3(point.x, point.y, distanceFromCamera));
        }

        public static Vector3 GetTargetPointUiCameraSpace(Camera mainCamera, Vector3 point, Camera uiCamera,
            float distanceFromCamera)
        {
            // The UI camera projects the point to screen pixels, then the main camera unprojects
            // those pixels at the given depth, so the result covers the same screen spot as the UI
            // element.
            var screenPoint = uiCamera.WorldToScreenPoint(point);
            return mainCamera.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, distanceFromCamera));
        }
    }
}
