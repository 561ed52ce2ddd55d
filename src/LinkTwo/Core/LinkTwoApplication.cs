using LinkTwo.Core.Data;
using LinkTwo.Core.UI;
using UnityEngine;

namespace LinkTwo.Core
{
    /// <summary>
    /// Entry point of the LinkTwo scene: loads the levels and the saved progression, then opens
    /// the menu.
    /// </summary>
    public class LinkTwoApplication : MonoBehaviour
    {
        [SerializeField] private LinkTwoUIViewController m_ViewController;

        public static LinkTwoApplication Instance { get; private set; }

        public TextAsset[] Levels { get { return LinkTwoProgression.Levels; } }

        private void Awake()
        {
            Instance = this;
            LinkTwoProgression.Load();
        }

        private void Start()
        {
            m_ViewController.CreateView<LinkTwoMenuView>();
        }
    }
}
