/*
 * Each frame it scales this object uniformly by how much the nearest ancestor with
 * RectTransformInitialSize has grown or shrunk since that ancestor's Initialize. Contents thus
 * keep their proportions inside a resized panel.
 */
using UnityEngine;

namespace LANNOLIX.Letterboxing
{
	public class RectTransformScaleMatcher : MonoBehaviour
	{
        RectTransformInitialSize _initialSize;

        private void Start()
        {
            ObtainInitialMeasurements();
        }

        public void ObtainInitialMeasurements()
        {
            // The search starts at the parent, so the object needs one. It stops once a component
            // is found or the root has been checked, and a reference already found is kept.
            var testTransform = this.gameObject.transform.parent.gameObject;
            while(_initialSize == null) {
                _initialSize = testTransform.GetComponent<RectTransformInitialSize>();
                if (_initialSize == null)
                {
                    if (testTransform.transform.parent == null) {
                        break;
                    }
                    testTransform = testTransform.transform.parent.gameObject;
                }
            }
        }

        public void ScaleContents()
        {
            if (_initialSize)
            {
                RectTransform rectTransform = this.gameObject.GetComponent<RectTransform>();
                Rect newSize = _initialSize.rectTransform.rect;
                // A rect recorded at 1000 x 500 that is now 800 x 450 gives ratios 0.9 and 0.8.
                // The smaller, 0.8, multiplies the ancestor's recorded scale.
                float heightRatio = newSize.height / _initialSize.rect.height;
                float widthRatio = newSize.width / _initialSize.rect.width;
                float bestFit = ((heightRatio < widthRatio) ? heightRatio : widthRatio);
                rectTransform.localScale = new Vector3(_initialSize.initialScale.x * bestFit, 
                                                        _initialSize.initialScale.y * bestFit, 
                                                        _initialSize.initialScale.z * bestFit);
            }
        }

        void Update()
        {
            ScaleContents();
        }
	}
}
