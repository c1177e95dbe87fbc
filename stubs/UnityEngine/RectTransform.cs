// Stands in for Unity's RectTransform and Camera: rects laid out by anchors and offsets with no
// rotation and no pivot, and a perspective camera looking along +z with no rotation.
using System;

namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        internal RectTransform()
        {
        }

        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 offsetMin { get; set; } = new Vector2(-50f, -50f);
        public Vector2 offsetMax { get; set; } = new Vector2(50f, 50f);

        public Rect rect
        {
            get
            {
                Rect parentRect = parent is RectTransform parentRectTransform ? parentRectTransform.rect : new Rect();
                return new Rect(0f, 0f,
                    (anchorMax.x - anchorMin.x) * parentRect.width + offsetMax.x - offsetMin.x,
                    (anchorMax.y - anchorMin.y) * parentRect.height + offsetMax.y - offsetMin.y);
            }
        }

        /// <summary>
        /// The bottom-left corner in world space: a root rect's sits at its position, any other is
        /// laid out inside its parent's world rect.
        /// </summary>
        Vector3 worldOrigin
        {
            get
            {
                if (!(parent is RectTransform parentRectTransform))
                {
                    return position;
                }
                Vector3 parentOrigin = parentRectTransform.worldOrigin;
                Vector3 parentScale = parentRectTransform.lossyScale;
                Rect parentRect = parentRectTransform.rect;
                return new Vector3(
                    parentOrigin.x + (anchorMin.x * parentRect.width + offsetMin.x) * parentScale.x,
                    parentOrigin.y + (anchorMin.y * parentRect.height + offsetMin.y) * parentScale.y,
                    parentOrigin.z);
            }
        }

        /// <summary>
        /// Fills bottom-left, top-left, top-right and bottom-right, in world space.
        /// </summary>
        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            Vector3 origin = worldOrigin;
            Vector3 scale = lossyScale;
            Rect size = rect;
            float right = origin.x + size.width * scale.x;
            float top = origin.y + size.height * scale.y;
            fourCornersArray[0] = new Vector3(origin.x, origin.y, origin.z);
            fourCornersArray[1] = new Vector3(origin.x, top, origin.z);
            fourCornersArray[2] = new Vector3(right, top, origin.z);
            fourCornersArray[3] = new Vector3(right, origin.y, origin.z);
        }
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// The vertical field of view in degrees.
        /// </summary>
        public float fieldOfView { get; set; } = 60f;

        public float aspect { get { return (float)Screen.width / Screen.height; } }

        /// <summary>
        /// A ray from the camera through a pixel point whose origin is at the screen's bottom-left.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 pos)
        {
            float halfHeight = (float)Math.Tan(fieldOfView * Math.PI / 360.0);
            float halfWidth = halfHeight * aspect;
            Vector3 direction = new Vector3(
                (2f * pos.x / Screen.width - 1f) * halfWidth,
                (2f * pos.y / Screen.height - 1f) * halfHeight,
                1f);
            return new Ray(transform.position, direction);
        }
    }
}
