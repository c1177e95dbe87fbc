using UnityEngine;
using Xunit;

namespace LANNOLIX.Letterboxing.Tests
{
    public class NativeAPITests
    {
        public NativeAPITests()
        {
            Screen.SetResolution(1080, 2340, true);
        }

        static void Request(out int top, out int bottom, out int left, out int right)
        {
            SwallowNativeAPI.Instance.api.RequestSafeScreenArea(out top, out bottom, out left, out right);
        }

        [Fact]
        public void InstanceCreatesItsHostOnceAndASecondAPIDestroysItsOwnObject()
        {
            SwallowNativeAPI first = SwallowNativeAPI.Instance;
            Assert.Same(first, SwallowNativeAPI.Instance);
            Assert.Equal("TestNativeAPI", first.gameObject.name);
            Assert.NotNull(first.api);

            GameObject second = new GameObject("Second");
            second.AddComponent<SwallowNativeAPI>();
            Assert.False(second);
            Assert.True(first);
            Assert.Same(first, SwallowNativeAPI.Instance);
        }

#if !UNITY_ANDROID
        [Fact]
        public void DesktopTrimsTheSafeAreaToTheDesiredRatioOnly()
        {
            // 1080 x 2180 is not 8:16, so 2160 rows are kept and the 180 spare rows of the screen split.
            Screen.safeArea = new Rect(0f, 60f, 1080f, 2180f);
            Request(out int top, out int bottom, out int left, out int right);
            Assert.Equal((150, 2150, 0, 1080), (top, bottom, left, right));

            Screen.safeArea = new Rect(0f, 90f, 1080f, 2160f);
            Request(out top, out bottom, out left, out right);
            Assert.Equal((90, 2250, 0, 1080), (top, bottom, left, right));
        }
#endif
    }
}
