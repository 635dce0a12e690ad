// Stand-in for the Unity engine's MonoBehaviour: the script life cycle (Awake, OnEnable, Start,
// OnDisable) and coroutines that wait a frame or a number of seconds of game time.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        List<Coroutine> mRoutines = new List<Coroutine>();
        bool mAwake;
        bool mLive;

        internal bool started;

        internal bool live { get { return mLive; } }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // Unity refuses to start a coroutine on an inactive object and logs an error. This
            // stub runs the first step at once whatever the object's state.
            var coroutine = new Coroutine(routine);
            mRoutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine((IEnumerator)Player.Method(GetType(), methodName).Invoke(this, null));
        }

        public void StopAllCoroutines()
        {
            mRoutines.Clear();
        }

        internal override void Refresh()
        {
            bool live = enabled && gameObject.inScene && gameObject.activeInHierarchy;
            if (live == mLive)
            {
                return;
            }
            mLive = live;
            if (!gameObject.activeInHierarchy)
            {
                StopAllCoroutines();
            }
            // Awake also waits for the enabled flag here, whereas Unity calls Awake when the
            // object becomes active even if the script is disabled.
            if (live && !mAwake)
            {
                mAwake = true;
                Player.Send(this, "Awake");
            }
            Player.Send(this, live ? "OnEnable" : "OnDisable");
        }

        /// <summary>Gives a copied behaviour a life cycle of its own.</summary>
        internal void Renew()
        {
            mRoutines = new List<Coroutine>();
            mAwake = mLive = started = false;
        }

        internal void StepCoroutines()
        {
            if (!gameObject.activeInHierarchy)
            {
                return;
            }
            foreach (Coroutine coroutine in mRoutines.ToArray())
            {
                if (mRoutines.Contains(coroutine) && Time.frameCount > coroutine.frame && Time.now >= coroutine.until - 1e-4
                    && !mRoutines.Contains(coroutine.nested))
                {
                    Step(coroutine);
                }
            }
        }

        void Step(Coroutine coroutine)
        {
            bool more;
            try
            {
                more = coroutine.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (!more || !mRoutines.Contains(coroutine))
            {
                mRoutines.Remove(coroutine);
                return;
            }
            var wait = coroutine.routine.Current as WaitForSeconds;
            coroutine.frame = Time.frameCount;
            coroutine.until = Time.now + (wait == null ? 0 : wait.seconds);
            coroutine.nested = coroutine.routine.Current as Coroutine;
        }
    }

    public class Coroutine
    {
        internal readonly IEnumerator routine;
        internal int frame;
        internal double until;
        internal Coroutine nested;

        internal Coroutine(IEnumerator routine)
        {
            this.routine = routine;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
