using UnityEngine;

using OddOneOut.Extensions;

namespace OddOneOut.Core.UI
{
	public abstract class OddOneOutUIView : MonoBehaviour
	{
		//oneliner events to ensure we can pass a reference of the object that raised the event automatically
		public delegate void OddOneOutUIViewEvent<T>(T view) where T : OddOneOutUIView;
		/// <summary>
		/// The second form carries a value along with the view that raised the event.
		/// </summary>
		public delegate void OddOneOutUIViewEvent<T, U>(T view, U value) where T : OddOneOutUIView;

		//protected constructor to ensure its only used as a base class for concrete views
		protected OddOneOutUIView()
		{
		}

		public OddOneOutUIViewController ViewController
		{
			get;
			protected set;
		}

		/// <summary>
		/// Overrides call this first so ViewController is set before any listener they add can use
		/// it.
		/// </summary>
		public virtual void OnViewLoaded(OddOneOutUIViewController controller)
		{
			this.ViewController = controller;
		}

		public virtual void OnViewUnloaded()
		{
		}

		/// <summary>
		/// Searches all descendants by name, so names here must match the prefab hierarchy exactly;
		/// errors are logged with this view as context.
		/// </summary>
		public T GetChild<T>(string childname) where T : MonoBehaviour
		{
			GameObject childGameObject = transform.FindRecursive(childname)?.gameObject;
			if (childGameObject == null)
			{
				Debug.LogError($"no child with name '{childname}' exists as a child of '{name}'", gameObject);
				return null;
			}

			Component child = childGameObject.GetComponent(typeof(T));
			if (child == null)
				Debug.LogError($"child does not contain a component of type ({typeof(T).Name})", gameObject);

			return child as T;
		}

		//oneliner event handling
		protected void BroadcastUIViewEvent<T>(T view, OddOneOutUIViewEvent<T> evnt) where T : OddOneOutUIView
		{
			evnt?.Invoke(view);
		}

		//oneliner event handling
		protected void BroadcastUIViewEvent<T, U>(T view, OddOneOutUIViewEvent<T, U> evnt, U value) where T : OddOneOutUIView
		{
			evnt?.Invoke(view, value);
		}
	}
}
