/*
 * Turns a screen point into the world point where the camera's ray through it meets the plane z
 * equal to the given value.
 */
using UnityEngine;

namespace LANNOLIX.Letterboxing
{
    public static class CameraExtensions 
    {
        public static Vector3 GetWorldPositionOnPlane(this Camera self, Vector3 screenPosition, float z)
        {
            Ray ray = self.ScreenPointToRay(screenPosition);
            Plane plane = new Plane(Vector3.forward, new Vector3(0, 0, z));
            float distance;
            plane.Raycast(ray, out distance);
            return ray.GetPoint(distance);
        }
    }
}
