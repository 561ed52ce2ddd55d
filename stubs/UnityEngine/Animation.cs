// Stand-in for the legacy UnityEngine.Animation component: clips by name with their speed; Play
// records the clip asked for and animates nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationState
    {
        public string name;
        public float speed = 1;
    }

    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        /// <summary>The clip last played.</summary>
        public string playing;

        public AnimationState this[string name]
        {
            get
            {
                if (!states.TryGetValue(name, out var state)) states[name] = state = new AnimationState { name = name };
                return state;
            }
        }

        public bool Play(string name)
        {
            playing = name;
            return true;
        }
    }
}
