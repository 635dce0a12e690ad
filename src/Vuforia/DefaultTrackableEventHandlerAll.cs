/*
 * Drives an AR scene from Vuforia tracking events and the Android host. When a target is found, it
 * enables child renderers and colliders and switches a character prefab, a video object and an
 * AudioSource according to functionType; when the target is lost, it hides them and either stops
 * audio or notifies Android. Android changes the mode through AndroidtoUnity, which stores it and
 * applies it at once, and pushes content through transmitParameter, which either streams audio
 * while the character talks or hands a path to the video object. functionType is the state all
 * these paths share.
 */
using UnityEngine;
using System.Collections;
using Vuforia;
namespace Vuforia
{

       public class DefaultTrackableEventHandlerAll : MonoBehaviour, ITrackableEventHandler
       {
             #region PRIVATE_MEMBER_VARIABLES
             /// <summary>
             /// Looked up on the same object in Start; the tracking callbacks read its
             /// TrackableName for logging.
             /// </summary>
             private TrackableBehaviour mTrackableBehaviour;
             /// <summary>
             /// Mode compared against "1" to "5"; the default "5" makes the first find loop
             /// health_youxian. AndroidtoUnity overwrites it, and the tracking callbacks read the
             /// latest value.
             /// </summary>
             private string functionType="5";
             /// <summary>
             /// Sent to Android by UnitytoAndroid and logged by UnitytoAndroidLost; nothing in this
             /// class changes it after initialization.
             /// </summary>
             private int fukatype=1;
             /// <summary>
             /// Its VideoPlaybackBehaviour receives a path; it is shown for video content and
             /// hidden whenever the animated prefab is shown.
             /// </summary>
             public GameObject mHealthVideo;
             public GameObject mHealthAnimationDealPrefab;
             private bool flag=true;
            /// <summary>
            /// Stopped before each mode switch and before each new content, so a new clip does not
            /// overlap an old one.
            /// </summary>
            public AudioSource music;  
            private AudioClip audioClip; 

             #endregion // PRIVATE_MEMBER_VARIABLES
             
             
             
             #region UNTIY_MONOBEHAVIOUR_METHODS
             
             // Use this for initialization
             void Start() {
                   // Gives the host GameObject a fixed name that does not depend on the scene, so
                   // lookups by name see it under this name.
                   name="DefaultTrackableEventHandlerAll";
                   // Without a TrackableBehaviour on this object, registration is skipped and the
                   // tracking callbacks are not triggered through it.
                   mTrackableBehaviour = GetComponent<TrackableBehaviour>();
                   if (mTrackableBehaviour)
                   {
                         mTrackableBehaviour.RegisterTrackableEventHandler(this);
                   }
             }

            void Updata(){
                 Debug.Log("UpdataUpdataUpdata");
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
                   // Worked cases: NOT_FOUND to DETECTED runs OnTrackingFound; DETECTED to TRACKED
                   // returns early; TRACKED to NOT_FOUND runs OnTrackingLost. Any non-found status
                   // runs OnTrackingLost, even when the target was already lost.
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
                         OnTrackingFound();
                   }
                   else
                   {
                         OnTrackingLost();
                   }
             }
             #endregion // PUBLIC_METHODS
             private void OnTrackingFound()
             {
                   // The true argument includes inactive children, so objects that SetActive turns
                   // on later already have their renderers enabled.
                   Renderer[] rendererComponents = GetComponentsInChildren<Renderer>(true);
                   Collider[] colliderComponents = GetComponentsInChildren<Collider>(true);
                   
                   // Enable rendering:
                   foreach (Renderer component in rendererComponents)
                         component.enabled = true;
                   
                   // Enable colliders:
                   foreach (Collider component in colliderComponents)
                         component.enabled = true;
                   
                   Debug.Log("OnTrackingFound= "+ mTrackableBehaviour.TrackableName + "found");
            
				// Applied after the content is visible, so a target found again resumes the last
				// mode set by AndroidtoUnity.
				dealFukaTypeAndFunctiontype(functionType);
             }			
             private void OnTrackingLost()
            {
                   Debug.Log("OnTrackingLost");
				// Only mode "1" notifies Android of the loss; modes "2" to "4" just stop audio,
				// and "5" or any other value does neither.
				if(functionType=="1"){
					UnitytoAndroidLost(fukatype);
				}else if(functionType=="2"){
                    if (music.isPlaying) { 
                     music.Stop ();
                    }
				}else if(functionType=="3"){
                    if (music.isPlaying) { 
                     music.Stop ();
                    }
				}else if(functionType=="4"){
                    if (music.isPlaying) { 
                     music.Stop ();
                    }
				}
                   Renderer[] rendererComponents = GetComponentsInChildren<Renderer>(true);
                   Collider[] colliderComponents = GetComponentsInChildren<Collider>(true);
                   
                   // Disable rendering:
                   foreach (Renderer component in rendererComponents)
                         component.enabled = false;
                   
                   // Disable colliders:
                   foreach (Collider component in colliderComponents)
                         component.enabled = false;
                   Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " lost");
             }
            //服务器下载bundle资源
            IEnumerator LoadMainGameObject(string path)   
            {   
                  // Downloads without caching; yielding the WWW suspends the coroutine until the
                  // transfer ends.
                  WWW bundle = new WWW(path);  
                  yield  return bundle;   
                  // Yielding the new instance waits one frame; Unload(false) then frees the bundle
                  // data but keeps the instantiated object.
                  yield  return  Instantiate(bundle.assetBundle.mainAsset);   
                  bundle.assetBundle.Unload(false);   
            }
            //本地下载缓存bundle资源
            IEnumerator LoadMainCacheGameObject(string path)
            {   
                  // Version 5 is the cache key: a cached bundle with the same URL and version is
                  // reused, otherwise it is downloaded and cached.
                  WWW bundle = WWW.LoadFromCacheOrDownload (path,5);  
                  yield  return bundle;   
                  yield  return  Instantiate(bundle.assetBundle.mainAsset);   
                  bundle.assetBundle.Unload(false);
            }
	/// <summary>
	/// Streams a clip from content and loops the talking animation while it plays, then plays
	/// to_normal, waits 1 s and settles on health_youxian.
	/// </summary>
	IEnumerator DownloadVoice(string content)
	{
	WWW www = new WWW(content);
	yield return www;
	// GetAudioClip(true, true) requests a 3D, streamed clip.
	music.clip =www.GetAudioClip(true,true);
	mHealthVideo.SetActive(false);
	mHealthAnimationDealPrefab.SetActive(true);
	mHealthAnimationDealPrefab.GetComponent<Animation>().Play("health_hudongshuohua");
	mHealthAnimationDealPrefab.GetComponent<Animation>().wrapMode = WrapMode.Loop;
    if (!music.isPlaying) { 
       music.Play (); 
    }
	if (music.isPlaying) { 
	music.volume = 100; 
	} 
	// Example: a 12 s clip keeps health_hudongshuohua looping for 12 s before to_normal starts.
	yield return new WaitForSeconds(music.clip.length);
	mHealthAnimationDealPrefab.GetComponent<Animation>().Play("to_normal");
	// Waits for Wait, so "to_normal" plays 1 s before "health_youxian".
	yield return StartCoroutine("Wait");                  
	mHealthAnimationDealPrefab.GetComponent<Animation>().Play("health_youxian");
	}
	/**
	*	AR识别成功之后和android交互传递数据
	*
	*/
       public void transmitParameter(string contentAll){
            // Cancels any earlier DownloadVoice or Wait sequence on this behaviour, so the new
            // content replaces it instead of finishing later.
            StopAllCoroutines();
            if (music.isPlaying) { 
                        music.Stop ();
                  }
             // Splits at the first '&' only: "2&a&b" gives contentType "2" and content "a&b".
             // Input without '&' yields one element, so arr[1] throws IndexOutOfRangeException.
             string[] arr = contentAll.Split ("&".ToCharArray (), 2);
              string contentType=arr[0];
		string content=arr [1];
                  // Types "1" and "2" treat content as an audio address; any other type treats it
                  // as a video path and swaps the prefab for the video object.
                  if (contentType.Equals("1") || contentType.Equals ("2")) {
                      StartCoroutine (DownloadVoice (content));
                  } else {
                        mHealthVideo.GetComponent<VideoPlaybackBehaviour>().getPath(content);
                        mHealthVideo.SetActive(true);
                        mHealthAnimationDealPrefab.SetActive(false);
                  }
	}

	/**
	*	通知android AR卡片已经识别
	*
	*/
       public void  UnitytoAndroid(int fukaType)
             {
             Debug.Log("fukaType="+fukaType);
             // Reaches the running Android activity through UnityPlayer.currentActivity and calls
             // its Java method toActivity with a key and a value; the using blocks dispose the JNI
             // references.
             using (AndroidJavaClass javaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
             using (AndroidJavaObject activity = javaClass.GetStatic<AndroidJavaObject> ("currentActivity"))
             {
             activity.Call ("toActivity","fukaType",fukaType);
             }
             }
             //通知android AR卡片已经丢失
             public void  UnitytoAndroidLost(int fukaType)
             {

             // The fukaType argument is only logged; the Java call sends the key fukaLost with the
             // string "true".
             Debug.Log("fukaType="+fukaType);
             using (AndroidJavaClass javaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
             using (AndroidJavaObject activity = javaClass.GetStatic<AndroidJavaObject> ("currentActivity"))
             {
             activity.Call ("toActivity","fukaLost","true"); 
             }
             }
        /**
        *切换AR动画
        */
       public void  AndroidtoUnity(string functionType)
       {
              // Stored before dispatch so later OnTrackingFound and OnTrackingLost calls use this
              // mode too.
              this.functionType = functionType;
              dealFukaTypeAndFunctiontype(functionType);
       }
      /**
      *切换动画与播放视屏
      */
       private void dealFukaTypeAndFunctiontype(string functionType){
			if (music.isPlaying) { 
			music.Stop ();
			}
            // Mode "1" loops the talking animation with no audio of its own.
            if(functionType.Equals("1")){
			        mHealthVideo.SetActive(false);
				    mHealthAnimationDealPrefab.SetActive(true);
                    mHealthAnimationDealPrefab.GetComponent<Animation>().Play("health_hudongshuohua");
				    mHealthAnimationDealPrefab.GetComponent<Animation>().wrapMode = WrapMode.Loop;
			}else if(functionType.Equals("2")){
                    if (music.isPlaying) { 
                    music.Stop ();
                    }
					mHealthVideo.SetActive(false);
					mHealthAnimationDealPrefab.SetActive(true);
					mHealthAnimationDealPrefab.GetComponent<Animation>().Play("to_zhufu");
					// StartCoroutine returns at once, so health_zhufu is started in this same call
					// and replaces to_zhufu.
					StartCoroutine("Wait");
					mHealthAnimationDealPrefab.GetComponent<Animation>().Play("health_zhufu");
					mHealthAnimationDealPrefab.GetComponent<Animation>().wrapMode = WrapMode.Once;
					// Only mode "2" reports the card to Android when switching, using fukatype.
					UnitytoAndroid(fukatype);
			}else if(functionType.Equals("3")){
                    if (music.isPlaying) { 
                    music.Stop ();
                    }
                    mHealthVideo.SetActive(false);
                    mHealthAnimationDealPrefab.SetActive(true);
                    mHealthAnimationDealPrefab.GetComponent<Animation>().Play("health_hudongshuohua");
                    mHealthAnimationDealPrefab.GetComponent<Animation>().wrapMode = WrapMode.Loop;
                           // Modes "3" and "4" load their clip by name from a Resources folder and
                           // play it over the animation.
                           music.clip = (AudioClip)Resources.Load("1990", typeof(AudioClip));
                           if (!music.isPlaying) { 
                                  music.Play (); 
                           }
			}else if(functionType.Equals("4")){
			   if (music.isPlaying) { 
				music.Stop ();
			   }
                    mHealthVideo.SetActive(false);
                    mHealthAnimationDealPrefab.SetActive(true);
                    mHealthAnimationDealPrefab.GetComponent<Animation>().Play("health_zhufu");
                           music.clip = (AudioClip)Resources.Load("introduce", typeof(AudioClip));
                           if (!music.isPlaying) { 
                                  music.Play (); 
                           }
			}else if(functionType.Equals("5")){
			   if (music.isPlaying) { 
				music.Stop ();
			   }
			   
                    mHealthVideo.SetActive(false);
                    mHealthAnimationDealPrefab.SetActive(true);
                    // Mode "5", the default, loops health_youxian with audio stopped.
                    mHealthAnimationDealPrefab.GetComponent<Animation>().Play("health_youxian");
                    mHealthAnimationDealPrefab.GetComponent<Animation>().wrapMode = WrapMode.Loop;
			}
                    if (music.isPlaying) { 
                  music.volume = 100; 
                  } 
             }
		/// <summary>
		/// Delays only a caller that yields on it; callers that just start it are not delayed.
		/// </summary>
		IEnumerator Wait()
		{
			yield return new WaitForSeconds(1);
		}

      void OnGUI(){
      }
     private void MyWindow(int WindowID)
     {
   			GUILayout.Label("你需要写入的内容");
     }
}
}
