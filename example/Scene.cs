using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
#if UNITY_ANDROID
using com.daldedor.plugins.activity;
#endif

namespace LANNOLIX.Letterboxing.Example
{
    /// <summary>
    /// The scene a game would hold these scripts in, built in code as the host would load it.
    /// </summary>
    public class Scene
    {
        public const float FrameTime = 0.1f;

        public GameObject root;
        public PanelLetterbox top;
        public PanelLetterbox bottom;
        public PanelLetterbox center;
        public Vector3[] centerCornersBefore = new Vector3[4];
        public PanelLetterboxDependent dependent;
        public RectTransformScaleMatcher matcher;
        public APITest apiTest;
        public CameraEdgeDependent cornerInPixels;
        public CameraEdgeDependent edgeInRatio;
        public ResolutionSetter resolutionSetter;

        /// <summary>
        /// A 1080 x 2340 screen whose safe area leaves 100 pixels at the top and 60 at the bottom.
        /// </summary>
        public static void SetScreen()
        {
            Screen.SetResolution(1080, 2340, true);
            Screen.safeArea = new Rect(0f, 60f, 1080f, 2180f);
#if UNITY_ANDROID
            MainActivityContainer.activity = new MainActivity { displayWidth = 1080, displayHeight = 2340, cutoutTop = 100, cutoutBottom = 60, networkOperatorName = "Example Carrier" };
#endif
        }

        public Scene()
        {
            root = new GameObject("Scene");

            GameObject canvasObject = Child("Canvas", root.transform);
            RectTransform canvas = canvasObject.AddComponent<RectTransform>();
            CanvasScaler scaler = canvasObject.AddComponent<CanvasScaler>();
            scaler.referenceResolution = new Vector2(1080f, 1920f);
            // Scale With Screen Size, matching height: the canvas is as high as the reference and
            // scaled to the screen.
            float scale = Screen.height / scaler.referenceResolution.y;
            canvas.localScale = new Vector3(scale, scale, scale);
            canvas.offsetMin = new Vector2(0f, 0f);
            canvas.offsetMax = new Vector2(Screen.width / scale, scaler.referenceResolution.y);

            GameObject dependentObject = Child("Top Icon", root.transform);
            dependentObject.transform.position = new Vector3(108f, 2300f, 0f);
            dependent = dependentObject.AddComponent<PanelLetterboxDependent>();
            dependent.region = PanelLetterboxDependent.Region.TopLeft;

            top = Panel("Top", canvas, PanelLetterbox.Region.Top);
            top.dependentGameObjects = new[] { dependent };
            bottom = Panel("Bottom", canvas, PanelLetterbox.Region.Bottom);
            center = Panel("Center", canvas, PanelLetterbox.Region.Center);
            center.GetComponent<RectTransform>().GetWorldCorners(centerCornersBefore);
            GameObject contents = Child("Contents", center.transform);
            contents.AddComponent<RectTransform>();
            matcher = contents.AddComponent<RectTransformScaleMatcher>();

            CanvasLetterbox letterbox = canvasObject.AddComponent<CanvasLetterbox>();
            letterbox.top = top;
            letterbox.bottom = bottom;
            letterbox.left = center;

            GameObject apiCanvas = Child("API Canvas", canvas);
            apiCanvas.SetActive(false);
            apiTest = Child("API Test", root.transform).AddComponent<APITest>();
            apiTest.canvas = apiCanvas;
            apiTest.topText = Child("Top Text", apiCanvas.transform).AddComponent<Text>();
            apiTest.bottomText = Child("Bottom Text", apiCanvas.transform).AddComponent<Text>();
            apiTest.leftText = Child("Left Text", apiCanvas.transform).AddComponent<Text>();
            apiTest.rightText = Child("Right Text", apiCanvas.transform).AddComponent<Text>();

            GameObject cameraObject = Child("Camera", root.transform);
            cameraObject.transform.position = new Vector3(0f, 0f, -10f);
            Camera camera = cameraObject.AddComponent<Camera>();
            cornerInPixels = EdgeDependent("Corner In Pixels", camera, CameraEdgeDependent.Region.TopLeft, CameraEdgeDependent.Measurement.InPixels, new Vector2(108f, 234f));
            edgeInRatio = EdgeDependent("Edge In Ratio", camera, CameraEdgeDependent.Region.Right, CameraEdgeDependent.Measurement.InRatio, new Vector2(0.25f, 0f));

            resolutionSetter = Child("Resolution Setter", root.transform).AddComponent<ResolutionSetter>();
            resolutionSetter.subHdHeight = 1280;
        }

        static GameObject Child(string name, Transform parent)
        {
            GameObject child = new GameObject(name);
            child.transform.parent = parent;
            return child;
        }

        static PanelLetterbox Panel(string name, Transform canvas, PanelLetterbox.Region region)
        {
            GameObject panelObject = Child(name, canvas);
            panelObject.SetActive(false);
            PanelLetterbox panel = panelObject.AddComponent<PanelLetterbox>();
            RectTransform rectTransform = panel.GetComponent<RectTransform>();
            rectTransform.anchorMin = new Vector2(0f, 0f);
            rectTransform.anchorMax = new Vector2(1f, 1f);
            rectTransform.offsetMin = new Vector2(0f, 0f);
            rectTransform.offsetMax = new Vector2(0f, 0f);
            // Unity's serializer sets the field itself; the region property would apply it at once.
            typeof(PanelLetterbox).GetField("_region", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(panel, region);
            return panel;
        }

        static CameraEdgeDependent EdgeDependent(string name, Camera camera, CameraEdgeDependent.Region region, CameraEdgeDependent.Measurement measurement, Vector2 distance)
        {
            GameObject edgeObject = Child(name, camera.transform.parent);
            edgeObject.transform.position = new Vector3(0f, 1f, 0f);
            CameraEdgeDependent edgeDependent = edgeObject.AddComponent<CameraEdgeDependent>();
            edgeDependent.renderingCamera = camera;
            edgeDependent.region = region;
            edgeDependent.measurement = measurement;
            edgeDependent.distanceRelativeToEdge = distance;
            return edgeDependent;
        }
    }
}
