/*
 * Moves an object so it keeps its relative place inside a resized rectangle. It uses the same
 * fraction-of-width and fraction-of-height mapping as PanelLetterboxDependent but takes corners
 * only from its callers. SetBaseCorners should come first, with the rect before the change. Each
 * SetCurrentCorners call then maps the base position into the new rect and logs the corner values.
 * Its regions add Center, which moves both axes.
 */
using UnityEngine;

namespace LANNOLIX.Letterboxing
{
    public class RectTransformDependent : MonoBehaviour
    {
        public enum Region {
            Center,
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
        /// Top and Bottom change only y, Left and Right only x, and Center and the four corners
        /// change both.
        /// </summary>
        public Region region; 

        /// <summary>
        /// NaN means the base position has not been read yet; SetCurrentCorners reads it from the
        /// transform if it runs before Start.
        /// </summary>
        Vector3 _baseWorldPosition = new Vector3(float.NaN, float.NaN, float.NaN);

        Vector3 [] _baseCorners = new Vector3[4];
        Vector3 [] _currentCorners = new Vector3[4];

        void Start()
        {
            // If Start runs after a SetCurrentCorners call has already moved the object, the moved
            // position becomes the base.
            _baseWorldPosition = this.transform.position;
        }

        public void SetBaseCorners(Vector3 [] corners)
        {
            // Only logs on a wrong length. The copy still runs over every entry, so a fifth entry
            // would index past the arrays.
            if (corners.Length != 4)
            {
                Debug.LogError("RectTransformDependent.SetBaseCorners() requires input with exactly 4 values");
            }
            // The current corners are reset to the base too, so until the next SetCurrentCorners
            // both describe the same rect.
            for (int i = 0; i < corners.Length; i ++)
            {
                _baseCorners[i] = corners[i];
                _currentCorners[i] = corners[i];
            }
        }

        public void SetCurrentCorners(Vector3 [] corners)
        {
            if (corners.Length != 4)
            {
                Debug.LogError("RectTransformDependent.SetBaseCorners() requires input with exactly 4 values");
            }
            for (int i = 0; i < corners.Length; i ++)
            {
                _currentCorners[i] = corners[i];
            }
            // The base position is fixed by the first call that finds it unset. Later calls map
            // from it, not from where the object sits now.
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
Debug.Log("base corner 0 " + _baseCorners[0]);
Debug.Log("base corner 1 " + _baseCorners[1]);
Debug.Log("base corner 2 " + _baseCorners[2]);
Debug.Log("base corner 3 " + _baseCorners[3]);

Debug.Log("currnet corner 0 " + _currentCorners[0]);
Debug.Log("currnet corner 1 " + _currentCorners[1]);
Debug.Log("currnet corner 2 " + _currentCorners[2]);
Debug.Log("currnet corner 3 " + _currentCorners[3]);
            switch(region)
            {
                // Base corners from x 0 to 10 and y 0 to 4 with base position (3, 1), and current
                // corners from x 2 to 6 and y 1 to 9, give x = 2 + 4 * 0.3 = 3.2 and y = 1 + 8 *
                // 0.25 = 3.
                case Region.BottomLeft:
                    baseV = _baseCorners[3].x - _baseCorners[0].x;
                    val = _currentCorners[3].x - _currentCorners[0].x;
                    xRatio = (_baseWorldPosition.x - _baseCorners[0].x) / baseV;
                    x = _currentCorners[0].x + val * xRatio;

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
                    // Right-side regions measure x from the top-left corner along the top edge
                    // (corners 1 to 2). On an unrotated rect this gives the same left edge and
                    // width as corners 0 to 3.
                    baseV = _baseCorners[2].x - _baseCorners[1].x;
                    val = _currentCorners[2].x - _currentCorners[1].x;
                    xRatio = (_baseWorldPosition.x - _baseCorners[1].x) / baseV;
                    x = _currentCorners[1].x + val * xRatio;
                    baseHeight = _baseCorners[1].y - _baseCorners[0].y;
                    currentHeight = _currentCorners[1].y - _currentCorners[0].y;
                    yRatio = (_baseWorldPosition.y - _baseCorners[0].y) / baseHeight;
                    y = _currentCorners[0].y + currentHeight * yRatio;
                break;
                case Region.TopLeft:
                    // TopLeft measures x from the top-right corner over a negative width; the
                    // signs cancel.
                    baseV = _baseCorners[1].x - _baseCorners[2].x;
                    val = _currentCorners[1].x - _currentCorners[2].x;
                    xRatio = (_baseWorldPosition.x - _baseCorners[2].x) / baseV;
                    x = _currentCorners[2].x + val * xRatio;

                    baseHeight = _baseCorners[1].y - _baseCorners[0].y;
                    currentHeight = _currentCorners[1].y - _currentCorners[0].y;
                    // Top regions measure y down from the top edge with a negative ratio. Base and
                    // current heights scale the offset alike, so y matches measuring from the
                    // bottom.
                    yRatio = (_baseWorldPosition.y - _baseCorners[1].y) / baseHeight;
                    y = _currentCorners[1].y + currentHeight * yRatio;
                break;
                case Region.TopRight:
                    baseV = _baseCorners[2].x - _baseCorners[1].x;
                    val = _currentCorners[2].x - _currentCorners[1].x;
                    xRatio = (_baseWorldPosition.x - _baseCorners[1].x) / baseV;
                    x = _currentCorners[1].x + val * xRatio;

                    baseHeight = _baseCorners[1].y - _baseCorners[0].y;
                    currentHeight = _currentCorners[1].y - _currentCorners[0].y;
                    yRatio = (_baseWorldPosition.y - _baseCorners[1].y) / baseHeight;
                    y = _currentCorners[1].y + currentHeight * yRatio;
                break;
                case Region.Top:
                    baseHeight = _baseCorners[1].y - _baseCorners[0].y;
                    currentHeight = _currentCorners[1].y - _currentCorners[0].y;
                    yRatio = (_baseWorldPosition.y - _baseCorners[1].y) / baseHeight;
                    y = _currentCorners[1].y + currentHeight * yRatio;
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
                    baseV = _baseCorners[2].x - _baseCorners[1].x;
                    val = _currentCorners[2].x - _currentCorners[1].x;
                    xRatio = (_baseWorldPosition.x - _baseCorners[1].x) / baseV;
                    x = _currentCorners[1].x + val * xRatio;
                break;
                // Center scales both axes from the bottom-left corner, the same mapping as
                // BottomLeft without its logging.
                case Region.Center:
                    baseV = _baseCorners[3].x - _baseCorners[0].x;
                    val = _currentCorners[3].x - _currentCorners[0].x;
                    xRatio = (_baseWorldPosition.x - _baseCorners[0].x) / baseV;
                    x = _currentCorners[0].x + val * xRatio;

                    baseHeight = _baseCorners[1].y - _baseCorners[0].y;
                    currentHeight = _currentCorners[1].y - _currentCorners[0].y;
                    yRatio = (_baseWorldPosition.y - _baseCorners[0].y) / baseHeight;
                    y = _currentCorners[0].y + currentHeight * yRatio;
                break;
            }
            // z is always the base z, so only x and y follow the rect.
            this.gameObject.transform.position = new Vector3(x,y,z);
        }
    }
}
