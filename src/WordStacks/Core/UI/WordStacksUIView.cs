/*
 * Base class for UI screens: the controller calls OnViewLoaded to hand itself over, OnViewUnloaded
 * raises the OnUnloaded callback before the controller destroys the GameObject, and GetChild finds
 * named child controls for subclasses to wire up.
 */
using System;
using UnityEngine;
using WordStacks.Core.Utility;
using WordStacks.Extensions;
using Object = UnityEngine.Object;

namespace WordStacks.Core.UI
{
    public class WordStacksUIView : MonoBehaviour
    {
        public WordStacksUIViewController ViewController { get; protected set; }

        public delegate void WordStacksUIViewEvent(WordStacksUIView view);
        public delegate void WordStacksUIViewEvent<T>(WordStacksUIView view, T value);

        public WordStacksUIViewEvent OnUnloaded;

        public virtual void OnViewLoaded(WordStacksUIViewController controller) { ViewController = controller; }

        public virtual void OnViewUnloaded()
        {
            // broadcast ui event for unload
            BroadcastUIViewEvent(OnUnloaded);
        }

        /// <summary>
        /// Looks up the named child through FindRecursive, takes its component of type T and
        /// returns it cast to T, logging an error when no such component is found.
        /// </summary>
        public T GetChild<T>(string childname) where T : MonoBehaviour
        {
            // try and find child w/ name
            var child = transform.FindRecursive(childname).gameObject;
            if (child == null)
            {
                Debug.LogError($"no child with name '{childname}' exists as a child of '{name}'", gameObject);
            }

            // try and find component on child gameobject
            var component = child.GetComponent(typeof(T));
            if (component == null)
            {
                Debug.LogError("child does not contain a component of type (" + typeof(T).Name + ")", gameObject);
            }

            // return component as T if possible
            return component as T;
        }

        /// <summary>
        /// Null-conditional invoke: with no subscribers the delegate is null and nothing is called.
        /// </summary>
        protected void BroadcastUIViewEvent(WordStacksUIViewEvent evnt) { evnt?.Invoke(this); }
        protected void BroadcastUIViewEvent<T>(WordStacksUIViewEvent<T> evnt, T value) { evnt?.Invoke(this, value); }
    }
}
