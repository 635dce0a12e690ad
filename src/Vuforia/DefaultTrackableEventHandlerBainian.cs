/*
 * Drives a Vuforia image target's content and reports to the hosting Android activity. Start
 * registers this component with the TrackableBehaviour on the same GameObject, which then calls
 * OnTrackableStateChanged on each status change. A fresh find starts a timed coroutine that moves
 * through three animated objects and starts music, shows child renderers and colliders, and sends
 * a found message over JNI. A loss stops that coroutine and the music, hides everything and sends
 * a lost message. Both paths call StopAllCoroutines first, so a sequence from an earlier find
 * never keeps running into a later one.
 */
using UnityEngine;
using System.Collections;

namespace Vuforia
{
    /// <summary>
    /// A custom handler that implements the ITrackableEventHandler interface.
    /// </summary>
    public class DefaultTrackableEventHandlerBainian : MonoBehaviour,
                                                ITrackableEventHandler
    {
        #region PRIVATE_MEMBER_VARIABLES

        /// <summary>
        /// Taken from the same GameObject in Start; it is also used for the trackable's name in the
        /// found and lost log lines.
        /// </summary>
        private TrackableBehaviour mTrackableBehaviour;
        public GameObject mBaseAnimation;
        public GameObject mBainianGameObject;
        public GameObject mWealthAnimation;
        /// <summary>
        /// Set active exactly when the target is not found and inactive on a fresh find.
        /// </summary>
        public GameObject mSilentMode;
        private bool isDiscernFuka = false;

        public AudioSource music;
        private AudioClip audioClip;

        /// <summary>
        /// Passed unchanged to both Android calls; no shown code changes it.
        /// </summary>
        int fukatype = 6;

        #endregion // PRIVATE_MEMBER_VARIABLES


        #region UNTIY_MONOBEHAVIOUR_METHODS

        void Start()
        {
            // Assigning name renames the GameObject this component is on.
            name = "DefaultTrackableEventHandlerBainian";
            mTrackableBehaviour = GetComponent<TrackableBehaviour>();
            // A Unity object tests false when the component is missing, and then no tracking
            // events reach this handler.
            if (mTrackableBehaviour)
            {
                mTrackableBehaviour.RegisterTrackableEventHandler(this);
            }
        }

        #endregion // UNTIY_MONOBEHAVIOUR_METHODS



        #region PUBLIC_METHODS

        /// <summary>
        /// Implementation of the ITrackableEventHandler function called when the
        /// tracking state changes.
        /// </summary>
        public void OnTrackableStateChanged(
                                        TrackableBehaviour.Status previousStatus,
                                        TrackableBehaviour.Status newStatus)
        {
            // DETECTED, TRACKED and EXTENDED_TRACKED all count as found; a change between two of
            // them is no new find. Any other status counts as lost.
            if (newStatus == TrackableBehaviour.Status.DETECTED ||
                newStatus == TrackableBehaviour.Status.TRACKED ||
                newStatus == TrackableBehaviour.Status.EXTENDED_TRACKED)
            {
                // For example, TRACKED to EXTENDED_TRACKED returns here, so the running sequence
                // is not restarted.
                if (previousStatus == TrackableBehaviour.Status.DETECTED ||
                    previousStatus == TrackableBehaviour.Status.TRACKED ||
                    previousStatus == TrackableBehaviour.Status.EXTENDED_TRACKED)
                {
                    return;
                }
                mSilentMode.SetActive(false);
                OnTrackingFound();
            }
            else
            {
                // Any status outside the found set lands here, even when the previous status was
                // also not found, so OnTrackingLost can run several times in a row.
                mSilentMode.SetActive(true);
                OnTrackingLost();
            }
        }
        #endregion // PUBLIC_METHODS



        #region PRIVATE_METHODS

        private void OnTrackingFound()
        {
            Debug.Log("OnTrackingFound_bainian");
            // Stops a WaitToBian left over from an earlier find before a new one starts.
            StopAllCoroutines();
            if(music.isPlaying){
                music.Stop();
            }

            mBaseAnimation.SetActive(false);
            mWealthAnimation.SetActive(false);

            mBainianGameObject.SetActive(true);
            mBainianGameObject.GetComponent<Animation>().CrossFade("bainian");
            // A speed of 0.5 makes the clip take twice its normal length.
            mBainianGameObject.GetComponent<Animation>()["bainian"].speed = 0.5f;
            StartCoroutine(WaitToBian());
            // Enable rendering:
            var rendererComponents = GetComponentsInChildren<Renderer>(true);
            var colliderComponents = GetComponentsInChildren<Collider>(true);

            // The true argument to GetComponentsInChildren includes components on inactive
            // children, so hidden parts are enabled too.
            foreach (var component in rendererComponents)
            {
                component.enabled = true;
            }

            foreach (var component in colliderComponents)
            {
                component.enabled = true;

            }
            UnitytoAndroid(fukatype);
            Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " found");
        }

        /// <summary>
        /// Timeline from the find: bainian plays first, at 8 s the wealth animation loops with
        /// music, at 19 s to_normal plays, and at 20 s health_youxian loops. A lost event stops it
        /// at any point.
        /// </summary>
        IEnumerator WaitToBian()
        {
            yield return new WaitForSeconds(8f);

            // Resources.Load searches Resources folders and yields null if no clip by that name
            // exists.
            music.clip = (AudioClip)Resources.Load("GodofWealth",typeof(AudioClip));

            //播放声音
            if (!music.isPlaying)
            {
                music.Play();
            }

            if (music.isPlaying) {
                music.volume = 100;
            }
            
            mWealthAnimation.SetActive(true);

            mBainianGameObject.SetActive(false);
            mBaseAnimation.SetActive(false);

            mWealthAnimation.GetComponent<Animation>().CrossFade("wealth_hudongshuohua");
            mWealthAnimation.GetComponent<Animation>().wrapMode = WrapMode.Loop;

            yield return new WaitForSeconds(11f);

            mWealthAnimation.SetActive(false);
            mBainianGameObject.SetActive(false);
            mBaseAnimation.SetActive(true);

            mBaseAnimation.GetComponent<Animation>().CrossFade("to_normal");

            yield return new WaitForSeconds(1f);

            mBaseAnimation.GetComponent<Animation>().CrossFade("health_youxian");
            mBaseAnimation.GetComponent<Animation>().wrapMode = WrapMode.Loop;
        }

        /// <summary>
        /// Runs on every non-found status, so it must tolerate the objects being already hidden.
        /// </summary>
        private void OnTrackingLost()
        {
            StopAllCoroutines();

            if(music.isPlaying){
                music.Stop();
            }

            mWealthAnimation.SetActive(false);
            mBainianGameObject.SetActive(false);
            mBaseAnimation.SetActive(false);

            var rendererComponents = GetComponentsInChildren<Renderer>(true);
            var colliderComponents = GetComponentsInChildren<Collider>(true);

            foreach (var component in rendererComponents)
            {
                component.enabled = false;
            }

            foreach (var component in colliderComponents)
            {
                component.enabled = false;
            }

            Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " lost");
            UnitytoAndroidLost(fukatype);
        }

        IEnumerator LoadMainGameObject(string path)
        {
            // The first yield waits for the download to finish before the bundle is read.
            var bundle = new WWW(path);
            yield return bundle;
            yield return Instantiate(bundle.assetBundle.mainAsset);
            // Unload(false) frees the bundle data but keeps objects already instantiated from it.
            bundle.assetBundle.Unload(false);
        }

        IEnumerator LoadMainCacheGameObject(string path)
        {
            // The cached copy is reused only if it was stored under version 5; otherwise the
            // bundle is downloaded again.
            var bundle = WWW.LoadFromCacheOrDownload(path, 5);
            yield return bundle;
            yield return Instantiate(bundle.assetBundle.mainAsset);
            bundle.assetBundle.Unload(false);

        }


        /// <summary>
        /// Calls toActivity on Unity's current Android activity with the key fukaType and the given
        /// value; the using blocks release the JNI references.
        /// </summary>
        public void UnitytoAndroid(int fukaType){
            using (var unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) //加载Unity主类
            {
                using (var obj = unity.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    //调用Android端的toActivity方法
                    obj.Call("toActivity", "fukaType", fukaType);
                }
            }
        }

        /// <summary>
        /// Same JNI call as UnitytoAndroid, but with the key fukaLost.
        /// </summary>
        public void UnitytoAndroidLost(int fukaType){
            Debug.Log("fukaType=" + fukaType);
            using (var unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) //加载Unity主类
            {
                using (var obj = unity.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    //调用Android端的toActivity方法
                    obj.Call("toActivity", "fukaLost", fukaType);
                }
            }
        }
        #endregion // PRIVATE_METHODS
    }
}
