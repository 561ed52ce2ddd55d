/*
 * Opens the serialized view prefab through the serialized view controller as soon as this object
 * wakes, so the scene starts with that view showing.
 */
using UnityEngine;
using OddOneOut.Services;

namespace OddOneOut.Core.UI
{
    public class OddOneOutCreateUIViewOnAwake : MonoBehaviour
    {
        [SerializeField]
        private OddOneOutUIViewController m_ViewController;
        [SerializeField]
        private OddOneOutUIView m_ViewPrefab;

        public OddOneOutUIViewController ViewController { get { return m_ViewController; } }
        public OddOneOutUIView ViewPrefab { get { return m_ViewPrefab; } }

        void Awake()
        {
            ViewController.CreateView(ViewPrefab);
        }
    }
}
