// Stand-in for Unity's scene loading (UnityEngine.SceneManagement) and its frame loop, not Unity itself:
// LoadSceneAsync for src/, and for the host the scene builders, LoadScene and Run.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // For the host: what builds each scene, by name.
        public static Dictionary<string, Action> builders = new Dictionary<string, Action>();
        internal static bool loading;
        internal static double time;
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        static List<AsyncOperation> operations = new List<AsyncOperation>();

        /// <summary>
        /// Loads nothing itself: the scene is built whole at the end of the next Run frame, where
        /// Unity loads it in the background.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            Console.WriteLine("loading scene " + sceneName);
            AsyncOperation operation = new AsyncOperation { sceneName = sceneName };
            operations.Add(operation);
            return operation;
        }

        // Drops the current scene's objects, builds the named scene, then runs Awake.
        public static void LoadScene(string sceneName)
        {
            // Loads at once within this call, unlike Unity, where LoadScene takes effect in the
            // next frame. A name with no builder gives an empty scene here, which Unity would
            // refuse to load.
            GameObject.all.Clear();
            coroutines.Clear();
            operations.Clear();
            Action build;
            loading = true;
            if (builders.TryGetValue(sceneName, out build))
            {
                build();
            }
            loading = false;
            Console.WriteLine("scene " + sceneName + (build == null ? " unknown: empty scene" : " loaded"));
            foreach (GameObject root in GameObject.all.Where(g => g.transform.parent == null).ToList())
            {
                if (root.activeSelf)
                {
                    root.Awaken();
                }
            }
        }

        // For the host: frames of 1/60 s, each in Unity's order.
        public static void Run(float seconds)
        {
            for (int frame = 0; frame < Math.Round(seconds * 60); frame++)
            {
                time += Time.deltaTime;
                Input.NextFrame();
                MonoBehaviour[] behaviours = Object.FindObjectsOfType<MonoBehaviour>().Where(b => b.enabled).ToArray();
                foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.started))
                {
                    behaviour.started = true;
                    behaviour.Message("Start");
                }
                foreach (MonoBehaviour behaviour in behaviours.Where(b => b.gameObject.activeInHierarchy && b.enabled))
                {
                    behaviour.Message("Update");
                }
                foreach (Coroutine coroutine in coroutines.ToList())
                {
                    if (!coroutine.owner.gameObject.activeInHierarchy)
                    {
                        coroutines.Remove(coroutine);
                    }
                    else if (time >= coroutine.resumeAt)
                    {
                        coroutine.Step();
                    }
                }
                AsyncOperation operation = operations.FirstOrDefault(o => o.allowSceneActivation);
                if (operation != null)
                {
                    LoadScene(operation.sceneName);
                }
            }
        }
    }
}
