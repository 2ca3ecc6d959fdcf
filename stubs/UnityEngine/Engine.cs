// Stand-in for Unity's engine (UnityEngine): time, screen, input and the console, and the host's
// part of the engine, the player loop, which the example and the tests drive. Written from the
// game's scripts; not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public static class Screen
    {
        public static int width = 1000;
        public static int height = 750;
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static Vector3 mousePosition;

        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    // The host's part: what the engine's player loop does each frame. The example and the tests
    // call it; the game's scripts do not.
    public static class Host
    {
        // Awake then OnEnable, and Start, on every script not yet at that point (a level built in
        // code has its fields set before, as a loaded scene has); Update on every enabled script;
        // then the bodies move, and the frame's key presses end.
        public static void Step(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            bool pending = true;
            while (pending)
            {
                pending = false;
                foreach (MonoBehaviour script in Object.FindObjectsOfType<MonoBehaviour>().Where(s => !s.awake))
                {
                    script.awake = pending = true;
                    script.Call("Awake", null);
                    script.Call("OnEnable", null);
                }
                foreach (MonoBehaviour script in Object.FindObjectsOfType<MonoBehaviour>().Where(s => !s.started))
                {
                    script.started = pending = true;
                    script.Call("Start", null);
                }
            }
            foreach (MonoBehaviour script in Object.FindObjectsOfType<MonoBehaviour>())
            {
                if (script.enabled && script.gameObject.activeSelf) script.Call("Update", null);
            }
            foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>().Where(b => !b.isKinematic))
            {
                body.transform.position += body.velocity * deltaTime;
            }
            Input.keysDown.Clear();
        }

        public static void PressKey(KeyCode key) { Input.keysDown.Add(key); }

        // Empties the scene and starts time again, for tests.
        public static void Clear()
        {
            GameObject.all.Clear();
            Time.time = 0f;
            Input.keysDown.Clear();
        }
    }
}
