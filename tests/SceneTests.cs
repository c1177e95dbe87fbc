using System;
using LANNOLIX.Letterboxing.Example;
using UnityEngine;
using Xunit;

// The Unity stand-in's state is static, so the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LANNOLIX.Letterboxing.Tests
{
    /// <summary>
    /// The example's scene, played frame by frame.
    /// </summary>
    public class SceneTests : IDisposable
    {
#if UNITY_ANDROID
        // The activity's safe rect is within 0.01 of 8:16, so it is not trimmed.
        const int Top = 100;
        const int Bottom = 2280;
#else
        // Screen.safeArea read top-down and trimmed to 8:16: 10 rows more at the top, 10 fewer at the bottom.
        const int Top = 70;
        const int Bottom = 2230;
#endif

        readonly Scene scene;

        public SceneTests()
        {
            Scene.SetScreen();
            scene = new Scene();
        }

        public void Dispose()
        {
            UnityEngine.Object.DestroyImmediate(scene.root);
        }

        static float Height(PanelLetterbox panel)
        {
            return panel.GetComponent<RectTransform>().rect.height;
        }

        [Fact]
        public void APITestShowsTheInsetsOnItsCanvasAfterTwoSeconds()
        {
            Application.PlayFrames(15, Scene.FrameTime);
            Assert.False(scene.apiTest.canvas.activeSelf);
            Assert.Equal("", scene.apiTest.topText.text);

            Application.PlayFrames(7, Scene.FrameTime);
            Assert.True(scene.apiTest.canvas.activeSelf);
            Assert.Equal("Top : " + Top, scene.apiTest.topText.text);
            Assert.Equal("Bottom : " + Bottom, scene.apiTest.bottomText.text);
            Assert.Equal("Left : 0", scene.apiTest.leftText.text);
            Assert.Equal("Right : 1080", scene.apiTest.rightText.text);
        }

        [Fact]
        public void CanvasLetterboxSwitchesThePanelsOnAndEachFitsItsPartOfTheScreen()
        {
            Assert.False(scene.top.gameObject.activeSelf);
            Application.PlayFrames(1, Scene.FrameTime);

            Assert.True(scene.top.gameObject.activeSelf);
            Assert.True(scene.bottom.gameObject.activeSelf);
            Assert.True(scene.center.gameObject.activeSelf);
            // The canvas is 1920 units high for 2340 pixels.
            Assert.Equal(1920f * Top / 2340f, Height(scene.top), 2);
            Assert.Equal(0f, scene.top.GetComponent<RectTransform>().offsetMax.y);
            Assert.Equal(1920f * (2340 - Bottom) / 2340f, Height(scene.bottom), 2);
            Assert.Equal(0f, scene.bottom.GetComponent<RectTransform>().offsetMin.y);
            Assert.Equal(1920f * (Bottom - Top) / 2340f, Height(scene.center), 2);
            Assert.Equal(1920f * (2340 - Bottom) / 2340f, scene.center.GetComponent<RectTransform>().offsetMin.y, 2);
        }

        [Fact]
        public void SettingAnotherRegionRecomputesThePanel()
        {
            Application.PlayFrames(1, Scene.FrameTime);
            scene.top.region = PanelLetterbox.Region.Bottom;

            Assert.Equal(1920f * (2340 - Bottom) / 2340f, Height(scene.top), 2);
            Assert.Equal(0f, scene.top.GetComponent<RectTransform>().offsetMin.y);
        }

        [Fact]
        public void ScaleMatcherScalesByTheSmallerRatio()
        {
            Application.PlayFrames(1, Scene.FrameTime);

            // The Center panel keeps its width and loses height.
            float heightRatio = (Bottom - Top) / 2340f;
            Assert.Equal(heightRatio, scene.matcher.transform.localScale.x, 4);
            Assert.Equal(heightRatio, scene.matcher.transform.localScale.y, 4);
        }

        [Fact]
        public void CameraEdgeDependentsSitAtTheirScreenPointsOnTheirPlane()
        {
            Application.PlayFrames(1, Scene.FrameTime);

            // The camera is 10 units before the plane, with a vertical field of view of 60 degrees.
            float halfHeight = 10f * (float)Math.Tan(Math.PI / 6);
            float halfWidth = halfHeight * 1080f / 2340f;
            // 108 x 234 pixels from the top-left is 0.8 of the way from the centre to that corner.
            Vector3 corner = scene.cornerInPixels.transform.position;
            Assert.Equal(-0.8f * halfWidth, corner.x, 3);
            Assert.Equal(0.8f * halfHeight, corner.y, 3);
            Assert.Equal(0f, corner.z, 3);
            scene.cornerInPixels.region = CameraEdgeDependent.Region.Bottom;
            scene.cornerInPixels.RepositionRelativeToCamera();
            Assert.Equal(-0.8f * halfHeight, scene.cornerInPixels.transform.position.y, 3);
            // A quarter of the width from the right edge; y is kept.
            Vector3 edge = scene.edgeInRatio.transform.position;
            Assert.Equal(0.5f * halfWidth, edge.x, 3);
            Assert.Equal(1f, edge.y);
        }

        [Fact]
        public void ResolutionSetterReportsTheOriginalAndTheNewResolution()
        {
            Assert.Equal("[ResoluitonSetter Original Resolution:1080x2340\nNew Resolution720x1280\nDownscale Ratio:1]", scene.resolutionSetter.ToString());
        }
    }
}
