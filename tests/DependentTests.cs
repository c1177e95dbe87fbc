/*
 * Checks that dependents placed against a rect keep the same fraction of that rect when its
 * corners change, and that a camera-edge dependent with no camera only logs an error. Each test
 * creates objects through Dependent, gives a region, then base corners, then current corners, and
 * checks the result with AssertAt, which also destroys the object.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

namespace LANNOLIX.Letterboxing.Tests
{
    /// <summary>
    /// A rect from (0, 0) to (400, 800) that shrinks to (100, 200) to (300, 600), with the object a
    /// quarter of the way across and three quarters of the way up.
    /// </summary>
    public class DependentTests
    {
        /// <summary>
        /// Corners are ordered bottom-left, top-left, top-right, bottom-right, the same order
        /// RectTransform.GetWorldCorners fills.
        /// </summary>
        static readonly Vector3[] BaseCorners = Corners(0f, 0f, 400f, 800f);
        static readonly Vector3[] ShrunkCorners = Corners(100f, 200f, 300f, 600f);
        /// <summary>
        /// Place is 100/400 = 0.25 across and 600/800 = 0.75 up the base rect.
        /// </summary>
        static readonly Vector3 Place = new Vector3(100f, 600f, 5f);
        /// <summary>
        /// In the shrunk rect: x = 100 + 0.25 × 200 = 150 and y = 200 + 0.75 × 400 = 500.
        /// </summary>
        const float ShrunkX = 150f;
        const float ShrunkY = 500f;

        static Vector3[] Corners(float left, float bottom, float right, float top)
        {
            return new[] { new Vector3(left, bottom, 0f), new Vector3(left, top, 0f), new Vector3(right, top, 0f), new Vector3(right, bottom, 0f) };
        }

        static void AssertAt(float x, float y, Transform transform)
        {
            Assert.Equal(x, transform.position.x, 3);
            Assert.Equal(y, transform.position.y, 3);
            Assert.Equal(Place.z, transform.position.z);
            UnityEngine.Object.DestroyImmediate(transform.gameObject);
        }

        static T Dependent<T>() where T : MonoBehaviour
        {
            T dependent = new GameObject("Dependent").AddComponent<T>();
            dependent.transform.position = Place;
            return dependent;
        }

        [Theory]
        [InlineData(PanelLetterboxDependent.Region.Top, false, true)]
        [InlineData(PanelLetterboxDependent.Region.Bottom, false, true)]
        [InlineData(PanelLetterboxDependent.Region.Left, true, false)]
        [InlineData(PanelLetterboxDependent.Region.Right, true, false)]
        [InlineData(PanelLetterboxDependent.Region.TopLeft, true, true)]
        [InlineData(PanelLetterboxDependent.Region.BottomLeft, true, true)]
        [InlineData(PanelLetterboxDependent.Region.TopRight, true, true)]
        [InlineData(PanelLetterboxDependent.Region.BottomRight, true, true)]
        public void PanelLetterboxDependentKeepsItsFractionOfTheRect(PanelLetterboxDependent.Region region, bool movesX, bool movesY)
        {
            // With current corners equal to the base ones, every region must leave the object
            // where it was.
            PanelLetterboxDependent unchanged = Dependent<PanelLetterboxDependent>();
            unchanged.region = region;
            unchanged.SetBaseCorners(BaseCorners);
            unchanged.SetCurrentCorners(BaseCorners);
            AssertAt(Place.x, Place.y, unchanged.transform);

            PanelLetterboxDependent shrunk = Dependent<PanelLetterboxDependent>();
            shrunk.region = region;
            shrunk.SetBaseCorners(BaseCorners);
            shrunk.SetCurrentCorners(ShrunkCorners);
            // Top and Bottom move only y, Left and Right only x, and the corner regions move both.
            AssertAt(movesX ? ShrunkX : Place.x, movesY ? ShrunkY : Place.y, shrunk.transform);
        }

        [Fact]
        public void PanelLetterboxDependentTakesBothSetsOfCornersFromItsControllingRect()
        {
            // With both anchors at 0.5 and no parent, the rect's size comes only from the offsets:
            // 400 by 800.
            RectTransform controlling = new GameObject("Controlling Rect").AddComponent<RectTransform>();
            controlling.offsetMin = new Vector2(0f, 0f);
            controlling.offsetMax = new Vector2(400f, 800f);
            PanelLetterboxDependent dependent = Dependent<PanelLetterboxDependent>();
            dependent.region = PanelLetterboxDependent.Region.BottomLeft;
            dependent.controllingRectTransform = controlling;
            // These corners lie away from both the base and the shrunk rect, so landing at (150,
            // 500) shows that the dependent read the controlling rect instead of these.
            Vector3[] panelCorners = Corners(1000f, 1000f, 2000f, 3000f);

            dependent.SetBaseCorners(panelCorners);
            // Moving the rect to (100, 200) and giving it a 200 by 400 size makes its corners
            // match ShrunkCorners.
            controlling.position = new Vector3(100f, 200f, 0f);
            controlling.offsetMax = new Vector2(200f, 400f);
            dependent.SetCurrentCorners(panelCorners);
            AssertAt(ShrunkX, ShrunkY, dependent.transform);
            UnityEngine.Object.DestroyImmediate(controlling.gameObject);
        }

        [Theory]
        [InlineData(RectTransformDependent.Region.Center, true, true)]
        [InlineData(RectTransformDependent.Region.Top, false, true)]
        [InlineData(RectTransformDependent.Region.Bottom, false, true)]
        [InlineData(RectTransformDependent.Region.Left, true, false)]
        [InlineData(RectTransformDependent.Region.Right, true, false)]
        [InlineData(RectTransformDependent.Region.TopLeft, true, true)]
        [InlineData(RectTransformDependent.Region.BottomLeft, true, true)]
        [InlineData(RectTransformDependent.Region.TopRight, true, true)]
        [InlineData(RectTransformDependent.Region.BottomRight, true, true)]
        public void RectTransformDependentKeepsItsFractionOfTheRect(RectTransformDependent.Region region, bool movesX, bool movesY)
        {
            RectTransformDependent unchanged = Dependent<RectTransformDependent>();
            unchanged.region = region;
            unchanged.SetBaseCorners(BaseCorners);
            unchanged.SetCurrentCorners(BaseCorners);
            AssertAt(Place.x, Place.y, unchanged.transform);

            RectTransformDependent shrunk = Dependent<RectTransformDependent>();
            shrunk.region = region;
            shrunk.SetBaseCorners(BaseCorners);
            shrunk.SetCurrentCorners(ShrunkCorners);
            AssertAt(movesX ? ShrunkX : Place.x, movesY ? ShrunkY : Place.y, shrunk.transform);
        }

        [Fact]
        public void CameraEdgeDependentWithoutACameraLogsItsErrorAndStaysWhereItIs()
        {
            CameraEdgeDependent dependent = Dependent<CameraEdgeDependent>();
            StringWriter errors = new StringWriter();
            TextWriter standardError = Console.Error;
            // Console.Error is swapped for a StringWriter so the logged message can be read. The
            // finally block restores it even if the call throws, so later tests still write to the
            // real error stream.
            Console.SetError(errors);
            try
            {
                dependent.RepositionRelativeToCamera();
            }
            finally
            {
                Console.SetError(standardError);
            }
            Assert.Contains("There is no Camera available", errors.ToString());
            // The position is unchanged, so a missing camera leaves the object where it was.
            AssertAt(Place.x, Place.y, dependent.transform);
        }
    }
}
