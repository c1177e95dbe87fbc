/*
 * Sets a 1080 x 2340 screen, builds the scene and plays 22 frames of 0.1 s, then prints the
 * letterbox panels' offsets, the positions and scale of the scripts that follow them, and the API
 * test's texts. After that it drives a RectTransformDependent by hand with the center panel's
 * corners from before and after those frames. It then saves, overwrites, loads, checks and deletes
 * native keys and reads the carrier name. SetScreen has to run first, because the Scene
 * constructor reads the screen size.
 */
using System;
using UnityEngine;

namespace LANNOLIX.Letterboxing.Example
{
    /// <summary>
    /// Does the host's part: sets the screen, builds the scene, plays it and prints what came out.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            // With 2340 pixels of height against the 1920 reference, the canvas scale is 2340 /
            // 1920 = 1.21875 and its width is 1080 / 1.21875 ≈ 886 units; calling this after new
            // Scene would size the canvas from the default screen instead.
            Scene.SetScreen();
            Application.productName = "Letterboxing Example";
            Scene scene = new Scene();
            // APITest's coroutine waits 1 s twice, so 2.2 s of frames see it finish.
            Application.PlayFrames(22, Scene.FrameTime);

            Console.WriteLine();
            foreach (PanelLetterbox panel in new[] { scene.top, scene.bottom, scene.center })
            {
                RectTransform rectTransform = panel.GetComponent<RectTransform>();
                Console.WriteLine(panel.gameObject.name + " panel: offsetMin " + rectTransform.offsetMin + ", offsetMax " + rectTransform.offsetMax);
            }
            // GetWorldCorners fills bottom-left, top-left, top-right and bottom-right in that
            // order, so indices 0 and 2 span the whole rect.
            Vector3[] topCorners = new Vector3[4];
            scene.top.GetComponent<RectTransform>().GetWorldCorners(topCorners);
            Console.WriteLine("PanelLetterboxDependent, TopLeft of the Top panel: " + scene.dependent.transform.position + " in " + topCorners[0] + " to " + topCorners[2]);
            Console.WriteLine("RectTransformScaleMatcher localScale: " + scene.matcher.transform.localScale);
            Console.WriteLine("CameraEdgeDependent TopLeft, 108 x 234 pixels: " + scene.cornerInPixels.transform.position);
            Console.WriteLine("CameraEdgeDependent Right, 0.25 of the width: " + scene.edgeInRatio.transform.position);
            Console.WriteLine("APITest: " + scene.apiTest.topText.text + ", " + scene.apiTest.bottomText.text + ", " + scene.apiTest.leftText.text + ", " + scene.apiTest.rightText.text);
            Console.WriteLine(scene.resolutionSetter.ToString());

            Vector3[] centerCornersAfter = new Vector3[4];
            scene.center.GetComponent<RectTransform>().GetWorldCorners(centerCornersAfter);
            // No frames are played after this, so none of its Start or Update calls run; only the
            // two corner calls below act on it.
            RectTransformDependent follower = new GameObject("Center Follower").AddComponent<RectTransformDependent>();
            follower.region = RectTransformDependent.Region.Center;
            follower.transform.position = new Vector3(540f, 1170f, 0f);
            // Vector3 is a struct, so this copy keeps the position from before the corner calls.
            Vector3 followerStart = follower.transform.position;
            follower.SetBaseCorners(scene.centerCornersBefore);
            follower.SetCurrentCorners(centerCornersAfter);
            Console.WriteLine("RectTransformDependent, Center: from " + followerStart + " in " + scene.centerCornersBefore[0] + " to " + scene.centerCornersBefore[2]
                + ", to " + follower.transform.position + " in " + centerCornersAfter[0] + " to " + centerCornersAfter[2]);

            SwallowNativeAPI.NativeAPI api = SwallowNativeAPI.Instance.api;
            api.SaveKey("player", "Ada");
            api.SaveKey("level", "3");
            // Saves the same alias a second time; the load below shows whether the later value
            // replaces the earlier one.
            api.SaveKey("level", "4");
            Console.WriteLine("LoadKey(player): " + api.LoadKey("player") + ", LoadKey(level): " + api.LoadKey("level"));
            Console.WriteLine("HasKey(never saved): " + api.HasKey("never saved"));
            api.DeleteKey("player");
            Console.WriteLine("HasKey(player) after DeleteKey: " + api.HasKey("player"));
            api.GetCarrierName(out string carrierName);
            Console.WriteLine("Carrier name: " + carrierName);
        }
    }
}
