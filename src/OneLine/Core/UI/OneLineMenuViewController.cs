using OneLine.Core.Data;

namespace OneLine.Core.UI
{
    /// <summary>
    /// view controller of the menu; loads the progression and opens the menu when the scene starts
    /// </summary>
    public class OneLineMenuViewController : OneLineUIViewController
    {
        private void Start()
        {
            OneLineProgression.Load();
            CreateView<OneLineMenuView>();
        }
    }
}
