// Stand-in for the Unity engine's legacy Animation component: named clips with a length, played
// (on an active object only) for game time, once or in a loop.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode
    {
        Default = 0,
        Once = 1,
        Loop = 2
    }

    public class AnimationClip : Object
    {
        public float length;
    }

    public class AnimationState
    {
        public string name;
        public float length;
        public float speed = 1f;
    }

    public class Animation : Behaviour, IEnumerable
    {
        readonly Dictionary<string, AnimationState> mStates = new Dictionary<string, AnimationState>();
        AnimationState mPlaying;
        double mStart;

        public WrapMode wrapMode;

        public AnimationState this[string name]
        {
            get { return mStates.TryGetValue(name, out AnimationState state) ? state : null; }
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            mStates[newName] = new AnimationState { name = newName, length = clip.length };
        }

        public bool Play(string animation)
        {
            if (!gameObject.activeInHierarchy || this[animation] == null)
            {
                return false;
            }
            mPlaying = this[animation];
            mStart = Time.now;
            return true;
        }

        public void CrossFade(string animation)
        {
            Play(animation);
        }

        /// <summary>True while that clip plays: always when looping, else until its length at its speed.</summary>
        public bool IsPlaying(string name)
        {
            return mPlaying != null && mPlaying.name == name
                && (wrapMode == WrapMode.Loop || Time.now - mStart < mPlaying.length / mPlaying.speed);
        }

        public IEnumerator GetEnumerator()
        {
            return mStates.Values.GetEnumerator();
        }

        internal override void Refresh()
        {
            if (!gameObject.activeInHierarchy)
            {
                mPlaying = null;
            }
        }
    }
}
