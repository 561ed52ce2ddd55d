// Stand-in for the BE daily reward plugin's UISGDailyReward component, held by TimeDisplay and not
// called.
namespace BE
{
    public class UISGDailyReward : UnityEngine.MonoBehaviour
    {
    }
}
