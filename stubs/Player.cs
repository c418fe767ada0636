/*
 * Stand-in for the Unity player's frame loop. Each frame of a fixed 1/60 s runs Awake of new active
 * behaviours, Start before their first Update, Update, the coroutines, the tweens, the destroys, and
 * last a pending scene load. The host builds the scenes and calls Frame or Run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DG.Tweening;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Player
    {
        public const float FRAME = 1f / 60f;
        static float time;
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly HashSet<GameObject> kept = new HashSet<GameObject>();
        internal static readonly List<GameObject> destroyQueue = new List<GameObject>();
        static readonly List<(MonoBehaviour owner, IEnumerator routine, float resumeAt)> coroutines = new List<(MonoBehaviour, IEnumerator, float)>();

        // Back to a new start: every object destroyed, saved values and ads cleared.
        public static void Reset()
        {
            foreach (GameObject go in roots.ToArray())
            {
                DestroyNow(go);
            }
            kept.Clear();
            destroyQueue.Clear();
            coroutines.Clear();
            Tweener.running.Clear();
            time = 0;
            Input.mouseHeld = Input.heldLastFrame = false;
            PlayerPrefs.DeleteAll();
            Advertisement.Reset();
            SceneManager.Reset();
        }

        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / FRAME); i++)
            {
                Frame();
            }
        }

        public static void Frame()
        {
            time += FRAME;
            foreach (MonoBehaviour mb in Behaviours().Where(b => !b.awoken))
            {
                Awake(mb);
            }
            foreach (MonoBehaviour mb in Behaviours().Where(b => b.awoken && !b.started))
            {
                mb.started = true;
                Call(mb, "Start");
            }
            foreach (MonoBehaviour mb in Behaviours().Where(b => b.started))
            {
                Call(mb, "Update");
            }
            foreach (var co in coroutines.ToArray())
            {
                if (co.owner == null)
                {
                    coroutines.Remove(co);
                }
                else if (co.owner.gameObject.activeInHierarchy && time >= co.resumeAt - 0.0001f)
                {
                    coroutines.Remove(co);
                    Step(co.owner, co.routine);
                }
            }
            Tweener.StepAll(FRAME);
            foreach (GameObject go in destroyQueue.ToArray())
            {
                DestroyNow(go);
            }
            destroyQueue.Clear();
            Input.heldLastFrame = Input.mouseHeld;
            SceneManager.LoadPending();
        }

        // Active objects, parents before children, in the order of the hierarchy.
        public static List<GameObject> ActiveObjects()
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject go in roots.ToArray())
            {
                AddActive(go, list);
            }
            return list;
        }

        static void AddActive(GameObject go, List<GameObject> list)
        {
            if (go.activeSelf && !go.destroyed)
            {
                list.Add(go);
                foreach (Transform child in go.transform.children)
                {
                    AddActive(child.gameObject, list);
                }
            }
        }

        static List<MonoBehaviour> Behaviours() => ActiveObjects().SelectMany(go => go.components.OfType<MonoBehaviour>()).ToList();

        static void Awake(MonoBehaviour mb)
        {
            mb.awoken = true;
            Call(mb, "Awake");
        }

        static void Call(MonoBehaviour mb, string method)
        {
            if (!mb.destroyed)
            {
                MethodInfo m = mb.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
                // The returned value is dropped, so a Start written as an IEnumerator runs none of
                // its body, unlike Unity, which starts such a Start as a coroutine.
                m?.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
        }

        // Clones the object with its children and components, a root of the scene, and runs the
        // clones' Awake at once.
        internal static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject clone = Copy(original);
            clone.name = original.name + "(Clone)";
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            List<GameObject> list = new List<GameObject>();
            AddActive(clone, list);
            foreach (GameObject go in list)
            {
                go.components.OfType<MonoBehaviour>().ToList().ForEach(Awake);
            }
            return clone;
        }

        static GameObject Copy(GameObject original)
        {
            GameObject go = new GameObject(original.name);
            go.SetActive(original.activeSelf);
            go.transform.localPosition = original.transform.localPosition;
            go.transform.localScale = original.transform.localScale;
            go.transform.rotation = original.transform.rotation;
            foreach (Component c in original.components.Where(c => !(c is Transform)))
            {
                go.components.Add(c.CopyTo(go));
            }
            foreach (Transform child in original.transform.children)
            {
                Copy(child.gameObject).transform.SetParent(go.transform, false);
            }
            return go;
        }

        internal static void DestroyNow(GameObject go)
        {
            if (go.destroyed)
            {
                return;
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                DestroyNow(child.gameObject);
            }
            Transform parent = go.transform.parent;
            if ((object)parent == null)
            {
                roots.Remove(go);
            }
            else
            {
                parent.children.Remove(go.transform);
            }
            go.destroyed = true;
            // Components are only marked destroyed and no OnDestroy is called, unlike Unity, which
            // calls it.
            go.components.ForEach(c => c.destroyed = true);
        }

        // Every object that DontDestroyOnLoad did not keep is destroyed.
        internal static void ClearScene()
        {
            foreach (GameObject go in roots.Where(go => !kept.Contains(go)).ToArray())
            {
                DestroyNow(go);
            }
        }

        // Runs the routine to its first yield; it then waits a frame, or the seconds of a
        // WaitForSeconds.
        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine) => Step(owner, routine);

        static void Step(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                // Any yield other than WaitForSeconds waits one frame, unlike Unity, where a
                // yielded Coroutine waits for that coroutine to end.
                float wait = routine.Current is WaitForSeconds w ? w.seconds : FRAME;
                coroutines.Add((owner, routine, time + wait));
            }
        }
    }
}
