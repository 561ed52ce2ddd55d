// Stand-in for UnityEngine.AudioClip and AudioSource: sources keep their settings and record what
// they were asked to play; nothing is heard.
namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;
        public bool loop { get; set; }
        public bool isPlaying { get; private set; }
        /// <summary>The clip last played.</summary>
        public AudioClip lastPlayed { get; private set; }

        public void Play() { isPlaying = true; lastPlayed = clip; }
        public void PlayOneShot(AudioClip oneShot) { lastPlayed = oneShot; }
    }
}
