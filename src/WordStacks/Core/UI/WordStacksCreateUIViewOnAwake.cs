using UnityEngine;
using WordStacks.Data;

namespace WordStacks.Core.UI
{
    /// <summary>
    /// Loads the progression and opens the first view when the scene starts.
    /// </summary>
    public class WordStacksCreateUIViewOnAwake : MonoBehaviour
    {
        [SerializeField]
        private WordStacksUIViewController m_ViewController;
        [SerializeField]
        private WordStacksUIView m_ViewPrefab;

        void Awake()
        {
            WordStacksProgression.Load();
            m_ViewController.CreateView(m_ViewPrefab);
        }
    }
}
