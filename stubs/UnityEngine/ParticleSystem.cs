// Stand-in for UnityEngine.ParticleSystem: counts the particles asked for and draws nothing.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public int emitted { get; private set; }

        public void Emit(int count) => emitted += count;
    }
}
