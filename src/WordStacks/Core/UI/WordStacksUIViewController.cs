using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using WordStacks.Core.Utility;
using WordStacks.Extensions;
using Object = UnityEngine.Object;

namespace WordStacks.Core.UI
{
    /// <summary>
    /// Creates and destroys ui views as children of this transform, taking prefabs from
    /// m_ViewPrefabs with one prefab per concrete view type.
    /// </summary>
    public class WordStacksUIViewController : MonoBehaviour
    {
        [SerializeField] private WordStacksUIView[] m_ViewPrefabs;
        private Dictionary<Type, GameObject> ViewPrefabLookup { get; set; }

        private void Awake() { PopulateViewPrefabLookup(); }

        private void PopulateViewPrefabLookup()
        {
            // populate view prefab lookup table
            ViewPrefabLookup = m_ViewPrefabs.ToDictionary(x => x.GetType(), x => x.gameObject);
        }

        /// <summary>
        /// Uses the given prefab directly and skips the lookup table.
        /// </summary>
        public T CreateView<T>(T viewPrefab) where T : WordStacksUIView
        {
            // instantiate and cache ui view component
            var prefabInstance = Instantiate(viewPrefab, transform.position, Quaternion.identity, transform);
            prefabInstance.OnViewLoaded(this);

            // clean name of instance
            prefabInstance.name = viewPrefab.name;

            // return view instance
            return prefabInstance;
        }

        public T CreateView<T>() where T : WordStacksUIView
        {
            // check lookup is populated first
            if(ViewPrefabLookup == null) { PopulateViewPrefabLookup(); }

            // get type of prefab desired to create
            var prefabType = typeof(T);

            // check lookup to ensure type exists
            if (!ViewPrefabLookup.ContainsKey(prefabType))
            {
                // Logging does not stop execution, so the indexer below throws
                // KeyNotFoundException for a type that is not in the table.
                Debug.LogError($"{name} UIViewController does not contain a prefab for type {prefabType} make sure you've assigned it to m_ViewPrefabs");
            }

            // instantiate and cache ui view component
            var prefabInstance = Instantiate(ViewPrefabLookup[prefabType], transform.position, Quaternion.identity, transform).GetComponent<T>();
            prefabInstance.OnViewLoaded(this);

            // clean name of instance
            prefabInstance.name = ViewPrefabLookup[prefabType].name;

            // return view instance
            return prefabInstance;
        }

        /// <summary>
        /// OnViewUnloaded runs before Destroy so OnUnloaded listeners still get a live view;
        /// Destroy itself takes effect at the end of the frame.
        /// </summary>
        public void UnloadView(WordStacksUIView view)
        {
            // unload view, do cleanup
            view.OnViewUnloaded();

            // finally destroy view gameobject
            Destroy(view.gameObject);
        }
    }
}
