/*
 * Base class for every LinkTwo screen. The view controller calls OnViewLoaded right after
 * instantiating a view, and that is the only place ViewController is set. Overrides that later use
 * ViewController must call base first. OnViewUnloaded runs just before the controller destroys the
 * view. GetChild finds named descendants for wiring buttons and labels. The broadcast helpers
 * raise view delegates only when they have subscribers.
 */
using LinkTwo.Extensions;
using UnityEngine;
using UnityEngine.UI;

namespace LinkTwo.Core.UI
{
    public abstract class LinkTwoUIView : MonoBehaviour
    {
        public LinkTwoUIViewController ViewController { get; protected set; }

        public delegate void LinkTwoUIViewEvent<in T>(T view) where T : LinkTwoUIView;

        public delegate void LinkTwoUIViewEvent<in T, in U>(T view, U value) where T : LinkTwoUIView;

        public virtual void OnViewLoaded(LinkTwoUIViewController controller)
        {
            this.ViewController = controller;
        }

        public virtual void OnViewUnloaded()
        {
        }

        /// <summary>
        /// Looks a child up by name at any depth and returns its component of type T. A missing
        /// child or component is logged with this view as context and returns null.
        /// </summary>
        public T GetChild<T>(string childname) where T : MonoBehaviour
        {
            // The null-conditional turns a missing descendant into a null object, which the check
            // below then reports.
            GameObject child = transform.FindRecursive(childname)?.gameObject;

            if (child == null)
            {
                Debug.LogError(
                    $"no child with name '{childname}' exists as a child of '{this.name}'"
                    , this.gameObject);
                // Callers that chain straight onto the result, as the views do with onClick, throw
                // a NullReferenceException after this log.
                return null;
            }

            var component = child.GetComponent(typeof(T)) as T;

            if (component == null)
            {
                Debug.LogError(
                    $"child does not contain a component of type ({typeof(T).Name})"
                    , this.gameObject);
            }

            // This is null when the component is missing. The error is logged but the method still
            // returns.
            return component;
        }

        protected void BroadcastUIViewEvent<T>(T view, LinkTwoUIViewEvent<T> evnt)
            where T : LinkTwoUIView
        {
            // Raising an event with no subscribers does nothing.
            evnt?.Invoke(view);
        }

        protected void BroadcastUIViewEvent<T, U>(T view, LinkTwoUIViewEvent<T, U> evnt, U value)
            where T : LinkTwoUIView
        {
            evnt?.Invoke(view, value);
        }
    }
}
