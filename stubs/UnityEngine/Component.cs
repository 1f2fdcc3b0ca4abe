// Stand-in for the Unity engine: no rendering, no sound output, input from the host.
using System;
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        internal bool awoken;
        GameObject _gameObject;

        public GameObject gameObject
        {
            get { if (destroyed) throw new MissingReferenceException(this); return _gameObject; }
            internal set { _gameObject = value; }
        }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
        public bool isActiveAndEnabled { get { return enabled && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
    }

    /// <summary>Thrown, as in Unity, when a destroyed object is used.</summary>
    public class MissingReferenceException : Exception
    {
        /// <summary>
        /// Unity's message for this case goes on with a second sentence of advice; this stub gives
        /// only the first.
        /// </summary>
        internal MissingReferenceException(Object o)
            : base("The object of type '" + o.GetType().Name + "' has been destroyed but you are still trying to access it.") { }
    }

    public sealed class Coroutine
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal System.Func<bool> waitFor;
        internal bool done;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}
