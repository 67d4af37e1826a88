// Stand-in for the Unity engine: the host's frame loop, used by the start program and by tests.
// Each frame: Start before a behaviour's first Update, then Update, coroutines, LateUpdate, and the frame's
// Destroys, then OnApplicationQuit after a frame that asked to quit. Also the key state that Input answers
// from, and the data folders.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>The fixed length of one frame in seconds (unscaled).</summary>
        public const float FrameStep = 1f / 60f;

        /// <summary>The folder the project's shipped data is read from (Resources/ and AssetBundles/ below it).</summary>
        public static string DataPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "Data");

        /// <summary>Overrides Application.persistentDataPath when set (else $GAME_PERSISTENT_DATA_PATH, else a folder under the user's local data).</summary>
        public static string PersistentDataPath { get; set; }

        /// <summary>Set by Application.Quit.</summary>
        public static bool QuitRequested { get; internal set; }
        internal static bool s_QuitPending;

        /// <summary>Called with each clip that an AudioSource starts playing (the host's speaker).</summary>
        public static Action<AudioClip> SoundPlayed { get; set; }

        /// <summary>Exceptions thrown by messages and coroutines (logged and swallowed, as the engine does).</summary>
        public static List<Exception> Exceptions { get; } = new List<Exception>();

        internal static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
        static readonly Dictionary<KeyCode, bool> s_Pending = new Dictionary<KeyCode, bool>();

        /// <summary>Holds or releases a key from the next frame on; Input.GetKeyDown is true only in the frame it went down.</summary>
        public static void SetKey(KeyCode key, bool held) => s_Pending[key] = held;

        /// <summary>Runs one frame.</summary>
        public static void RunFrame()
        {
            Time.Advance(FrameStep);

            s_Down.Clear();
            foreach (var kv in s_Pending)
            {
                if (kv.Value) { if (s_Held.Add(kv.Key)) s_Down.Add(kv.Key); }
                else s_Held.Remove(kv.Key);
            }
            s_Pending.Clear();

            foreach (var b in ObjectTree.ActiveBehaviours())
            {
                if (b.m_Started || !b.Runs) continue;
                b.m_Started = true;
                Messages.Call(b, "Start");
            }
            Call("Update");
            Coroutines.RunFrame();
            Call("LateUpdate");
            ObjectTree.ProcessDestroys();
            if (!s_QuitPending) return;
            s_QuitPending = false;
            foreach (var b in ObjectTree.ActiveBehaviours()) Messages.Call(b, "OnApplicationQuit");
        }

        static void Call(string message)
        {
            int changes = ObjectTree.s_Changes;
            // While the tree is as the list was taken, each of its objects is still live and active in the hierarchy.
            foreach (var (b, m) in ObjectTree.ActiveBehaviours(message))
                if (b.m_Started && (ObjectTree.s_Changes == changes ? b.enabled : b.Runs)) Messages.Call(b, m);
        }

        public static void RunFrames(int n)
        {
            for (int i = 0; i < n; i++) RunFrame();
        }

        /// <summary>Destroys every object and clears time, input, the quit request and the logged exceptions (for tests).</summary>
        public static void Reset()
        {
            ObjectTree.DestroyAll();
            Coroutines.Clear();
            Time.Reset();
            s_Held.Clear();
            s_Down.Clear();
            s_Pending.Clear();
            QuitRequested = s_QuitPending = false;
            SoundPlayed = null;
            Exceptions.Clear();
        }
    }
}
