/*
 * Runs the health card's augmented-reality scene on a Vuforia target and reports card type 1 to an
 * Android host. A fresh find enables the target's child renderers and colliders, replays the last
 * mode received through AndroidtoUnity, and notifies the activity. A loss stops audio and
 * coroutines, hides the model, the video and the egg and bean animations, and reports the loss.
 * transmitParameter streams a voice clip under the model's talking loop or passes a path to the
 * video object. Every entry point calls StopAllCoroutines first, so the newest request replaces
 * any timed sequence still pending.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine.UI;

namespace Vuforia
{
    /// <summary>
    /// A custom handler that implements the ITrackableEventHandler interface.
    /// </summary>
    public class DefaultTrackableEventHandlerHealth : MonoBehaviour, ITrackableEventHandler
    {
        #region PRIVATE_MEMBER_VARIABLES

        /// <summary>
        /// Active only while the target is not tracked. Modes 1 and 5 animate it when isDiscernFuka
        /// is false.
        /// </summary>
        public GameObject mSilentMode;
        /// <summary>
        /// Set on a fresh find and cleared on loss. Mode handling reads it to choose between the
        /// health model and mSilentMode.
        /// </summary>
        private bool isDiscernFuka=false;
        private TrackableBehaviour mTrackableBehaviour;
        /// <summary>
        /// Remembers the last host mode for replay on each find. Before any host call it is "5",
        /// which plays the health_youxian loop.
        /// </summary>
        private string functionType = "5";
        /// <summary>
        /// Sent with every toActivity call to the Android host.
        /// </summary>
        private int fukatype = 1; //营销卡为2，健康卡为1

        /// <summary>
        /// Its VideoPlaybackBehaviour receives paths from transmitParameter. Every animation mode
        /// deactivates it.
        /// </summary>
        public GameObject mHealthVideo;//健康的视频
        public GameObject mHealthAnimationDealPrefab;//健康基础动画
        public GameObject mHealthAnimationJidan;//健康模块的鸡蛋动画
        public GameObject mHealthAnimationBian;//健康模块的扁豆动画

        /// <summary>
        /// One source is used for streamed voice, the introduction and mode 3. Each entry point
        /// stops it before choosing new audio.
        /// </summary>
        public AudioSource music;
        private AudioClip audioClip;
        private bool flag = true;


        #endregion // PRIVATE_MEMBER_VARIABLES
        #region UNTIY_MONOBEHAVIOUR_METHODS

        /// <summary>
        /// Gives the GameObject a fixed name, then subscribes to the sibling TrackableBehaviour.
        /// Without that component no tracking events arrive.
        /// </summary>
        void Start()
        {
            this.name = "DefaultTrackableEventHandlerHealth";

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
            // Statuses outside these three, such as NOT_FOUND, take the lost branch. Repeated lost
            // statuses repeat its cleanup.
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
                // isDiscernFuka must be true before the replay inside OnTrackingFound, so that
                // modes 1 and 5 target the health model.
                mSilentMode.SetActive(false);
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

        #endregion // PUBLIC_METHODS 

        #region PRIVATE_METHODS
        private void OnTrackingFound()
        {
            // Passing true also collects components under inactive children.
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
            // Each detection replays the last mode the host sent, or "5" before any.
            dealFukaTypeAndFunctiontype(functionType);
            UnitytoAndroid(fukatype);
        }
        
        private void OnTrackingLost()
        {
            Debug.Log("OnTrackingLost");
            // Halts pending introduction, voice or zhufu steps so they cannot show objects after
            // the loss.
            StopAllCoroutines();
            if (music.isPlaying)
            {
                music.Stop();
            }
            // Deactivating all four objects means the next find shows only what the replayed mode
            // enables.
            mHealthVideo.SetActive(false);
            mHealthAnimationDealPrefab.SetActive(false);
            mHealthAnimationJidan.SetActive(false);
            mHealthAnimationBian.SetActive(false);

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
            // Uses the same card type as the found notification.
            UnitytoAndroidLost(fukatype);
        }


        /// <summary>
        /// Instantiates the main asset of a downloaded bundle. Unload(false) then frees the bundle
        /// while keeping the instance's loaded assets.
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
            // Takes the bundle from the cache when URL and version match, and downloads it
            // otherwise.
            WWW bundle = WWW.LoadFromCacheOrDownload(path, 5);
            yield return bundle;
            yield return Instantiate(bundle.assetBundle.mainAsset);
            bundle.assetBundle.Unload(false);
        }

        /// <summary>
        /// Streams audio from content as a 3D clip and loops health_hudongshuohua on the health
        /// model while it plays. When the clip ends it crossfades to to_normal and starts
        /// WaitToNormal for the idle loop.
        /// </summary>
        IEnumerator DownloadVoice(string content)
        {
            WWW www = new WWW(content);
            yield return www;
            music.clip = www.GetAudioClip(true, true);

            mHealthVideo.SetActive(false);
            mHealthAnimationDealPrefab.SetActive(true);
            mHealthAnimationDealPrefab.GetComponent<Animation>().CrossFade("health_hudongshuohua");
            mHealthAnimationDealPrefab.GetComponent<Animation>().wrapMode = WrapMode.Loop;
            if (!music.isPlaying)
            {
                music.Play();
            }
            if (music.isPlaying)
            {
                music.volume = 100;
            }
            // The wait equals the clip length: a 12 s clip holds the talk loop for 12 s before
            // to_normal.
            yield return new WaitForSeconds(music.clip.length);
            mHealthAnimationDealPrefab.GetComponent<Animation>().CrossFade("to_normal");
            // As a coroutine started here, it is cancelled by any later StopAllCoroutines.
            StartCoroutine(WaitToNormal());
        }
        #endregion // PRIVATE_METHODS

        /// <summary>
        /// Splits at the first '&amp;' only: "2&amp;x&amp;y" yields kind "2" and content "x&amp;y".
        /// Input without '&amp;' throws IndexOutOfRangeException at param[1]. Kinds "1" and "2"
        /// stream audio; anything else is a video path.
        /// </summary>
        public void transmitParameter(string contentAll)
        {
            StopAllCoroutines();
            // The introduction is cancelled with its egg and bean models.
            mHealthAnimationJidan.SetActive(false);
            mHealthAnimationBian.SetActive(false);
            if (music.isPlaying)
            {
                music.Stop();
            }
            string[] param = contentAll.Split("&".ToCharArray(), 2);
            string picOrVideo = param[0];
            string content = param[1];
            if (picOrVideo.Equals("1")||picOrVideo.Equals("2"))
            {
                StartCoroutine(DownloadVoice(content));
            }
            else
            {
                // The path is set before the video object becomes active.
                mHealthVideo.GetComponent<VideoPlaybackBehaviour>().getPath(content);
                mHealthVideo.SetActive(true);
                mHealthAnimationDealPrefab.SetActive(false);
            }
            
        }

        /// <summary>
        /// Each of the three host calls gets the current activity from UnityPlayer and invokes
        /// toActivity with a tag and the card type. The using blocks release the Java references
        /// right afterwards.
        /// </summary>
        public void UnitytoAndroidGetZhufu(int fukaType)
        {
            Debug.Log("fukaType=" + fukaType);

            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {

                    jo.Call("toActivity", "fukaTypeGetZhufu", fukaType);
                }
            }
        }

        public void UnitytoAndroid(int fukaType)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {

                    jo.Call("toActivity", "fukaType", fukaType);
                }
            }
        }

        public void UnitytoAndroidLost(int fukaType)
        {
            Debug.Log("fukaType=" + fukaType);

            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {

                    jo.Call("toActivity", "fukaLost", fukaType);
                }
            }
        }

        /// <summary>
        /// Saving the mode first makes every later fresh find repeat it.
        /// </summary>
        public void AndroidtoUnity(string functionType)
        {
            this.functionType = functionType;
            dealFukaTypeAndFunctiontype(functionType);
        }

        /// <summary>
        /// Stops coroutines and music, then compares functionType exactly with "1" to "5". An
        /// unmatched string changes nothing else. Only modes 1 and 5 check isDiscernFuka; modes 2,
        /// 3 and 4 activate the models even while the target is lost.
        /// </summary>
        private void dealFukaTypeAndFunctiontype(string functionType)
        {
            StopAllCoroutines();
            if (music.isPlaying)
            {
                music.Stop();
            }
            if (functionType.Equals("1"))//硬件交互
            {
                if (isDiscernFuka)
                {
                    mHealthAnimationJidan.SetActive(false);
                    mHealthAnimationBian.SetActive(false);
                    mHealthVideo.SetActive(false);
                    mHealthAnimationDealPrefab.SetActive(true);
                    mHealthAnimationDealPrefab.GetComponent<Animation>().CrossFade("health_hudongshuohua");
                    mHealthAnimationDealPrefab.GetComponent<Animation>().wrapMode = WrapMode.Loop;
                }
                else
                {
                    // With no card tracked, the loop plays on mSilentMode.
                    mSilentMode.GetComponent<Animation>().CrossFade("health_hudongshuohua");
                    mSilentMode.GetComponent<Animation>().wrapMode = WrapMode.Loop;
                }
            }
            else if (functionType.Equals("2"))
            {
                mHealthAnimationJidan.SetActive(false);
                mHealthAnimationBian.SetActive(false);
                mHealthVideo.SetActive(false);
                mHealthAnimationDealPrefab.SetActive(true);
                mHealthAnimationDealPrefab.GetComponent<Animation>().CrossFade("to_zhufu");
                // to_zhufu runs for one second before WaitToZhufu starts health_zhufu.
                StartCoroutine(WaitToZhufu());
            }
            else if (functionType.Equals("3"))
            {
                mHealthAnimationJidan.SetActive(false);
                mHealthAnimationBian.SetActive(false);
                mHealthVideo.SetActive(false);
                mHealthAnimationDealPrefab.SetActive(true);
                mHealthAnimationDealPrefab.GetComponent<Animation>().CrossFade("health_hudongshuohua");
                mHealthAnimationDealPrefab.GetComponent<Animation>().wrapMode = WrapMode.Loop;
                // Loaded by name from a Resources folder on each use of mode 3. This is the only
                // mode that starts audio at once, together with the talk loop.
                music.clip = (AudioClip)Resources.Load("1990", typeof(AudioClip));
                if (!music.isPlaying)
                {
                    music.Play();
                }
            }
            else if (functionType.Equals("4"))
            {
                mHealthVideo.SetActive(false);
                mHealthAnimationDealPrefab.SetActive(false);
                mHealthAnimationJidan.SetActive(true);
                mHealthAnimationJidan.GetComponent<Animation>().CrossFade("health_jidan");
                mHealthAnimationBian.SetActive(true);
                mHealthAnimationBian.GetComponent<Animation>().CrossFade("health_bian");
                StartCoroutine(IntroduceVoice());
            }
            else if (functionType.Equals("5"))
            {
                if (isDiscernFuka)
                {
                    mHealthAnimationJidan.SetActive(false);
                    mHealthAnimationBian.SetActive(false);
                    mHealthVideo.SetActive(false);
                    mHealthAnimationDealPrefab.SetActive(true);
                    mHealthAnimationDealPrefab.GetComponent<Animation>().CrossFade("health_youxian");
                    mHealthAnimationDealPrefab.GetComponent<Animation>().wrapMode = WrapMode.Loop;
                }
                else
                {
                    mSilentMode.GetComponent<Animation>().CrossFade("health_youxian");
                    mSilentMode.GetComponent<Animation>().wrapMode = WrapMode.Loop;
                }
            }
        }

        /// <summary>
        /// Timeline from the start of mode 4: at 6 s the FenroZaIntroduce clip plays. At 9 s the
        /// egg and bean models are replaced by the looping talk. At 66 s the loop changes to
        /// health_youxian.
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
            mHealthAnimationDealPrefab.SetActive(true);
            mHealthAnimationDealPrefab.GetComponent<Animation>().CrossFade("health_hudongshuohua");
            mHealthAnimationDealPrefab.GetComponent<Animation>().wrapMode = WrapMode.Loop;
            mHealthAnimationJidan.SetActive(false);
            mHealthAnimationBian.SetActive(false);
            yield return new WaitForSeconds(57);
            mHealthAnimationDealPrefab.GetComponent<Animation>().CrossFade("health_youxian");
            mHealthAnimationDealPrefab.GetComponent<Animation>().wrapMode = WrapMode.Loop;
        }

        /// <summary>
        /// One second after to_zhufu, plays health_zhufu once and waits its length as given by the
        /// Animation component. It then sends the fukaTypeGetZhufu tag to the host.
        /// </summary>
        IEnumerator WaitToZhufu()
        {
            yield return new WaitForSeconds(1);
            mHealthAnimationDealPrefab.GetComponent<Animation>().CrossFade("health_zhufu");
            mHealthAnimationDealPrefab.GetComponent<Animation>().wrapMode = WrapMode.Once;
            yield return new WaitForSeconds(mHealthAnimationDealPrefab.GetComponent<Animation>()["health_zhufu"].length);
            UnitytoAndroidGetZhufu(fukatype);
        }
        /// <summary>
        /// Allows to_normal one second before health_youxian loops.
        /// </summary>
        IEnumerator WaitToNormal()
        {
            yield return new WaitForSeconds(1);
            mHealthAnimationDealPrefab.GetComponent<Animation>().CrossFade("health_youxian");
            mHealthAnimationDealPrefab.GetComponent<Animation>().wrapMode = WrapMode.Loop;
        }

        void OnGUI()
        {
        }
        //Display Window
        void MyWindow(int WindowID)
        {
            GUILayout.Label("你需要写入的内容");
        }
    }
}
