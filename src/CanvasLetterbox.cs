/*
 * At Start it activates the GameObject of each assigned letterbox panel and skips empty slots.
 * Once a panel is active, its own Start runs ApplyLetterbox.
 */
using UnityEngine;

namespace LANNOLIX.Letterboxing
{
    public class CanvasLetterbox : MonoBehaviour
    {
        public PanelLetterbox top;
        public PanelLetterbox bottom;
        public PanelLetterbox right;
        public PanelLetterbox left;

        private void Start()
        {
            if (top)
            {
                top.gameObject.SetActive(true);
            }
            if (bottom)
            {
                bottom.gameObject.SetActive(true);
            }
            if (right)
            {
                right.gameObject.SetActive(true);
            }
            if (left)
            {
                left.gameObject.SetActive(true);
            }
        }
    }
}
