// Stands in for Unity's player: it plays frames, calling Awake, Start and Update on the scripts and
// resuming their coroutines, and holds the Screen, Application, Time and Debug that they read.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    static class PlayerLoop
    {
        class Coroutine
        {
            internal MonoBehaviour owner;
            internal IEnumerator routine;
            internal int resumeFrame;
            internal float resumeTime;
        }

        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static int frame;

        internal static void Register(MonoBehaviour behaviour)
        {
            behaviours.Add(behaviour);
        }

        internal static void Awake(MonoBehaviour behaviour)
        {
            behaviour.awoken = true;
            Invoke(behaviour, "Awake");
        }

        static bool Playing(MonoBehaviour behaviour)
        {
            return !behaviour.destroyed && behaviour.gameObject.activeInHierarchy;
        }

        static void Invoke(MonoBehaviour behaviour, string methodName)
        {
            for (Type type = behaviour.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            {
                MethodInfo method = type.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
                if (method != null)
                {
                    try
                    {
                        if (method.Invoke(behaviour, null) is IEnumerator routine)
                        {
                            Resume(new Coroutine { owner = behaviour, routine = routine });
                        }
                    }
                    catch (TargetInvocationException e)
                    {
                        Debug.LogException(e.InnerException);
                    }
                    return;
                }
            }
        }

        static void Resume(Coroutine coroutine)
        {
            coroutines.Remove(coroutine);
            try
            {
                if (!coroutine.routine.MoveNext())
                {
                    return;
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return;
            }
            coroutine.resumeFrame = frame + 1;
            // Only WaitForSeconds delays past the next frame. Any other yielded value, such as
            // null or a nested IEnumerator, waits exactly one frame, unlike Unity, which runs a
            // nested routine to its end before resuming.
            coroutine.resumeTime = coroutine.routine.Current is WaitForSeconds wait ? Time.time + wait.seconds : Time.time;
            coroutines.Add(coroutine);
        }

        internal static void PlayFrames(int frameCount, float frameTime)
        {
            for (int i = 0; i < frameCount; i++)
            {
                behaviours.RemoveAll(behaviour => behaviour.destroyed);
                coroutines.RemoveAll(coroutine => coroutine.owner.destroyed);
                List<MonoBehaviour> starting;
                while ((starting = behaviours.Where(behaviour => !behaviour.started && Playing(behaviour)).ToList()).Count > 0)
                {
                    foreach (MonoBehaviour behaviour in starting)
                    {
                        behaviour.started = true;
                        Invoke(behaviour, "Start");
                    }
                }
                foreach (MonoBehaviour behaviour in behaviours.ToList())
                {
                    if (behaviour.started && Playing(behaviour))
                    {
                        Invoke(behaviour, "Update");
                    }
                }
                foreach (Coroutine coroutine in coroutines.ToList())
                {
                    // A coroutine whose object is inactive is only skipped and resumes when the
                    // object is active again, unlike Unity, which stops a coroutine when its
                    // GameObject is deactivated.
                    if (Playing(coroutine.owner) && frame >= coroutine.resumeFrame && Time.time >= coroutine.resumeTime)
                    {
                        Resume(coroutine);
                    }
                }
                frame++;
                Time.time += frameTime;
            }
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Time
    {
        /// <summary>
        /// Game time in seconds at the start of this frame.
        /// </summary>
        public static float time { get; internal set; }
    }

    public static class Application
    {
        public static string productName { get; set; } = "Letterboxing";

        /// <summary>
        /// False unless a test or the example sets it to stand for the editor.
        /// </summary>
        public static bool isEditor { get; set; }

        /// <summary>
        /// The stand-in's own call: plays frameCount frames, each frameTime seconds of game time long.
        /// </summary>
        public static void PlayFrames(int frameCount, float frameTime)
        {
            PlayerLoop.PlayFrames(frameCount, frameTime);
        }
    }

    public static class Screen
    {
        static Rect? _safeArea;

        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;

        /// <summary>
        /// In pixels, with its origin at the bottom-left; the whole screen unless the device sets it.
        /// </summary>
        public static Rect safeArea
        {
            get { return _safeArea ?? new Rect(0f, 0f, width, height); }
            // Unity's Screen.safeArea is read-only; here the example or a test sets it, and
            // SetResolution leaves it unchanged.
            set { _safeArea = value; }
        }

        /// <summary>
        /// The size changes at once and fullscreen is ignored, unlike Unity, which applies a
        /// resolution change only after the current frame ends.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Out.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine(message);
        }

        public static void LogException(Exception exception)
        {
            Console.Error.WriteLine(exception.GetType().Name + ": " + exception.Message + "\n" + exception.StackTrace);
        }
    }
}
