/*
 * Plays a fixed sequence whenever its target is found. The qingrenjie animation shows first;
 * WaitToBian then starts the ValentineDay clip, switches to the love talk loop and ends on the
 * base idle loop. On a find, the renderers and colliders under this object are enabled and the
 * Android activity is told with fukatype 7. A loss stops the sequence and the clip, hides the
 * three animated objects, renderers and colliders, shows mSilentMode and reports the loss. Unlike
 * DefaultTrackableEventHandlerLove, no mode string from outside changes what plays.
 */
using System.Collections;
using UnityEngine;

namespace Vuforia
{
    public class DefaultTrackableEventHandlerQingrenjie : MonoBehaviour, ITrackableEventHandler
    {
        #region PRIVATE_MEMBER_VARIABLES

        private TrackableBehaviour mTrackableBehaviour;

        #endregion
        #region PROPERTIES

        public GameObject mLoveAnimation;
        public GameObject mQingrenjieGameObject;
        public GameObject mBaseAnimation;

		public GameObject mSilentMode;

        private bool isDiscernFuka;

        public AudioSource music;
        private AudioClip audioClip;

        /// <summary>
        /// Sent with every toActivity call from this handler.
        /// </summary>
        private int fukatype = 7;
		#endregion //PROPERTIES

		#region UNITY_MONOBEHAVIOUR_METHODS

        /// <summary>
        /// Registers for tracking callbacks only when a TrackableBehaviour sits on the same
        /// GameObject.
        /// </summary>
        void Start()
        {
			name = "DefaultTrackableEventHandlerQingrenjie";
			mTrackableBehaviour = GetComponent<TrackableBehaviour>();
            if (mTrackableBehaviour)
			{
                mTrackableBehaviour.RegisterTrackableEventHandler(this);
            }

        }

        #endregion

        #region PUBLIC_METHODS

        /// <summary>
        /// Implementation of the ITrackableEventHandler function called when the
        /// tracking state changes.
        /// </summary>
        public void OnTrackableStateChanged(
                                        TrackableBehaviour.Status previousStatus,
                                        TrackableBehaviour.Status newStatus)
        {
            // Only a move from a non-tracked status starts the sequence, so switching between
            // TRACKED and EXTENDED_TRACKED does not restart it.
            if (newStatus == TrackableBehaviour.Status.DETECTED ||
                newStatus == TrackableBehaviour.Status.TRACKED ||
                newStatus == TrackableBehaviour.Status.EXTENDED_TRACKED)
            {
				// A change between two of these statuses is no new find.
				if (previousStatus == TrackableBehaviour.Status.DETECTED ||
					previousStatus == TrackableBehaviour.Status.TRACKED ||
					previousStatus == TrackableBehaviour.Status.EXTENDED_TRACKED)
				{
					return;
				}
				mSilentMode.SetActive (false);
                OnTrackingFound();
            }
            else
            {
				// Any other status is a loss, even when the previous status was already a loss.
				mSilentMode.SetActive (true);
                OnTrackingLost();
            }
        }

        #endregion //PUBLIC_METHODS
        #region PRIVATE_METHODS

        private void OnTrackingFound()
        {
            Debug.Log("OnTrackingFound");
            // Stops any earlier run first, so two WaitToBian coroutines never interleave. The love
            // and base objects are hidden before the qingrenjie object is shown.
            StopAllCoroutines();
            mLoveAnimation.SetActive(false);
            mBaseAnimation.SetActive(false);
            mQingrenjieGameObject.SetActive(true);
            mQingrenjieGameObject.GetComponent<Animation>().CrossFade("love_qingrenjie_zhufu");
            StartCoroutine(WaitToBian());

            Renderer[] rendererComponents = GetComponentsInChildren<Renderer>(true);
            Collider[] colliderComponents = GetComponentsInChildren<Collider>(true);

            // Enable rendering:
            foreach (Renderer component in rendererComponents)
            {
                component.enabled = true;
            }

            // Enable colliders:
            foreach (Collider component in colliderComponents)
            {
                component.enabled = true;
            }
			UnitytoAndroid (fukatype);
			Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " found");

        }

        /// <summary>
        /// Timeline from a find: the qingrenjie animation runs for 4 s, then the ValentineDay clip
        /// starts. At 7 s the half-speed love talk loop replaces the qingrenjie object. At 15 s the
        /// base object plays to_normal, and at 16 s it settles into the looping health_youxian
        /// animation.
        /// </summary>
        IEnumerator WaitToBian()
        {
            yield return new WaitForSeconds(4);

			// Loaded by name from a Resources folder.
			music.clip = (AudioClip)Resources.Load("ValentineDay", typeof(AudioClip));
			if (!music.isPlaying)
			{
				music.Play();
			}
			if (music.isPlaying)
			{
				music.volume = 100;
			}
            yield return new WaitForSeconds(3);
            mLoveAnimation.SetActive(true);
            mQingrenjieGameObject.SetActive(false);
            mBaseAnimation.SetActive(false);
            mLoveAnimation.GetComponent<Animation>().CrossFade("love_hudongshuohua");
            mLoveAnimation.GetComponent<Animation>()["love_hudongshuohua"].speed = 0.5f;
            mLoveAnimation.GetComponent<Animation>().wrapMode = WrapMode.Loop;
            yield return new WaitForSeconds(8);

            mLoveAnimation.SetActive(false);
            mBaseAnimation.SetActive(true);

            mBaseAnimation.GetComponent<Animation>().CrossFade("to_normal");
            yield return new WaitForSeconds(1);

            mBaseAnimation.GetComponent<Animation>().CrossFade("health_youxian");
            mBaseAnimation.GetComponent<Animation>().wrapMode = WrapMode.Loop;
        }

        private void OnTrackingLost()
        {
            
            // Stops the coroutine first, so a pending step of WaitToBian cannot reactivate an
            // object after this method hides it.
            StopAllCoroutines();
            mLoveAnimation.SetActive(false);
            mBaseAnimation.SetActive(false);
            mQingrenjieGameObject.SetActive(false);

            if (music.isPlaying)
            {
                music.Stop();
            }

            Renderer[] rendererComponents = GetComponentsInChildren<Renderer>(true);
            Collider[] colliderComponents = GetComponentsInChildren<Collider>(true);

            // Disable rendering:
            foreach (Renderer component in rendererComponents)
            {
                component.enabled = false;
            }

            // Disable colliders:
            foreach (Collider component in colliderComponents)
            {
                component.enabled = false;
            }
			Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " lost");

			UnitytoAndroidLost (fukatype);
        }


		IEnumerator LoadMainGameObject (string path)
		{
			// Downloads an asset bundle and instantiates its main asset. Unload(false) then keeps
			// the objects already loaded from it.
			WWW bundle = new WWW(path);
			yield return bundle;
			yield return Instantiate(bundle.assetBundle.mainAsset);
			bundle.assetBundle.Unload(false);
		}

		IEnumerator LoadMainCacheGameObject(string path)
		{
			// Goes through Unity's cache keyed by path and version number 5, reusing a cached copy
			// of that version.
			WWW bundle = WWW.LoadFromCacheOrDownload(path, 5);
			yield return bundle;
			yield return Instantiate(bundle.assetBundle.mainAsset);
			bundle.assetBundle.Unload(false);
		}

		//unity调安卓-找到
		public void UnitytoAndroid (int fukaType)
		{
			// Gets the current activity through UnityPlayer and calls toActivity with the tag
			// "fukaType". OnTrackingFound calls this on each find.
			using (AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer"))
			{
				using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity"))
				{
					jo.Call ("toActivity", new object[]{ "fukaType", fukaType });
				}
			}
		}


		//unity调安卓-丢失
		public void UnitytoAndroidLost (int fukaType)
		{
			// OnTrackingLost sends this after every loss, with the tag "fukaLost".
			Debug.Log ("fukaType=" + fukaType);
			using (AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer"))
			{
				using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity"))
				{
					jo.Call ("toActivity", new object[]{ "fukaLost", fukaType });
				}
			}

		}
		#endregion //PRIVATE_METHODS

    }
}
