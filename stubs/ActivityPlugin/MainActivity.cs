// Stands in for the Java activity plugin's activity on a device, and for the android.graphics.Rect
// it returns. The display size, the cutout insets and the operator name are the device's, set by
// the example or a test.
using System;
using System.Collections.Generic;

namespace com.daldedor.plugins.activity
{
    public class MainActivity
    {
        public int displayWidth = 1080;
        public int displayHeight = 1920;
        public int cutoutTop;
        public int cutoutBottom;
        public int cutoutLeft;
        public int cutoutRight;
        public string networkOperatorName = "";

        readonly HashSet<string> createdKeys = new HashSet<string>();
        readonly Dictionary<string, string> savedKeys = new Dictionary<string, string>();

        public string getNetworkOperatorName()
        {
            return networkOperatorName;
        }

        public void showToast(string message)
        {
            Console.WriteLine("[toast] " + message);
        }

        /// <summary>
        /// The safe rect in the display's native pixels, measured from its top-left.
        /// </summary>
        public android.graphics.Rect requestSafeScreenArea()
        {
            return new android.graphics.Rect { left = cutoutLeft, top = cutoutTop, right = displayWidth - cutoutRight, bottom = displayHeight - cutoutBottom };
        }

        public void createNewKeys(string alias)
        {
            createdKeys.Add(alias);
        }

        public bool hasKey(string alias)
        {
            return savedKeys.ContainsKey(alias);
        }

        public void saveKey(string alias, string value)
        {
            if (!createdKeys.Contains(alias))
            {
                throw new InvalidOperationException("No key was created for " + alias);
            }
            savedKeys[alias] = value;
        }

        public string loadKey(string alias)
        {
            savedKeys.TryGetValue(alias, out string value);
            return value;
        }

        public void deleteKey(string alias)
        {
            savedKeys.Remove(alias);
        }

        public string toString()
        {
            return GetType().FullName + "@" + GetHashCode().ToString("x");
        }
    }

    public static class MainActivityContainer
    {
        /// <summary>
        /// The running activity; a test may start a new one.
        /// </summary>
        public static MainActivity activity = new MainActivity();

        public static MainActivity getActivity()
        {
            return activity;
        }
    }
}

namespace android.graphics
{
    public class Rect
    {
        public int left;
        public int top;
        public int right;
        public int bottom;
    }
}
