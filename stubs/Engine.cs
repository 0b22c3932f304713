// Stand-in for the Unity engine's frame loop: the scene's objects, Start and Update, coroutines,
// Destroy and scene loading. The example drives it frame by frame, as the engine would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        // The build settings: builds scene i by creating its objects.
        public static Action<int> buildScene;
        public static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Object> toDestroy = new List<Object>();
        internal static int? sceneToLoad;
        static readonly List<(MonoBehaviour owner, IEnumerator routine, int frame, float until)> waiting = new();

        public static void Reset()
        {
            roots.Clear();
            toDestroy.Clear();
            waiting.Clear();
            sceneToLoad = null;
            Time.time = Time.deltaTime = Time.frameCount = 0;
            Application.quitRequested = false;
            Debug.log.Clear();
        }

        // Every object of the scene, parents before children.
        public static IEnumerable<GameObject> All() => roots.ToList().SelectMany(Below);

        static IEnumerable<GameObject> Below(GameObject node) => node.transform.children.ToList().SelectMany(c => Below(c.gameObject)).Prepend(node);

        public static void Frame(float deltaTime)
        {
            Time.frameCount++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;

            List<MonoBehaviour> behaviours = All().Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.started))
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            foreach (MonoBehaviour behaviour in behaviours)
                Call(behaviour, "Update");

            foreach (var entry in waiting.ToList())
            {
                if (entry.frame >= Time.frameCount || entry.until > Time.time)
                    continue;
                waiting.Remove(entry);
                // A routine whose owner was destroyed is dropped. Unity also stops coroutines when
                // their object is deactivated, but this stub keeps resuming routines of inactive
                // objects.
                if (entry.owner)
                    Resume(entry.owner, entry.routine);
            }

            // End of the frame.
            foreach (Object obj in toDestroy)
                if (obj is GameObject gameObject)
                {
                    gameObject.transform.Detach();
                    MarkDestroyed(gameObject);
                }
                else if (obj is Component component)
                {
                    component.gameObject.components.Remove(component);
                    component.destroyed = true;
                }
            toDestroy.Clear();
            Input.keysDown.Clear();
            Input.axes.Clear();
            Input.touches = new Touch[0];
            if (sceneToLoad is int scene)
            {
                roots.Clear();
                waiting.Clear();
                sceneToLoad = null;
                buildScene(scene);
            }
        }

        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (!routine.MoveNext())
                return;
            // Any yielded value other than WaitForSeconds, WaitForFixedUpdate included, only waits
            // until the next frame here, not for the physics step as in Unity.
            float seconds = routine.Current is WaitForSeconds wait ? wait.seconds : 0;
            waiting.Add((owner, routine, Time.frameCount, Time.time + seconds));
        }

        static void MarkDestroyed(GameObject gameObject)
        {
            gameObject.destroyed = true;
            foreach (Component component in gameObject.components)
                component.destroyed = true;
            foreach (Transform child in gameObject.transform.children)
                MarkDestroyed(child.gameObject);
        }

        static void Call(MonoBehaviour behaviour, string message) =>
            behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)
                ?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);
    }
}
