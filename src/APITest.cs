/*
 * Runs as a coroutine from Start. It waits one second and shows a toast through the native API.
 * After another second it turns on the canvas and writes the four safe-area values into the four
 * text fields.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

namespace LANNOLIX.Letterboxing
{
	public class APITest : MonoBehaviour
	{

		public Text topText;
		public Text bottomText;
		public Text leftText;
		public Text rightText;

		int top;
		int bottom;
		int left;
		int right;

	    public GameObject canvas;

		IEnumerator Start () {
			yield return new WaitForSeconds(1f);
			SwallowNativeAPI.Instance.api.Toast("Hello From Unity");
			yield return new WaitForSeconds(1f);
			canvas.SetActive(true);
			SwallowNativeAPI.Instance.api.RequestSafeScreenArea(out top, out bottom, out left, out right);
			topText.text = "Top : " + top;
			bottomText.text = "Bottom : " + bottom;
			leftText.text = "Left : " + left;
			rightText.text = "Right : " + right;
		}
	}
}
