/*
 * Creates and destroys the LinkTwo screens. Awake maps each assigned prefab's concrete view type
 * to its GameObject. CreateView<T>() looks up the prefab by T, instantiates it under this
 * transform at this position, and calls OnViewLoaded with this controller. It then copies the
 * prefab's name to the instance. UnloadView runs the view's unload hook and then destroys it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LinkTwo.Extensions;
using UnityEngine;
using UnityEngine.UI;

namespace LinkTwo.Core.UI
{
    public class LinkTwoUIViewController : MonoBehaviour
    {
        [SerializeField]
        private LinkTwoUIView[] m_ViewPrefabs;

        private Dictionary<Type, GameObject> ViewPrefabLookup { get; set; }

        private void Awake()
        {
            PopulateViewPrefabLookup();
        }

        private void PopulateViewPrefabLookup()
        {
            // Keys are the runtime type, so T must match exactly. Two prefabs of the same view
            // type make ToDictionary throw an ArgumentException.
            ViewPrefabLookup = m_ViewPrefabs.ToDictionary(x => x.GetType(), x => x.gameObject);
        }

        public T CreateView<T>(T viewPrefab) where T : LinkTwoUIView
        {
            var obj = Instantiate(viewPrefab, this.transform.position, Quaternion.identity, this.transform);
            obj.OnViewLoaded(this);
            // Copying the prefab name drops Unity's "(Clone)" suffix. This happens after
            // OnViewLoaded, so load-time log messages still show the clone name.
            obj.name = viewPrefab.name;
            return obj;
        }

        public T CreateView<T>() where T : LinkTwoUIView
        {
            // Builds the map lazily in case a view is requested before this component's Awake has
            // run.
            if (ViewPrefabLookup == null)
            {
                PopulateViewPrefabLookup();
            }

            var type = typeof(T);

            if (!ViewPrefabLookup.ContainsKey(type))
            {
                Debug.LogError(string.Format(
                    "{0} UIViewController does not contain a prefab for type {1} make sure you've assigned it to m_ViewPrefabs",
                    this.name, type.Name));
                // An unregistered type returns null. Callers that use the result straight away
                // then throw.
                return null;
            }

            var obj = Instantiate(ViewPrefabLookup[type], this.transform.position, Quaternion.identity, this.transform)
                .GetComponent<T>();
            obj.OnViewLoaded(this);
            obj.name = ViewPrefabLookup[type].name;
            return obj;
        }

        public void UnloadView(LinkTwoUIView viewInstance)
        {
            viewInstance.OnViewUnloaded();
            // Unity's Destroy takes effect at the end of the frame, so the view object still
            // exists for the rest of the current click handler.
            Destroy(viewInstance.gameObject);
        }
    }
}
