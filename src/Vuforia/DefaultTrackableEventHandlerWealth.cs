/*
 * Drives a Vuforia image target's reactions. When the card is first seen, it enables child
 * renderers and colliders, replays the host's last command type and tells the Android host the
 * card was found. When the card is lost, it hides, mutes and reports everything. The host steers
 * playback through AndroidtoUnity, which stores and runs a numbered type, and through
 * transmitParameter, which plays a downloaded voice clip or a video. Timed sequences run as
 * coroutines, and each command or loss first calls StopAllCoroutines and stops the shared
 * AudioSource, so only the latest sequence keeps running. isDiscernFuka records whether the card
 * is in view and picks between the card models and mSilentMode.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Video;


namespace Vuforia
{
	public class DefaultTrackableEventHandlerWealth : MonoBehaviour, ITrackableEventHandler
	{
		/// <summary>
		/// Stored by AndroidtoUnity and replayed by OnTrackingFound, so a command sent while no
		/// card is in view takes effect once one is found.
		/// </summary>
		private string functionType = "5";
		public GameObject mSilentMode;
		/// <summary>
		/// True only between a found and a lost transition; types "1" and "5" read it to choose
		/// between the card model and mSilentMode.
		/// </summary>
		private bool isDiscernFuka = false;
		private TrackableBehaviour mTrackableBehaviour;
		public GameObject mHealthBaseAnimationDealPrefab;
		public GameObject mWealthVideo;
		public GameObject mWealthAnimationDealPrefab;
		public GameObject mHealthAnimationJidan;
		public GameObject mHealthAnimationBian;
		public AudioSource music;
		private AudioClip audioClip;
		/// <summary>
		/// Card number sent with every message to the Android host; nothing in this class changes
		/// it.
		/// </summary>
		private int fukatype = 4;
		private bool flag = true;



		void Start()
		{
			// Sets the name of the GameObject this component is attached to.
			name = "DefaultTrackableEventHandlerWealth";
			mTrackableBehaviour = GetComponent<TrackableBehaviour>();
			// Status callbacks are registered only when a TrackableBehaviour sits on the same
			// GameObject.
			if (mTrackableBehaviour)
			{
				mTrackableBehaviour.RegisterTrackableEventHandler(this);
			}
		}

		void Updata()
		{
			Debug.Log("UpdataUpdataUpdata");
		}

		/// <summary>
		/// Any status outside the three in-view ones counts as lost, so a repeated lost status, if
		/// it arrives, runs the whole lost path again and sends another fukaLost message.
		/// </summary>
		public void OnTrackableStateChanged(
								TrackableBehaviour.Status previousStatus,
								TrackableBehaviour.Status newStatus)
		{
			Debug.Log("OnTrackableStateChanged---财富福");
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
				Debug.Log("OnTrackingFound---财富福");
				mSilentMode.SetActive(false);
				// Must be set before OnTrackingFound, whose replay of types "1" and "5" checks it
				// to choose the card model over mSilentMode.
				isDiscernFuka = true;
				OnTrackingFound();
			}
			else
			{
				mSilentMode.SetActive(true);
				isDiscernFuka = false;
				OnTrackingLost();
			}
		}

		private void OnTrackingFound()
		{

			// The true argument includes inactive children, so models that are switched on later
			// still have their renderers and colliders enabled.
			Renderer[] rendererComponents = GetComponentsInChildren<Renderer>(true);
			Collider[] colliderComponents = GetComponentsInChildren<Collider>(true);


			foreach (Renderer component in rendererComponents)
			{
				component.enabled = true;
			}

			foreach (Collider component in colliderComponents)
			{
				component.enabled = true;
			}


			Debug.Log("OnTrackingFound= " + mTrackableBehaviour.TrackableName + "found");
			if (music.isPlaying) {
				music.Stop ();
			}
			// Finding a card runs the last type the host sent, or "5" (idle loop) before any, and
			// reports 4.
			dealFukaTypeAndFunctiontype (functionType);
			// Sent after the replay, tagged "fukaType".
			UnitytoAndroid (fukatype);
		}


		private void OnTrackingLost()
		{
			Debug.Log ("OnTrackingLost");
			// Cancels any pending timed sequence so none of them turns a model back on after it is
			// hidden below.
			StopAllCoroutines ();
			if (music.isPlaying) {
				music.Stop ();
			}
			mWealthVideo.SetActive (false);
			mHealthBaseAnimationDealPrefab.SetActive (false);
			mWealthAnimationDealPrefab.SetActive (false);
			mHealthAnimationJidan.SetActive (false);
			mHealthAnimationBian.SetActive (false);

			Renderer[] rendererComponents = GetComponentsInChildren<Renderer>(true);
			Collider[] colliderComponents = GetComponentsInChildren<Collider>(true);


			foreach (Renderer component in rendererComponents)
			{
				component.enabled = false;
			}

			foreach (Collider component in colliderComponents)
			{
				component.enabled = false;
			}


			Debug.Log ("Trackable " + mTrackableBehaviour.TrackableName + " lost");
			// Tagged "fukaLost" so the host can tell a loss from a find.
			UnitytoAndroidLost (fukatype);
		}


		/// <summary>
		/// Downloads an asset bundle, instantiates its main asset, then unloads the bundle with
		/// false, which frees the bundle data but keeps the instantiated object.
		/// </summary>
		IEnumerator LoadMainGameObject(string path)
		{
			WWW bundle = new WWW(path);
			yield return bundle;
			yield return Instantiate(bundle.assetBundle.mainAsset);
			bundle.assetBundle.Unload(false);
		}


		IEnumerator LoadMainCacheGameObject(string path)
		{
			// Goes through Unity's cache: a copy cached under version 5 is reused, otherwise the
			// bundle is downloaded.
			WWW bundle = WWW.LoadFromCacheOrDownload(path, 5);
			yield return bundle;
			yield return Instantiate(bundle.assetBundle.mainAsset);
			bundle.assetBundle.Unload(false);
		}

		/// <summary>
		/// Plays a downloaded voice clip over the wealth model's talking loop, then returns the
		/// base model to its idle loop.
		/// </summary>
		private IEnumerator DownloadVoice(string content)
		{
			WWW www = new WWW(content);  
			yield return www; 
		
			// The arguments ask for a 3D, streamed clip.
			music.clip =www.GetAudioClip(true, true);


			mWealthVideo.SetActive (false);
			mHealthBaseAnimationDealPrefab.SetActive (false);
			mWealthAnimationDealPrefab.SetActive (true);
			mWealthAnimationDealPrefab.GetComponent<Animation>().CrossFade("wealth_hudongshuohua");
			mWealthAnimationDealPrefab.GetComponent<Animation>().wrapMode = WrapMode.Loop;
			if (!music.isPlaying) {
				music.Play ();
			}
			if (music.isPlaying) {
				music.volume = 100;
			}

			// Holds the talking loop for one clip length; any later command that stops coroutines
			// ends this sequence before the return to idle.
			yield return new WaitForSeconds(music.clip.length);

			mWealthAnimationDealPrefab.SetActive (false);
			mHealthBaseAnimationDealPrefab.SetActive (true);
			mHealthBaseAnimationDealPrefab.GetComponent<Animation>().CrossFade("to_normal");
			// WaitToNormal gives "to_normal" one second before the idle loop is crossfaded in.
			StartCoroutine (WaitToNormal());
		}



		/// <summary>
		/// Expects "type&amp;url". All the text after the first '&amp;' becomes the URL, and input
		/// with no '&amp;' throws IndexOutOfRangeException at newsplit[1]. Types "1"
		/// and "2" are voice clips; any other type is handed to the video player.
		/// </summary>
		public void transmitParameter(string contentAll)
		{
			StopAllCoroutines ();
			// The introduction is cancelled with its egg and bean models.
			mHealthAnimationJidan.SetActive (false);
			mHealthAnimationBian.SetActive (false);
			if (music.isPlaying) {
				music.Stop ();
			}
			string[] newsplit = contentAll.Split("&".ToCharArray(), 2);
			string type = newsplit [0];
			string contentUrl = newsplit [1];
			if (type.Equals ("1") || type.Equals ("2")) {
				StartCoroutine (DownloadVoice (contentUrl));
			} else {
				// Any type other than "1" or "2" ends up here, including an empty type from
				// "&url".
				mWealthVideo.GetComponent<VideoPlaybackBehaviour> ().getPath (contentUrl);
				mWealthVideo.SetActive (true);
				mHealthBaseAnimationDealPrefab.SetActive (false);
				mWealthAnimationDealPrefab.SetActive (false);
			}
		}


		public void UnitytoAndroidGetZhufu(int fukaType) {
			Debug.Log ("fukaType="+fukaType);
			// Gets the running Android activity from UnityPlayer and calls its toActivity(String,
			// int); the using blocks release the Java references after the call.
			using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))  
			{  
				using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")) 
				{  
					// Tagged "fukaTypeGetZhufu"; in this class only WaitToZhufu calls this, after
					// the blessing animation ends.
					jo.Call("toActivity", "fukaTypeGetZhufu" ,fukaType);  
				}  
			}  
		}




		public void UnitytoAndroid(int fukaType) {
			using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))  
			{  
				using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")) 
				{  
					jo.Call("toActivity", "fukaType" ,fukaType);  
				}  
			}  
		}



		public void UnitytoAndroidLost(int fukaType) {
			Debug.Log ("fukaType="+fukaType);
			using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))  
			{  
				using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")) 
				{  
					jo.Call("toActivity", "fukaLost" ,fukaType);  
				}  
			}  
		}



		/// <summary>
		/// The host's type is kept for the next card found.
		/// </summary>
		public void AndroidtoUnity(string functionType) {
			this.functionType = functionType;

			// Runs at once as well, so types "2", "3" and "4" start even with no card in view,
			// while "1" and "5" then animate mSilentMode.
			dealFukaTypeAndFunctiontype (functionType);


		}

		/// <summary>
		/// Selects a behaviour by type string; an unknown type only stops coroutines and music and
		/// changes no model.
		/// </summary>
		private void dealFukaTypeAndFunctiontype(string functionType) {
			
			StopAllCoroutines ();
			if (music.isPlaying) {
				music.Stop ();
			}	
			// Type "1" puts the talking loop on the card model when a card is in view, otherwise
			// on mSilentMode.
			if (functionType.Equals ("1")) {
				if (isDiscernFuka) {
					mHealthAnimationJidan.SetActive (false);
					mHealthAnimationBian.SetActive (false);
					mWealthVideo.SetActive (false);
					mWealthAnimationDealPrefab.SetActive (false);
					mHealthBaseAnimationDealPrefab.SetActive (true);
					mHealthBaseAnimationDealPrefab.GetComponent<Animation> ().CrossFade ("health_hudongshuohua");
					mHealthBaseAnimationDealPrefab.GetComponent<Animation> ().wrapMode = WrapMode.Loop;
				}else{
					mSilentMode.GetComponent<Animation>().CrossFade("health_hudongshuohua");
					mSilentMode.GetComponent<Animation>().wrapMode = WrapMode.Loop;
				}
			} else if (functionType.Equals ("2")) {
				mHealthAnimationJidan.SetActive (false);
				mHealthAnimationBian.SetActive (false);
				mWealthVideo.SetActive (false);
				mWealthAnimationDealPrefab.SetActive (false);
				mHealthBaseAnimationDealPrefab.SetActive (true);
				mHealthBaseAnimationDealPrefab.GetComponent<Animation> ().CrossFade ("to_zhufu");		

				// WaitToZhufu continues the blessing after one second and reports to the host when
				// it ends.
				StartCoroutine (WaitToZhufu ());

			} else if (functionType.Equals ("3")) {
				mHealthAnimationJidan.SetActive (false);
				mHealthAnimationBian.SetActive (false);
				mWealthVideo.SetActive (false);
				mWealthAnimationDealPrefab.SetActive (false);
				mHealthBaseAnimationDealPrefab.SetActive (true);
				mHealthBaseAnimationDealPrefab.GetComponent<Animation> ().CrossFade ("health_hudongshuohua");
				mHealthBaseAnimationDealPrefab.GetComponent<Animation> ().wrapMode = WrapMode.Loop;
				// Music was stopped at the top of this method, so the check below passes and the
				// loaded clip starts.
				music.clip = (AudioClip)Resources.Load ("1990",typeof(AudioClip));
				if (!music.isPlaying) {
					music.Play ();
				}
			} else if (functionType.Equals ("4")) {
				mWealthVideo.SetActive (false);
				mWealthAnimationDealPrefab.SetActive (false);
				mHealthBaseAnimationDealPrefab.SetActive (false);
				mHealthAnimationJidan.SetActive (true);
				mHealthAnimationJidan.GetComponent<Animation> ().CrossFade ("health_jidan");
				mHealthAnimationBian.SetActive (true);
				mHealthAnimationBian.GetComponent<Animation> ().CrossFade ("health_bian");
				// The egg and bean models play first; IntroduceVoice later swaps them for the base
				// model.
				StartCoroutine (IntroduceVoice ());
			}  else if (functionType.Equals ("5")) {
				// Type "5" is the idle loop, on the card model or on mSilentMode, chosen the same
				// way as type "1".
				if (isDiscernFuka) {
					mHealthAnimationJidan.SetActive (false);
					mHealthAnimationBian.SetActive (false);
					mWealthVideo.SetActive (false);
					mWealthAnimationDealPrefab.SetActive (false);
					mHealthBaseAnimationDealPrefab.SetActive (true);
					mHealthBaseAnimationDealPrefab.GetComponent<Animation> ().CrossFade ("health_youxian");
					mHealthBaseAnimationDealPrefab.GetComponent<Animation> ().wrapMode = WrapMode.Loop;
				}else{
					mSilentMode.GetComponent<Animation>().CrossFade("health_youxian");
					mSilentMode.GetComponent<Animation>().wrapMode = WrapMode.Loop;
				}
			} 
			// Only a clip started in this call can be playing here, and type "3" is the only
			// branch that starts one.
			if (music.isPlaying) {
				music.volume = 100;
			}
		
		}
		/// <summary>
		/// Timeline from the call: 6 s of egg and bean animation, then the introduction clip
		/// starts. At 9 s the base model takes over with the talking loop, and at 66 s it falls
		/// back to the idle loop.
		/// </summary>
		private IEnumerator IntroduceVoice()
		{
			yield return new WaitForSeconds(6);
			music.clip = (AudioClip)Resources.Load ("FenroZaIntroduce",typeof(AudioClip));
			if (!music.isPlaying) {
				music.Play ();
			}
			yield return new WaitForSeconds(3);
			mHealthBaseAnimationDealPrefab.SetActive (true);
			mHealthBaseAnimationDealPrefab.GetComponent<Animation> ().CrossFade ("health_hudongshuohua");
			mHealthBaseAnimationDealPrefab.GetComponent<Animation> ().wrapMode = WrapMode.Loop;
			mHealthAnimationJidan.SetActive (false);
			mHealthAnimationBian.SetActive (false);
			yield return new WaitForSeconds(57);
			mHealthBaseAnimationDealPrefab.GetComponent<Animation> ().CrossFade ("health_youxian");
			mHealthBaseAnimationDealPrefab.GetComponent<Animation> ().wrapMode = WrapMode.Loop;
		}

		/// <summary>
		/// Gives "to_zhufu" one second, then plays "wealth_zhufu" once on the wealth model and
		/// waits its full length before telling the host.
		/// </summary>
		private IEnumerator WaitToZhufu() {
			yield return new WaitForSeconds (1f);
			mWealthAnimationDealPrefab.SetActive (true);
			mHealthBaseAnimationDealPrefab.SetActive (false);
			mWealthAnimationDealPrefab.GetComponent<Animation> ().CrossFade ("wealth_zhufu");
			mWealthAnimationDealPrefab.GetComponent<Animation>().wrapMode = WrapMode.Once;
			yield return new WaitForSeconds(mWealthAnimationDealPrefab.GetComponent<Animation>()["wealth_zhufu"].length);
			UnitytoAndroidGetZhufu(fukatype);
		}
		private IEnumerator WaitToNormal() {
			yield return new WaitForSeconds (1f);
			mHealthBaseAnimationDealPrefab.GetComponent<Animation> ().CrossFade ("health_youxian");
			mHealthBaseAnimationDealPrefab.GetComponent<Animation> ().wrapMode = WrapMode.Loop;
		}





		void OnGUI()
		{
		}


		/// <summary>
		/// Matches the GUI.WindowFunction signature, taking the window id and laying out one label.
		/// </summary>
		void MyWindow(int WindowID)
		{
			GUILayout.Label("你需要写入的内容");
		}


	}


}
