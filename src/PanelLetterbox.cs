/*
 * Resizes a UI panel to match one part of the area given by RequestSafeScreenArea: the area itself
 * (Center) or the strip beyond one of its edges. ApplyLetterbox runs from Start. It records the
 * panel's initial size for child scale matchers and finds a CanvasScaler if none is set. It then
 * saves the unmodified world corners as each dependent's base and calls RediscoverBounds.
 * RediscoverBounds maps the area from screen pixels into the scaler's reference resolution, sets
 * the RectTransform offsets and passes the new corners to every dependent.
 */
using UnityEngine;
using UnityEngine.UI;

namespace LANNOLIX.Letterboxing
{
    [RequireComponent(typeof(RectTransform))]
    [RequireComponent(typeof(RectTransformInitialSize))]
    public class PanelLetterbox : MonoBehaviour
    {
        /// <summary>
        /// World corners in GetWorldCorners order: bottom-left, top-left, top-right, bottom-right.
        /// The original array holds them before offsets are applied, the current array after the
        /// latest RediscoverBounds.
        /// </summary>
        Vector3 [] originalWorldRect = new Vector3[4];
        Vector3 [] currentWorldRect = new Vector3[4];

        /// <summary>
        /// The code treats top and left as distances in from the top and left edges. It treats
        /// bottom and right as positions measured from the top and left, so Screen.height - bottom
        /// is the gap below.
        /// </summary>
        int top;
        int bottom;
        int left;
        int right;

        /// <summary>
        /// The scaler on the same or an ancestor Canvas. Used to determine the reference
        /// resolution in which this panel exists.
        /// </summary>
        [SerializeField] CanvasScaler _canvasScaler;

        /// <summary>
        /// A list of GameObjects that are relative to the Region of this LetterboxPanel
        /// </summary>
        public PanelLetterboxDependent [] dependentGameObjects = new PanelLetterboxDependent [0];

        public enum Region 
        {
            Center,
            Top,
            Bottom,
            Left,
            Right
        }
        /// <summary>
        /// The part of the current screen in which the black bars exist. 
        /// </summary>
        [SerializeField] Region _region;

        /// <summary>
        /// Assigning a different region recomputes the offsets at once, which needs rectTransform
        /// and a scaler already set up by ApplyLetterbox. Assigning the same value does nothing.
        /// </summary>
        public Region region
        {
            get { return _region; }
            set
            {
                bool modified = _region != value;
                _region = value;
                if (modified)
                {
                    RediscoverBounds();
                }
            }
        }

        RectTransform rectTransform;
        RectTransformInitialSize initialSize;

        void Start()
        {
            ApplyLetterbox();
        }

        /// <summary>
        /// Applies the black bars around the edges of the screen.
        /// </summary>
        public void ApplyLetterbox()
        {
            // Initialize runs only on the first call, capturing the panel's rect and scale before
            // this method changes any offsets.
            if (!initialSize)
            {
                initialSize = base.gameObject.GetComponent<RectTransformInitialSize>();
                if (initialSize) {
                    initialSize.Initialize();
                }
            }
            RectTransformScaleMatcher [] notifyees = this.gameObject.GetComponentsInChildren<RectTransformScaleMatcher>();
            foreach(var notifyee in notifyees) {
                notifyee.ObtainInitialMeasurements();
            }

            // RediscoverBounds reads referenceResolution, so a scaler must be assigned, set
            // through SetCanvasScaler, or found here on the nearest ancestor that has one.
            if (_canvasScaler == null)
            {
                Transform parentTransform = this.transform.parent;
                while(parentTransform) {
                    _canvasScaler = parentTransform.gameObject.GetComponent<CanvasScaler>();
                    if (_canvasScaler) {
                        break;
                    }
                    parentTransform = parentTransform.parent;
                }
            }
            rectTransform = GetComponent<RectTransform>();
            // The base copy goes to dependents before the offsets change, so they learn where they
            // sat in the unmodified panel.
            rectTransform.GetWorldCorners(originalWorldRect);
            rectTransform.GetWorldCorners(currentWorldRect);
            for(int i = 0; i < dependentGameObjects.Length; i ++) {
                dependentGameObjects[i].SetBaseCorners(originalWorldRect);
            }
            RediscoverBounds();
        }

        public void SetCanvasScaler(CanvasScaler scaler)
        {
            _canvasScaler = scaler;
        }

        void RediscoverBounds()
        {
            SwallowNativeAPI.Instance.api.RequestSafeScreenArea(out top, out bottom, out left, out right);
            if (_region == Region.Center)
            {
                // With Screen.height 2000, reference height 1920, top 100 and bottom 1900,
                // uiHeight = 1920 * 0.05 = 96 and uiHeightBottom = 1920 * 100 / 2000 = 96. Both
                // vertical edges move in by 96 units.
                float mapRatio = (float) top / Screen.height;
                float uiHeight = _canvasScaler.referenceResolution.y * mapRatio;
                mapRatio = (float)(Screen.height - bottom) / Screen.height;
                float uiHeightBottom = _canvasScaler.referenceResolution.y * mapRatio;

                mapRatio = (float) left / Screen.width;
                float uiWidthLeft = _canvasScaler.referenceResolution.x * mapRatio;

                mapRatio = (float)(Screen.width - right) / Screen.width;
                float uiWidthRight = _canvasScaler.referenceResolution.x * mapRatio;
                rectTransform.offsetMax = new Vector2(-uiWidthRight, -uiHeight);
                rectTransform.offsetMin = new Vector2(uiWidthLeft, uiHeightBottom);
            }
            else if (_region == Region.Top)
            {
                // With the same numbers, the lower edge rises 1920 - 96 = 1824 and the upper
                // offset is 0. If the panel stretches over the full reference height, a 96-unit
                // strip is left.
                float mapRatio = (float) top / Screen.height;
                float uiHeight = _canvasScaler.referenceResolution.y - _canvasScaler.referenceResolution.y * mapRatio;
                rectTransform.offsetMax = new Vector2(rectTransform.offsetMax.x, 0);
                rectTransform.offsetMin = new Vector2(rectTransform.offsetMin.x, uiHeight);
            }
            else if (_region == Region.Bottom)
            {
                // This works out to reference height * bottom / Screen.height, here 1824, taken
                // off the top edge.
                float mapRatio = 1f - (float)bottom / (float)Screen.height;
                float uiHeight = _canvasScaler.referenceResolution.y - _canvasScaler.referenceResolution.y * mapRatio;
                rectTransform.offsetMax = new Vector2(rectTransform.offsetMax.x, -uiHeight);
                rectTransform.offsetMin = new Vector2(rectTransform.offsetMin.x, 0);
            }
            else if (_region == Region.Right)
            {
                // Right moves the left edge in by reference width * right / Screen.width. Left
                // moves the right edge in by reference width * (1 - left / Screen.width).
                float mapRatio = 1f - (float) right / (float) Screen.width;
                float uiWidth = _canvasScaler.referenceResolution.x - _canvasScaler.referenceResolution.x * mapRatio;
                rectTransform.offsetMax = new Vector2(0, rectTransform.offsetMax.y);
                rectTransform.offsetMin = new Vector2(uiWidth, rectTransform.offsetMin.y);
            }
            else if (_region == Region.Left)
            {
                float mapRatio = (float) left / (float) Screen.width;
                float uiWidth = _canvasScaler.referenceResolution.x - _canvasScaler.referenceResolution.x * mapRatio;
                rectTransform.offsetMax = new Vector2(-uiWidth, rectTransform.offsetMax.y);
                rectTransform.offsetMin = new Vector2(0, rectTransform.offsetMin.y);
            }

            rectTransform.GetWorldCorners(currentWorldRect);
            RepositionDependentGameObjects();
        }

        void RepositionDependentGameObjects()
        {
            for(int i = 0; i < dependentGameObjects.Length; i ++)
            {
                dependentGameObjects[i].SetCurrentCorners(currentWorldRect);
            }
        }

        void Reset()
        {
            rectTransform = GetComponent<RectTransform>();
            if (rectTransform == null)
            {
                rectTransform = gameObject.AddComponent<RectTransform>();
            }
        }
    }
}
