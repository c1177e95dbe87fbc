using UnityEngine;
using Xunit;
#if UNITY_ANDROID
using com.daldedor.plugins.activity;
#endif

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
            // 1080 x 2180 is not 8:16, so 2160 rows are kept and the 20 spare rows of the safe area split.
            Screen.safeArea = new Rect(0f, 60f, 1080f, 2180f);
            Request(out int top, out int bottom, out int left, out int right);
            Assert.Equal((70, 2230, 0, 1080), (top, bottom, left, right));

            Screen.safeArea = new Rect(0f, 90f, 1080f, 2160f);
            Request(out top, out bottom, out left, out right);
            Assert.Equal((90, 2250, 0, 1080), (top, bottom, left, right));

            // 1080 x 1800 is wider than 8:16 and keeps its height.
            Screen.safeArea = new Rect(0f, 270f, 1080f, 1800f);
            Request(out top, out bottom, out left, out right);
            Assert.Equal((270, 2070, 0, 1080), (top, bottom, left, right));
        }

        [Fact]
        public void DesktopKeysRoundTripThroughTheNativeStore()
        {
            SwallowNativeAPI.NativeAPI api = SwallowNativeAPI.Instance.api;
            api.SaveKey("desktop key", "first");
            Assert.True(api.HasKey("desktop key"));
            api.SaveKey("desktop key", "second");
            Assert.Equal("second", api.LoadKey("desktop key"));
            Assert.False(api.HasKey("desktop key never saved"));

            api.DeleteKey("desktop key");
            Assert.False(api.HasKey("desktop key"));
        }
#else
        static MainActivity StartActivity(int cutoutTop, int cutoutBottom)
        {
            MainActivityContainer.activity = new MainActivity { displayWidth = 1080, displayHeight = 2340, cutoutTop = cutoutTop, cutoutBottom = cutoutBottom };
            return MainActivityContainer.activity;
        }

        [Fact]
        public void AndroidScalesTheActivityInsetsFromTheOriginalScreen()
        {
            StartActivity(100, 60);
            Assert.Equal(2340, ResolutionSettings.originalHeight);
            Assert.Equal(1080, ResolutionSettings.originalWidth);
            Screen.SetResolution(540, 1170, true);

            Request(out int top, out int bottom, out int left, out int right);
            Assert.Equal((50, 1140, 0, 540), (top, bottom, left, right));
        }

        [Fact]
        public void AndroidTrimsOnlyBeyondAHundredthOfTheDesiredRatio()
        {
            // 1080 x 2180 is within 0.01 of 8:16.
            StartActivity(100, 60);
            Request(out int top, out int bottom, out int left, out int right);
            Assert.Equal((100, 2280, 0, 1080), (top, bottom, left, right));

            // 1080 x 2240 is not: 2160 rows are kept and the 80 spare rows of the safe area split.
            StartActivity(100, 0);
            Request(out top, out bottom, out left, out right);
            Assert.Equal((140, 2300, 0, 1080), (top, bottom, left, right));

            // 1080 x 2040 is wider than 8:16 and keeps its height.
            StartActivity(200, 100);
            Request(out top, out bottom, out left, out right);
            Assert.Equal((200, 2240, 0, 1080), (top, bottom, left, right));
        }

        [Fact]
        public void AndroidFetchesTheCarrierNameOnceAndKeepsIt()
        {
            StartActivity(0, 0).networkOperatorName = "Carrier One";
            UnityEngine.Object.DestroyImmediate(SwallowNativeAPI.Instance.gameObject);
            SwallowNativeAPI.Instance.api.GetCarrierName(out string first);
            MainActivityContainer.activity.networkOperatorName = "Carrier Two";
            SwallowNativeAPI.Instance.api.GetCarrierName(out string kept);
            Assert.Equal(("Carrier One", "Carrier One"), (first, kept));

            StartActivity(0, 0);
            UnityEngine.Object.DestroyImmediate(SwallowNativeAPI.Instance.gameObject);
            SwallowNativeAPI.Instance.api.GetCarrierName(out string empty);
            Assert.Equal("Not Available", empty);
        }

        [Fact]
        public void AndroidKeepsKeysThroughTheActivity()
        {
            MainActivity activity = StartActivity(0, 0);
            SwallowNativeAPI.NativeAPI api = SwallowNativeAPI.Instance.api;
            api.SaveKey("android key", "first");
            api.SaveKey("android key", "second");
            Assert.Equal("second", activity.loadKey("android key"));
            Assert.Equal("second", api.LoadKey("android key"));
            Assert.Equal("", api.LoadKey("android key never saved"));

            api.DeleteKey("android key");
            Assert.False(api.HasKey("android key"));
        }

        [Fact]
        public void AndroidInTheEditorGivesTheOverrideEdges()
        {
            StartActivity(100, 60);
            SwallowNativeAPI controller = SwallowNativeAPI.Instance;
            controller.doOverrideEdges = true;
            controller.overrideTop = 130;
            controller.overrideBottom = 70;
            controller.overrideLeft = 10;
            controller.overrideRight = 10;
            Application.isEditor = true;
            try
            {
                Request(out int top, out int bottom, out int left, out int right);
                Assert.Equal((130, 2270, 10, 1070), (top, bottom, left, right));
            }
            finally
            {
                Application.isEditor = false;
                UnityEngine.Object.DestroyImmediate(controller.gameObject);
            }
        }
#endif
    }
}
