/*
 * Instantiates screen prefabs by component type: the serialized prefab array becomes a lookup from
 * each view's concrete type to its GameObject, CreateView clones the matching prefab under this
 * transform and hands it this controller through OnViewLoaded, and UnloadView calls OnViewUnloaded
 * before destroying the instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace OneLine.Core.UI
{
    public class OneLineUIViewController : MonoBehaviour
    {
        [SerializeField]
        private OneLineUIView[] m_ViewPrefabs;

        private Dictionary<Type, GameObject> ViewPrefabLookup { get; set; }

        private void Awake()
        {
            PopulateViewPrefabLookup();
        }

        private void PopulateViewPrefabLookup()
        {
            // ToDictionary throws if two prefabs share a view type, so each type may appear only
            // once.
            ViewPrefabLookup = m_ViewPrefabs.ToDictionary(x => x.GetType(), x => x.gameObject);
        }

        public T CreateView<T>() where T : OneLineUIView
        {
            // Also built here in case CreateView is called before this object's Awake.
            if (ViewPrefabLookup == null)
            {
                PopulateViewPrefabLookup();
            }

            var type = typeof(T);

            // Only the exact type T matches; a prefab whose view is a subclass of T is not found.
            if (!ViewPrefabLookup.ContainsKey(type))
            {
                Debug.LogError(string.Format(
                    "{0} UIViewController does not contain a prefab for type {1} make sure you've assigned it to m_ViewPrefabs",
                    this.name, type.Name));
                return null;
            }

            var obj = Instantiate(ViewPrefabLookup[type], this.transform.position, Quaternion.identity, this.transform)
                .GetComponent<T>();
            obj.OnViewLoaded(this);
            // Renaming drops Unity's "(Clone)" suffix so the instance carries the prefab's name.
            obj.name = ViewPrefabLookup[type].name;
            return obj;
        }

        public void UnloadView(OneLineUIView viewInstance)
        {
            viewInstance.OnViewUnloaded();
            Destroy(viewInstance.gameObject);
        }
    }
}
