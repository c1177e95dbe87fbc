/*
 * Places the object at a set distance from an edge or corner of the screen as seen through
 * renderingCamera, once at Start and again on each call to RepositionRelativeToCamera. The
 * distance is in pixels or a fraction of the screen size, as measurement chooses. It becomes a
 * screen point, which GetWorldPositionOnPlane casts onto the plane at the object's own z. Edge
 * regions move one axis and keep the object's other world coordinate; corner regions set both.
 */
using UnityEngine;

namespace LANNOLIX.Letterboxing
{
    public class CameraEdgeDependent : MonoBehaviour
    {
        /// <summary>
        /// The camera whose view defines the screen edges; Start needs it already assigned, or a
        /// later call must pass one.
        /// </summary>
        public Camera renderingCamera;
        public enum Region {
            Top,
            Bottom,
            Left,
            Right,
            TopLeft,
            BottomLeft,
            TopRight,
            BottomRight
        }
        /// <summary>
        /// Top and Bottom move only y, Left and Right only x, and the four corner regions move
        /// both.
        /// </summary>
        public Region region;
        public enum Measurement {
            InPixels,
            InRatio
        }
        /// <summary>
        /// InPixels reads distanceRelativeToEdge as screen pixels. InRatio reads it as a fraction
        /// of Screen.width and Screen.height, so 0.1 on a 1080-wide screen means 108 pixels.
        /// </summary>
        public Measurement measurement;
        /// <summary>
        /// Distance inward from the chosen edges: x from the left or right edge, y from the bottom
        /// or top edge. A component that an edge region does not use is ignored.
        /// </summary>
        public Vector2 distanceRelativeToEdge = new Vector2(0,0);

        private void Start()
        {
            RepositionRelativeToCamera();
        }

        /// <summary>
        /// Passing a camera replaces the stored one for this and later calls. With no camera an
        /// error is logged and the object stays where it is.
        /// </summary>
        public void RepositionRelativeToCamera(Camera camera = null)
        {
            if (camera != null)
            {
                renderingCamera = camera;
            }
            if (renderingCamera == null)
            {
                Debug.LogError("There is no Camera available to reposition this object relative to.");
                return;
            }
            // The screen point starts out holding the object's world x and y. Edge regions
            // overwrite only one of them, and the other axis of the cast result is replaced
            // afterwards.
            Vector3 newPosition;
            newPosition.x = this.transform.position.x;
            newPosition.y = this.transform.position.y;
            newPosition.z = 0;
            Vector3 newPoint = this.transform.position;

            switch (region)
            {
                case Region.BottomLeft:
                    if (measurement == Measurement.InPixels)
                    {
                        newPosition.x = distanceRelativeToEdge.x;
                        // Screen y starts at the bottom edge, so bottom regions take the distance
                        // as it is and top regions measure it down from Screen.height.
                        newPosition.y = distanceRelativeToEdge.y;
                    }
                    else if (measurement == Measurement.InRatio)
                    {
                        newPosition.x = distanceRelativeToEdge.x*Screen.width;
                        newPosition.y = distanceRelativeToEdge.y*Screen.height;
                    }
                    // Casting onto the plane at the object's own z keeps its depth, so only x and
                    // y follow the screen edge.
                    newPoint = renderingCamera.GetWorldPositionOnPlane(newPosition, this.transform.position.z);
                    break;
                case Region.BottomRight:
                    if (measurement == Measurement.InPixels)
                    {
                        // Right-side regions measure back from Screen.width, so 20 pixels on a
                        // 1080-wide screen gives screen x 1060.
                        newPosition.x = Screen.width - distanceRelativeToEdge.x;
                        newPosition.y = distanceRelativeToEdge.y;
                    }
                    else if (measurement == Measurement.InRatio)
                    {
                        newPosition.x = Screen.width - distanceRelativeToEdge.x*Screen.width;
                        newPosition.y = distanceRelativeToEdge.y*Screen.height;
                    }
                    newPoint = renderingCamera.GetWorldPositionOnPlane(newPosition, this.transform.position.z);
                    break;
                case Region.TopLeft:
                    if (measurement == Measurement.InPixels)
                    {
                        newPosition.x = distanceRelativeToEdge.x;
                        newPosition.y = Screen.height - distanceRelativeToEdge.y;
                    }
                    else if (measurement == Measurement.InRatio)
                    {
                        newPosition.x = distanceRelativeToEdge.x*Screen.width;
                        newPosition.y = Screen.height - distanceRelativeToEdge.y*Screen.height;
                    }
                    newPoint = renderingCamera.GetWorldPositionOnPlane(newPosition, this.transform.position.z);
                    break;
                case Region.TopRight:
                    if (measurement == Measurement.InPixels)
                    {
                        newPosition.x = Screen.width - distanceRelativeToEdge.x;
                        newPosition.y = Screen.height - distanceRelativeToEdge.y;
                    }
                    else if (measurement == Measurement.InRatio)
                    {
                        // For a 1080x1920 screen and a ratio distance of (0.1, 0.05), x is 1080 -
                        // 108 = 972 and y is 1920 - 96 = 1824 in screen pixels.
                        newPosition.x = Screen.width - distanceRelativeToEdge.x*Screen.width;
                        newPosition.y = Screen.height - distanceRelativeToEdge.y*Screen.height;
                    }
                    newPoint = renderingCamera.GetWorldPositionOnPlane(newPosition, this.transform.position.z);
                    break;
                case Region.Top:
                    if (measurement == Measurement.InPixels)
                    {
                        newPosition.y = Screen.height - distanceRelativeToEdge.y;
                    }
                    else if (measurement == Measurement.InRatio)
                    {
                        newPosition.y = Screen.height - distanceRelativeToEdge.y*Screen.height;
                    }
                    newPoint = renderingCamera.GetWorldPositionOnPlane(newPosition, this.transform.position.z);
                    // Only y should follow the top edge. The cast's x came from feeding the world
                    // x in as a screen x, so it is replaced with the object's own x.
                    newPoint.x = this.transform.position.x;
                    break;
                case Region.Bottom:
                    if (measurement == Measurement.InPixels)
                    {
                        newPosition.y = distanceRelativeToEdge.y;
                    }
                    else if (measurement == Measurement.InRatio)
                    {
                        newPosition.y = distanceRelativeToEdge.y*Screen.height;
                    }
                    newPoint = renderingCamera.GetWorldPositionOnPlane(newPosition, this.transform.position.z);
                    newPoint.x = this.transform.position.x;
                    break;
                case Region.Left:
                    if (measurement == Measurement.InPixels)
                    {
                        newPosition.x = distanceRelativeToEdge.x;
                    }
                    else if (measurement == Measurement.InRatio)
                    {
                        newPosition.x = distanceRelativeToEdge.x*Screen.width;
                    }
                    newPoint = renderingCamera.GetWorldPositionOnPlane(newPosition, this.transform.position.z);
                    // Left and Right restore y in the same way, so the object slides only
                    // horizontally.
                    newPoint.y = this.transform.position.y;
                    break;
                case Region.Right:
                    if (measurement == Measurement.InPixels)
                    {
                        newPosition.x = Screen.width - distanceRelativeToEdge.x;
                    }
                    else if (measurement == Measurement.InRatio)
                    {
                        newPosition.x = Screen.width - distanceRelativeToEdge.x*Screen.width;
                    }
                    newPoint = renderingCamera.GetWorldPositionOnPlane(newPosition, this.transform.position.z);
                    newPoint.y = this.transform.position.y;
                    break;
            }
            // The whole position is written, so any move made on the tracked axis since the last
            // call is overwritten.
            this.gameObject.transform.position = newPoint;
        }
    }
}
