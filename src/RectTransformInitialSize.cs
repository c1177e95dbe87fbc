/*
 * Records a RectTransform's rect and local scale when Initialize is called, as a fixed baseline.
 * The properties stay unset until then, and RectTransformScaleMatcher compares later sizes against
 * them.
 */
using UnityEngine;

namespace LANNOLIX.Letterboxing
{
    [RequireComponent(typeof(RectTransform))]
    public class RectTransformInitialSize : MonoBehaviour
    {
        RectTransform _rectTransform;
        public RectTransform rectTransform { get { return _rectTransform; } }
        Rect _rect;
        public Rect rect { get { return _rect; } }
        public Vector3 initialScale { get; private set; }

        public void Initialize()
        {
            _rectTransform = base.gameObject.GetComponent<RectTransform>();
            _rect = _rectTransform.rect;
            initialScale = _rectTransform.localScale;
        }
    }
}
