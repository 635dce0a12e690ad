/*
 * Drives a tracked target's animated character. When Vuforia reports the target found or lost, it
 * shows or hides the renderers and colliders under this object, toggles mSilentMode, and calls
 * toActivity on the current Android activity with this handler's fukatype. The public methods
 * AndroidtoUnity and transmitParameter take either a mode string or a "type&url" pair. They choose
 * which animated objects are active and what the AudioSource plays. The state shared between calls
 * is functionType (the last mode, replayed on every find), isDiscernFuka (whether the target is in
 * view) and the running coroutines. Every find, loss or new mode stops those coroutines before
 * starting its own.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Vuforia
{
    public class DefaultTrackableEventHandlerLove : MonoBehaviour, ITrackableEventHandler
    {
        #region PRIVATE_MEMBER_VARIABLES

        private TrackableBehaviour mTrackableBehaviour;
        /// <summary>
        /// The mode string last given to AndroidtoUnity. It starts at "5", so a find before any
        /// mode arrives plays the idle health_youxian loop. Values "1" to "5" are handled; any
        /// other value only stops the coroutines and the music.
        /// </summary>
        private string functionType = "5";

        #endregion
        #region PROPERTIES
        public GameObject mHealthBaseAnimationDealPrefab;
        public GameObject mHealthAnimationJidan;
        public GameObject mHealthAnimationBian;
        public GameObject mLoveVideo;
        public GameObject mLoveAnimationDealPrefab;

		public GameObject mSilentMode;

        /// <summary>
        /// True while the target is in view. Modes "1" and "5" read it to choose between animating
        /// mHealthBaseAnimationDealPrefab and mSilentMode.
        /// </summary>
        private bool isDiscernFuka;

        public AudioSource music;
        private AudioClip audioClip;

        /// <summary>
        /// Sent with every toActivity call from this handler.
        /// </summary>
        private int fukatype = 3;
		#endregion //PROPERTIES

		#region UNITY_MONOBEHAVIOUR_METHODS
        private bool flag = true;
        /// <summary>
        /// Registers for tracking callbacks only when a TrackableBehaviour sits on the same
        /// GameObject; without one, no registration happens here.
        /// </summary>
        void Start()
        {
			name = "DefaultTrackableEventHandlerLove";
			mTrackableBehaviour = GetComponent<TrackableBehaviour>();
            if (mTrackableBehaviour)
			{
                mTrackableBehaviour.RegisterTrackableEventHandler(this);
            }

        }
        void Updata()
        {
            Debug.Log("UpdataUpdataUpdata");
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
            // Only a move from a status outside these three counts as a find. For example,
            // NOT_FOUND to TRACKED runs OnTrackingFound, while TRACKED to EXTENDED_TRACKED returns
            // early.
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
				// isDiscernFuka must be set before OnTrackingFound, because that method replays
				// the stored mode and modes "1" and "5" read the flag.
				mSilentMode.SetActive (false);
				isDiscernFuka = true; 
				OnTrackingFound();
            }
            else
            {
				// Every other new status counts as a loss, even when the previous status was
				// already a loss.
				mSilentMode.SetActive (true);
				isDiscernFuka = false; 
				OnTrackingLost();
            }
        }

        #endregion //PUBLIC_METHODS
        #region PRIVATE_METHODS

        /// <summary>
        /// Re-enables every renderer and collider under this object, including those on inactive
        /// children because of the true argument. It then stops any playing clip, replays the
        /// stored mode and reports the find to Android.
        /// </summary>
        private void OnTrackingFound()
        {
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

            if (music.isPlaying)
            {
                music.Stop();
            }
			Debug.Log("OnTrackingFound= " + mTrackableBehaviour.TrackableName + "found");
            // Replays whatever mode was chosen while the target was away. With the default "5",
            // this starts the looping health_youxian animation.
            dealFukaTypeAndFunctiontype(functionType);

			UnitytoAndroid (fukatype);
		}


		/// <summary>
		/// Stops the coroutines first, so a pending WaitForSeconds step cannot reactivate an object
		/// after this method hides it. It then deactivates all five animated objects, disables the
		/// renderers and colliders, and reports the loss.
		/// </summary>
		private void OnTrackingLost()
		{
            Debug.Log("OnTrackingLost");
            StopAllCoroutines();
			if(music.isPlaying)
			{
				music.Stop();
			}
            mLoveVideo.SetActive(false);
            mHealthBaseAnimationDealPrefab.SetActive(false);
            mLoveAnimationDealPrefab.SetActive(false);
            mHealthAnimationJidan.SetActive(false);
            mHealthAnimationBian.SetActive(false);

		    // Disable rendering:
            Renderer[] rendererComponents = GetComponentsInChildren<Renderer>(true);
            Collider[] colliderComponents = GetComponentsInChildren<Collider>(true);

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


		/// <summary>
		/// Downloads an asset bundle from path and instantiates its main asset. It then unloads the
		/// bundle with Unload(false), which keeps the objects already loaded from it.
		/// </summary>
		IEnumerator LoadMainGameObject (string path)
		{
			WWW bundle = new WWW(path);
			yield return bundle;
			yield return Instantiate(bundle.assetBundle.mainAsset);
			bundle.assetBundle.Unload(false);
		}

		IEnumerator LoadMainCacheGameObject(string path)
		{
			// Works like LoadMainGameObject, but goes through Unity's cache keyed by path and
			// version number 5. A cached copy of that version is reused instead of downloaded.
			WWW bundle = WWW.LoadFromCacheOrDownload(path, 5);
			yield return bundle;
			yield return Instantiate(bundle.assetBundle.mainAsset);
			bundle.assetBundle.Unload(false);
		}


        
        /// <summary>
        /// Fetches the clip at content and plays it while mLoveAnimationDealPrefab runs a
        /// half-speed looping talk animation. It then switches back to
        /// mHealthBaseAnimationDealPrefab for to_normal and hands off to WaitToNormal.
        /// </summary>
        IEnumerator DownloadVoice(string content)
        {
            WWW www = new WWW(content);
            yield return www;
            music.clip = www.GetAudioClip(true, true);
            mLoveVideo.SetActive(false);
            mHealthBaseAnimationDealPrefab.SetActive(false);
            mLoveAnimationDealPrefab.SetActive(true);

            mLoveAnimationDealPrefab.GetComponent<Animation>().CrossFade("love_hudongshuohua");
            mLoveAnimationDealPrefab.GetComponent<Animation>()["love_hudongshuohua"].speed = 0.5f;
            mLoveAnimationDealPrefab.GetComponent<Animation>().wrapMode = WrapMode.Loop;

            if (!music.isPlaying)
            {
                music.Play();
            }
            if (music.isPlaying)
            {
                music.volume = 100;
            }


            // Waits for the clip's length in seconds. For example, a 12 s clip keeps the love
            // animation up for 12 s, so the switch back comes as the speech ends.
            yield return new WaitForSeconds(music.clip.length);
            mLoveAnimationDealPrefab.SetActive(false);

            mHealthBaseAnimationDealPrefab.SetActive(true);
            mHealthBaseAnimationDealPrefab.GetComponent<Animation>().CrossFade("to_normal");
            // Because WaitToNormal starts inside this coroutine, a later StopAllCoroutines cancels
            // both.
            StartCoroutine(WaitToNormal());




        }


        /// <summary>
        /// Expects "type&amp;url". Input without '&amp;' throws on the second index, and any
        /// later '&amp;' stays in the url. Type "1" or "2" plays the URL as speech; anything else
        /// plays it as video.
        /// </summary>
        public void transmitParameter(String contentAll)
        {
			// Stops any running sequence and clip first, so the new content does not overlap an
			// introduction or a to_zhufu sequence still in progress.
			StopAllCoroutines();
			// The introduction is cancelled with its egg and bean models.
			mHealthAnimationJidan.SetActive (false);
			mHealthAnimationBian.SetActive (false);
			if (music.isPlaying)
			{
				music.Stop();
			}

			String[] splitArray   = contentAll.Split("&".ToCharArray(), 2);
			string   contentType  = splitArray[0];
			string   contentUrl = splitArray[1];

			if (contentType.Equals("1") || contentType.Equals("2")) {
                StartCoroutine (DownloadVoice(contentUrl));
			} else {
				// The URL goes to the video behaviour before its object is activated. The love and
				// base animations are hidden so that only the video shows.
				mLoveVideo.GetComponent<VideoPlaybackBehaviour>().getPath(contentUrl);
                mLoveVideo.SetActive(true);
                mHealthBaseAnimationDealPrefab.SetActive(false);
                mLoveAnimationDealPrefab.SetActive(false);
			}
        }



		//获取祝福语
		public void UnitytoAndroidGetZhufu (int fukaType)
		{
			// WaitToZhufu calls this once the love_zhufu animation ends. It uses the same
			// UnityPlayer bridge as UnitytoAndroid, but with the tag "fukaTypeGetZhufu".
			Debug.Log ("fukaType=" + fukaType);
			using (AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer"))
			{
				using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity"))
				{
					jo.Call ("toActivity", new object[]{ "fukaTypeGetZhufu", fukaType });
				}
			}

		}
		//unity调安卓-找到
		public void UnitytoAndroid (int fukaType)
		{
			// Gets the current activity through UnityPlayer and calls its toActivity method with a
			// tag and the type. The using blocks dispose the Java references after the call.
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


		//Android通知Unity
		public void AndroidtoUnity (string functionType)
		{
			// Stores the mode before applying it, so the next find replays it. The mode also takes
			// effect at once while the target is lost; in that case modes "1" and "5" animate
			// mSilentMode instead.
			this.functionType = functionType;
            dealFukaTypeAndFunctiontype(functionType);
		}
        /// <summary>
        /// Applies one mode after stopping coroutines and music. Modes "1" and "5" check
        /// isDiscernFuka. Modes "2" and "4" hand their later steps to WaitToZhufu and
        /// IntroduceVoice, and mode "3" plays the 1990 clip.
        /// </summary>
        private void dealFukaTypeAndFunctiontype(string functionType)
        {
            StopAllCoroutines();
			if(music.isPlaying)
			{
				music.Stop();
			}
			//问答
            if (functionType.Equals("1"))
            {
				// When the target is out of view, OnTrackingLost has already hidden the base
				// prefab, so the animation goes to mSilentMode instead.
				if (isDiscernFuka) {
					mHealthAnimationJidan.SetActive (false);
					mHealthAnimationBian.SetActive (false);
					mLoveVideo.SetActive (false);
					mLoveAnimationDealPrefab.SetActive (false);
					mHealthBaseAnimationDealPrefab.SetActive (true);
					mHealthBaseAnimationDealPrefab.GetComponent<Animation> ().CrossFade ("health_hudongshuohua");
					mHealthBaseAnimationDealPrefab.GetComponent<Animation> ().wrapMode = WrapMode.Loop;
				} else {
					mSilentMode.GetComponent<Animation> ().CrossFade ("health_hudongshuohua");
					mSilentMode.GetComponent<Animation> ().wrapMode = WrapMode.Loop;
				}
            }//祝福
            else if(functionType.Equals("2"))
            {
				mHealthAnimationJidan.SetActive (false);
				mHealthAnimationBian.SetActive (false);
				mLoveVideo.SetActive (false);
				mLoveAnimationDealPrefab.SetActive (false);
				mHealthBaseAnimationDealPrefab.SetActive (true);
                mHealthBaseAnimationDealPrefab.GetComponent<Animation>().CrossFade("to_zhufu");
                // WaitToZhufu moves on from to_zhufu after one second.
                StartCoroutine(WaitToZhufu());
            }
			//情人节
			else if(functionType.Equals("3"))
			{

				mHealthAnimationJidan.SetActive (false);
				mHealthAnimationBian.SetActive (false);
				mLoveVideo.SetActive (false);
				mLoveAnimationDealPrefab.SetActive (false);
				mHealthBaseAnimationDealPrefab.SetActive (true);
				mHealthBaseAnimationDealPrefab.GetComponent<Animation> ().CrossFade ("health_hudongshuohua");
				mHealthBaseAnimationDealPrefab.GetComponent<Animation> ().wrapMode = WrapMode.Loop;

				// Loads the clip by name from a Resources folder. Unlike modes "1" and "5", this
				// mode does not check isDiscernFuka.
				music.clip = (AudioClip)Resources.Load("1990", typeof(AudioClip));
				if (!music.isPlaying)
				{
					music.Play();
				}


			}//唧唧鸡-变

			else if(functionType.Equals("4"))
			{
				mLoveVideo.SetActive(false);
				mLoveAnimationDealPrefab.SetActive(false);
				mHealthBaseAnimationDealPrefab.SetActive(false);
				mHealthAnimationJidan.SetActive(true);
				mHealthAnimationJidan.GetComponent<Animation>().CrossFade("health_jidan");
				mHealthAnimationBian.SetActive(true);
				mHealthAnimationBian.GetComponent<Animation>().CrossFade("health_bian");
				// IntroduceVoice takes over the sequence once the Jidan and Bian animations have
				// started.
				StartCoroutine(IntroduceVoice());
			}
			//默认-
			else if (functionType.Equals("5"))
			{
				if (isDiscernFuka) {
					mHealthAnimationJidan.SetActive (false);
					mHealthAnimationBian.SetActive (false);
					mLoveVideo.SetActive (false);
					mLoveAnimationDealPrefab.SetActive (false);
					mHealthBaseAnimationDealPrefab.SetActive (true);
					mHealthBaseAnimationDealPrefab.GetComponent<Animation> ().CrossFade ("health_youxian");
					mHealthBaseAnimationDealPrefab.GetComponent<Animation> ().wrapMode = WrapMode.Loop;
				} else {
					mSilentMode.GetComponent<Animation> ().CrossFade ("health_youxian");
					mSilentMode.GetComponent<Animation> ().wrapMode = WrapMode.Loop;
				}
            }
			if (music.isPlaying)
			{
				music.volume = 100;
			}
		}

		/// <summary>
		/// Timeline after mode "4": at 6 s the FenroZaIntroduce clip starts. At 9 s the Jidan and
		/// Bian objects give way to the base prefab's talk loop. At 66 s it returns to the
		/// health_youxian idle loop.
		/// </summary>
		IEnumerator IntroduceVoice()
		{
			yield return new WaitForSeconds(6);
			music.clip = (AudioClip)Resources.Load("FenroZaIntroduce", typeof(AudioClip));
			if (!music.isPlaying)
			{
				music.Play();
			}


			yield return new WaitForSeconds(3);
			mHealthBaseAnimationDealPrefab.SetActive(true);
			mHealthBaseAnimationDealPrefab.GetComponent<Animation> ().CrossFade ("health_hudongshuohua");
			mHealthBaseAnimationDealPrefab.GetComponent<Animation> ().wrapMode = WrapMode.Loop;
			mHealthAnimationJidan.SetActive (false);
			mHealthAnimationBian.SetActive (false);


			yield return new WaitForSeconds (57);
			mHealthBaseAnimationDealPrefab.GetComponent<Animation> ().CrossFade ("health_youxian");
			mHealthBaseAnimationDealPrefab.GetComponent<Animation> ().wrapMode = WrapMode.Loop;

		}

		/// <summary>
		/// One second after to_zhufu starts, swaps to the love prefab for a single play of
		/// love_zhufu. It waits for that animation's length, then calls UnitytoAndroidGetZhufu with
		/// fukatype.
		/// </summary>
		IEnumerator WaitToZhufu()
        {
			yield return new WaitForSeconds(1);
			mLoveAnimationDealPrefab.SetActive(true);
			mHealthBaseAnimationDealPrefab.SetActive(false);

            mLoveAnimationDealPrefab.GetComponent<Animation>().CrossFade("love_zhufu");
            mLoveAnimationDealPrefab.GetComponent<Animation>().wrapMode = WrapMode.Once;

            yield return new WaitForSeconds(mLoveAnimationDealPrefab.GetComponent<Animation>()["love_zhufu"].length);
			UnitytoAndroidGetZhufu (fukatype);

        }

        /// <summary>
        /// Gives to_normal one second before the idle loop replaces it.
        /// </summary>
        IEnumerator WaitToNormal()
        {
            yield return new WaitForSeconds(1);
            mHealthBaseAnimationDealPrefab.GetComponent<Animation>().CrossFade("health_youxian");
            mHealthBaseAnimationDealPrefab.GetComponent<Animation>().wrapMode = WrapMode.Loop;
        }
		#endregion //PRIVATE_METHODS





		private void OnGUI()
		{
		}
		private void MyWindow(int WindowID)
		{
			GUILayout.Label("你需要写入的内容");
		}
    }
}
