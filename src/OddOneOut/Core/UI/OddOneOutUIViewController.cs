/*
 * Spawns UI views as children of this object from serialized prefabs, indexed by their concrete
 * view type. Each new view gets OnViewLoaded with this controller, so it can open other views or
 * unload itself. UnloadView calls OnViewUnloaded before destroying the object.
 */
using UnityEngine;

using System;
using System.Collections.Generic;
using System.Linq;

namespace OddOneOut.Core.UI
{
	public class OddOneOutUIViewController : MonoBehaviour
	{
		[SerializeField] OddOneOutUIView[] m_ViewPrefabs;

		//cache for fast runtime lookups
		private Dictionary<Type, GameObject> ViewPrefabLookup
		{
			get;
			set;
		}

		void Awake()
		{
			PopulateViewPrefabLookup();
		}

		private void PopulateViewPrefabLookup()
		{
			// ToDictionary throws if two prefabs share a concrete type, so each view type may
			// appear only once in m_ViewPrefabs.
			this.ViewPrefabLookup = this.m_ViewPrefabs.ToDictionary(x => x.GetType(), x => x.gameObject);
		}

		public T CreateView<T>(T viewPrefab) where T : OddOneOutUIView
		{
			var viewInstance = Instantiate(viewPrefab, transform.position, Quaternion.identity, transform);

			viewInstance.OnViewLoaded(this);

			// Copying the prefab name removes the "(Clone)" suffix that Instantiate adds.
			viewInstance.name = viewPrefab.name;

			return viewInstance;
		}


		public T CreateView<T>() where T : OddOneOutUIView
		{
			// Builds the lookup if CreateView is called before this component's Awake has run.
			if (this.ViewPrefabLookup == null)
			{
				PopulateViewPrefabLookup();
			}

			Type viewType = typeof(T);

			if (!this.ViewPrefabLookup.ContainsKey(viewType))
			{
				Debug.LogError(string.Format("{0} UIViewController does not contain a prefab for type {1} make sure you've assigned it to m_ViewPrefabs", name, viewType.Name));
				return null;
			}

			var viewInstance = Instantiate(this.ViewPrefabLookup[viewType], transform.position, Quaternion.identity, transform).GetComponent<T>();

			viewInstance.OnViewLoaded(this);

			viewInstance.name = this.ViewPrefabLookup[viewType].name;

			return viewInstance;
		}

		public void UnloadView(OddOneOutUIView viewInstance)
		{
			viewInstance.OnViewUnloaded();
			Destroy(viewInstance.gameObject);
		}
	}
}
