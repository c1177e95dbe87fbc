/*
 * Static screen values; originalWidth and originalHeight hold the Screen size when these static
 * fields are initialized.
 */
using UnityEngine;

namespace LANNOLIX.Letterboxing {
	public static class ResolutionSettings
	{
	    public static int originalHeight = Screen.height;
	    public static int originalWidth = Screen.width;
	    public static float ratio = 1f;
	    public static int hdWidth = 720;
	}
}
