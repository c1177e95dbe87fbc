/*
 * Keeps an object at the same relative spot inside a rectangle that is resized, such as the rect
 * of a PanelLetterbox that lists it. SetBaseCorners records the rect before the change and
 * SetCurrentCorners the rect after it. The object's first world position is turned into a fraction
 * of the base rect's width and height and applied to the current rect. If controllingRectTransform
 * is set, its own corners replace the corners passed in.
 */
using UnityEngine;

namespace LANNOLIX.Letterboxing
{
    public class PanelLetterboxDependent : MonoBehaviour
    {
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
        /// Top and Bottom move only y, Left and Right only x, and the corner regions move both; z
        /// always comes from the base position.
        /// </summary>
        public Region region; 

        public RectTransform controllingRectTransform;
        /// <summary>
        /// NaN marks that no base position has been read, so SetCurrentCorners can read one itself
        /// if it runs before Start.
        /// </summary>
        Vector3 _baseWorldPosition = new Vector3(float.NaN, float.NaN, float.NaN);

        Vector3 [] _baseCorners = new Vector3[4];
        Vector3 [] _currentCorners = new Vector3[4];

        void Start()
        {
            // If Start runs after SetCurrentCorners has moved the object, the moved position
            // becomes the base.
            _baseWorldPosition = this.transform.position;
        }

        public void SetBaseCorners(Vector3 [] corners)
        {
            // The check only logs. The copy below still runs over every entry given, so a fifth
            // entry would index past the four-element arrays.
            if (corners.Length != 4)
            {
                Debug.LogError("PanelLetterboxDependent.SetBaseCorners() requires input with exactly 4 values");
            }
            // With a controlling rect, the base corners come from it and the passed corners fill
            // only the current corners.
            if (controllingRectTransform != null)
            {
                controllingRectTransform.GetWorldCorners(_baseCorners);
            }
            for (int i = 0; i < corners.Length; i ++)
            {
                if (controllingRectTransform == null)
                {
                    _baseCorners[i] = corners[i];
                }
                _currentCorners[i] = corners[i];
            }
        }

        public void SetCurrentCorners(Vector3 [] corners = null)
        {
            // A controlling rect wins and the passed corners are ignored. Without one, null or
            // wrongly sized input logs an error, and null keeps the previous current corners.
            if (controllingRectTransform != null)
            {
                controllingRectTransform.GetWorldCorners(_currentCorners);
            } else if (corners == null || corners.Length != 4)
            {
                Debug.LogError("PanelLetterboxDependent.SetBaseCorners() requires input with exactly 4 values");
            }
            if (controllingRectTransform == null && corners != null)
            {
                for (int i = 0; i < corners.Length; i ++)
                {
                    _currentCorners[i] = corners[i];
                }
            }
            if (float.IsNaN(_baseWorldPosition.x))
            {
                _baseWorldPosition = this.transform.position;
            }

            float x = _baseWorldPosition.x;
            float y = _baseWorldPosition.y;
            float z = _baseWorldPosition.z;
            float val = 0f;
            float baseV = 0f;
            float baseHeight = 0f;
            float currentHeight = 0f;
            float xRatio = 0f;
            float yRatio = 0f;
            switch(region)
            {
                case Region.BottomLeft:
                    // Base corners spanning x 0 to 10 with a base x of 3 give xRatio 0.3. If the
                    // current corners span 2 to 6, x becomes 2 + 4 * 0.3 = 3.2.
                    baseV = _baseCorners[3].x - _baseCorners[0].x;
                    val = _currentCorners[3].x - _currentCorners[0].x;
                    xRatio = (_baseWorldPosition.x - _baseCorners[0].x) / baseV;
                    x = _currentCorners[0].x + val * xRatio;

                    // The same proportion on y, using the left edge (corners 0 and 1) as height. A
                    // zero base height or width makes the ratio infinite or NaN.
                    baseHeight = _baseCorners[1].y - _baseCorners[0].y;
                    currentHeight = _currentCorners[1].y - _currentCorners[0].y;
                    float yMod = _baseWorldPosition.y - _baseCorners[0].y;
                    yRatio = yMod / baseHeight;
                    y = _currentCorners[0].y + currentHeight * yRatio;
                    Debug.Log(baseHeight);
                    Debug.Log(currentHeight);
                    Debug.Log(yMod);
                    Debug.Log(yRatio);
                    Debug.Log(_baseWorldPosition.y);
                    Debug.Log(base.transform.position.y);
                    Debug.Log(y);
                break;
                case Region.BottomRight:
                    baseV = _baseCorners[3].x - _baseCorners[0].x;
                    val = _currentCorners[3].x - _currentCorners[0].x;
                    xRatio = (_baseWorldPosition.x - _baseCorners[0].x) / baseV;
                    x = _currentCorners[0].x + val * xRatio;

                    baseHeight = _baseCorners[1].y - _baseCorners[0].y;
                    currentHeight = _currentCorners[1].y - _currentCorners[0].y;
                    yRatio = (_baseWorldPosition.y - _baseCorners[0].y) / baseHeight;
                    y = _currentCorners[0].y + currentHeight * yRatio;
                    break;
                case Region.TopLeft:
                    // TopLeft measures x from the top-right corner over a negative width. The
                    // signs cancel, giving the same x as measuring from the left on an unrotated
                    // rect.
                    baseV = _baseCorners[1].x - _baseCorners[2].x;
                    val = _currentCorners[1].x - _currentCorners[2].x;
                    xRatio = (_baseWorldPosition.x - _baseCorners[2].x) / baseV;
                    x = _currentCorners[2].x + val * xRatio;

                    baseHeight = _baseCorners[1].y - _baseCorners[0].y;
                    currentHeight = _currentCorners[1].y - _currentCorners[0].y;
                    yRatio = (_baseWorldPosition.y - _baseCorners[0].y) / baseHeight;
                    y = _currentCorners[0].y + currentHeight * yRatio;
                    break;
                case Region.TopRight:
                    baseV = _baseCorners[3].x - _baseCorners[0].x;
                    val = _currentCorners[3].x - _currentCorners[0].x;
                    xRatio = (_baseWorldPosition.x - _baseCorners[0].x) / baseV;
                    x = _currentCorners[0].x + val * xRatio;

                    baseHeight = _baseCorners[1].y - _baseCorners[0].y;
                    currentHeight = _currentCorners[1].y - _currentCorners[0].y;
                    yRatio = (_baseWorldPosition.y - _baseCorners[0].y) / baseHeight;
                    y = _currentCorners[0].y + currentHeight * yRatio;
                break;
                // Vertical-only regions keep the base x, so the object does not drift sideways.
                case Region.Top:
                    baseHeight = _baseCorners[1].y - _baseCorners[0].y;
                    currentHeight = _currentCorners[1].y - _currentCorners[0].y;
                    yRatio = (_baseWorldPosition.y - _baseCorners[0].y) / baseHeight;
                    y = _currentCorners[0].y + currentHeight * yRatio;
                break;
                case Region.Bottom:
                    baseHeight = _baseCorners[1].y - _baseCorners[0].y;
                    currentHeight = _currentCorners[1].y - _currentCorners[0].y;
                    yRatio = (_baseWorldPosition.y - _baseCorners[0].y) / baseHeight;
                    y = _currentCorners[0].y + currentHeight * yRatio;
                break;
                case Region.Left:
                    baseV = _baseCorners[3].x - _baseCorners[0].x;
                    val = _currentCorners[3].x - _currentCorners[0].x;
                    xRatio = (_baseWorldPosition.x - _baseCorners[0].x) / baseV;
                    x = _currentCorners[0].x + val * xRatio;
                break;
                case Region.Right:
                    baseV = _baseCorners[3].x - _baseCorners[0].x;
                    val = _currentCorners[3].x - _currentCorners[0].x;
                    xRatio = (_baseWorldPosition.x - _baseCorners[0].x) / baseV;
                    x = _currentCorners[0].x + val * xRatio;
                break;
            }
            // Each call rebuilds the position from the base position, so repeating the same
            // corners lands on the same point.
            this.gameObject.transform.position = new Vector3(x,y,z);
        }
    }
}
