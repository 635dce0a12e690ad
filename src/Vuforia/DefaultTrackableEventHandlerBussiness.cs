/*
 * Runs the business card's augmented-reality scene on a Vuforia target and keeps an Android host
 * informed of it. A fresh find enables the target's child renderers and colliders, replays the
 * last mode received through AndroidtoUnity, and reports card type 2 to the Android activity. A
 * loss stops audio and coroutines, hides every animated object and the video, and reports the
 * loss. transmitParameter either streams a voice clip under a talking animation or hands a path to
 * the video object. Each of these entry points starts with StopAllCoroutines, so a newer sequence
 * cancels the timed steps of an older one. isDiscernFuka is set by tracking events and decides
 * whether modes 1 and 5 animate the health model or mSilentMode.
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
    public class DefaultTrackableEventHandlerBussiness : MonoBehaviour, ITrackableEventHandler
    {
        #region PRIVATE_MEMBER_VARIABLES

        /// <summary>
        /// Shown while the target is not tracked and hidden on a fresh find. Modes 1 and 5 animate
        /// this object when isDiscernFuka is false.
        /// </summary>
        public GameObject mSilentMode;
        /// <summary>
        /// True from a fresh find until the next loss. dealFukaTypeAndFunctiontype reads it to
        /// choose which object gets the animation.
        /// </summary>
        private bool isDiscernFuka=false;
        private TrackableBehaviour mTrackableBehaviour;
        /// <summary>
        /// Holds the last mode from AndroidtoUnity. It starts at "5", so a detection before any
        /// host call plays the health_youxian loop.
        /// </summary>
        private string functionType = "5";
        /// <summary>
        /// This value is sent unchanged in every toActivity call to the Android host.
        /// </summary>
        private int fukatype = 2; //营销卡为2，健康卡为1

        public GameObject mHealthBaseAnimationDealPrefab;//健康基础动画
        /// <summary>
        /// Carries the VideoPlaybackBehaviour that transmitParameter passes a path to. It is hidden
        /// whenever an animation mode or a voice clip takes over.
        /// </summary>
        public GameObject mBusinessVideo;
        /// <summary>
        /// Holds the business_* clips. It is active only during a streamed voice clip or the second
        /// stage of mode 2.
        /// </summary>
        public GameObject mBusinessAnimationDealPrefab;
        public GameObject mHealthAnimationJidan;//健康模块的鸡蛋动画
        public GameObject mHealthAnimationBian;//健康模块的扁豆动画

        /// <summary>
        /// Shared by the voice download, the introduction and the modes. Each entry point stops it
        /// before deciding what plays next.
        /// </summary>
        public AudioSource music;
        private AudioClip audioClip;
        private bool flag = true;


        #endregion // PRIVATE_MEMBER_VARIABLES
        #region UNTIY_MONOBEHAVIOUR_METHODS

        /// <summary>
        /// Renames the GameObject to a fixed name, then registers with the TrackableBehaviour on
        /// the same object. Without that component no tracking callbacks arrive, and the scene
        /// changes only through the public host methods.
        /// </summary>
        void Start()
        {
            this.name = "DefaultTrackableEventHandlerBussiness";
            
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
            // Any other status, such as NOT_FOUND, goes to the lost branch below. A change from
            // one lost status to another runs that branch again.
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
                // The flag is set before OnTrackingFound because the mode replay inside it reads
                // isDiscernFuka to pick the model over mSilentMode.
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
            // The true argument includes children whose GameObjects are inactive, so their
            // components are switched too.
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
            Debug.Log("OnTrackingFound= " + mTrackableBehaviour.TrackableName + "found");
            if (music.isPlaying)
            {
                music.Stop();
            }
            // Every detection replays the last mode the host sent through AndroidtoUnity, or "5"
            // before any.
            dealFukaTypeAndFunctiontype(functionType);
            UnitytoAndroid(fukatype);
        }
        
        private void OnTrackingLost()
        {
            Debug.Log("OnTrackingLost");
            // Cancels any voice, introduction or zhufu sequence still running, so its later steps
            // cannot reactivate objects after the loss.
            StopAllCoroutines();
            if (music.isPlaying)
            {
                music.Stop();
            }
            // Everything animated is deactivated, so a later find shows only what the replayed
            // mode turns on. For example, mode "3" brings back nothing here.
            mBusinessVideo.SetActive(false);
            mHealthBaseAnimationDealPrefab.SetActive(false);
            mBusinessAnimationDealPrefab.SetActive(false);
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
            // Reports the loss with the same card type that was sent on a find.
            UnitytoAndroidLost(fukatype);
        }


        /// <summary>
        /// Downloads an asset bundle, instantiates its main asset, then unloads the bundle with
        /// false so the new instance keeps the assets it already loaded.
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
            // LoadFromCacheOrDownload reuses a cached bundle when the URL and version argument
            // match, and downloads it otherwise.
            WWW bundle = WWW.LoadFromCacheOrDownload(path, 5);
            yield return bundle;
            yield return Instantiate(bundle.assetBundle.mainAsset);
            bundle.assetBundle.Unload(false);
        }

        /// <summary>
        /// Fetches audio from content as a streamed 3D clip and loops business_hudongshuohua on the
        /// business model while it plays. After the clip's length it returns to the health model's
        /// to_normal and hands over to WaitToNormal for the idle loop.
        /// </summary>
        IEnumerator DownloadVoice(string content)
        {
            WWW www = new WWW(content);
            yield return www;
            music.clip = www.GetAudioClip(true, true);

            mBusinessVideo.SetActive(false);
            mHealthBaseAnimationDealPrefab.SetActive(false);
            mBusinessAnimationDealPrefab.SetActive(true);
            mBusinessAnimationDealPrefab.GetComponent<Animation>().CrossFade("business_hudongshuohua");
            mBusinessAnimationDealPrefab.GetComponent<Animation>().wrapMode = WrapMode.Loop;
            // transmitParameter has just stopped the music, so this check normally starts the new
            // clip.
            if (!music.isPlaying)
            {
                music.Play();
            }
            if (music.isPlaying)
            {
                music.volume = 100;
            }
            // The talk animation lasts exactly as long as the clip: a 4.5 s clip keeps it for 4.5
            // s before the switch below.
            yield return new WaitForSeconds(music.clip.length);
            mBusinessAnimationDealPrefab.SetActive(false);
            mHealthBaseAnimationDealPrefab.SetActive(true);
            mHealthBaseAnimationDealPrefab.GetComponent<Animation>().CrossFade("to_normal");
            // Started as a new coroutine, so any later StopAllCoroutines also cancels this step.
            StartCoroutine(WaitToNormal());
        }

        /// <summary>
        /// Timeline from the start of mode 4: at 6 s the FenroZaIntroduce clip starts. At 9 s the
        /// egg and bean models give way to the health model's looping talk. At 66 s the model
        /// switches to the health_youxian loop.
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
            mHealthBaseAnimationDealPrefab.GetComponent<Animation>().CrossFade("health_hudongshuohua");
            mHealthBaseAnimationDealPrefab.GetComponent<Animation>().wrapMode = WrapMode.Loop;
            mHealthAnimationJidan.SetActive(false);
            mHealthAnimationBian.SetActive(false);
            yield return new WaitForSeconds(57);
            mHealthBaseAnimationDealPrefab.GetComponent<Animation>().CrossFade("health_youxian");
            mHealthBaseAnimationDealPrefab.GetComponent<Animation>().wrapMode = WrapMode.Loop;
        }
        #endregion // PRIVATE_METHODS

        /// <summary>
        /// contentAll is split at the first '&amp;' only, so "1&amp;a&amp;b" gives kind "1" and
        /// content "a&amp;b". A string without '&amp;' makes param[1] throw
        /// IndexOutOfRangeException. Kind "1" or "2" streams audio; any other kind treats content
        /// as a video path.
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
            if (picOrVideo.Equals("1") || picOrVideo.Equals("2"))
            {
                StartCoroutine(DownloadVoice(content));
            }
            else
            {
                // The path is handed to the video behaviour before the video object is activated.
                mBusinessVideo.GetComponent<VideoPlaybackBehaviour>().getPath(content);
                mBusinessVideo.SetActive(true);
                mHealthBaseAnimationDealPrefab.SetActive(false);
                mBusinessAnimationDealPrefab.SetActive(false);
            }

        }

        /// <summary>
        /// All three Unity-to-Android methods get the current activity from UnityPlayer and call
        /// its toActivity with a tag string and the card type. The using blocks dispose the Java
        /// references after each call.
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
        /// Stores the mode before applying it, so every later fresh find replays this same mode
        /// through OnTrackingFound.
        /// </summary>
        public void AndroidtoUnity(string functionType)
        {
            this.functionType = functionType;
            dealFukaTypeAndFunctiontype(functionType);
        }

        /// <summary>
        /// After stopping coroutines and music, functionType is matched exactly against "1" to "5".
        /// Any other string, or "3", leaves the objects as they are. Modes 2 and 4 ignore
        /// isDiscernFuka and activate models even while the target is not tracked.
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
                    mBusinessVideo.SetActive(false);
                    mBusinessAnimationDealPrefab.SetActive(false);
                    mHealthBaseAnimationDealPrefab.SetActive(true);
                    mHealthBaseAnimationDealPrefab.GetComponent<Animation>().CrossFade("health_hudongshuohua");
                    mHealthBaseAnimationDealPrefab.GetComponent<Animation>().wrapMode = WrapMode.Loop;
                }
                else
                {
                    // While no card is tracked, the same clip loops on mSilentMode instead.
                    mSilentMode.GetComponent<Animation>().CrossFade("health_hudongshuohua");
                    mSilentMode.GetComponent<Animation>().wrapMode = WrapMode.Loop;
                }
            }
            else if (functionType.Equals("2"))
            {
                mHealthAnimationJidan.SetActive(false);
                mHealthAnimationBian.SetActive(false);
                mBusinessVideo.SetActive(false);
                mBusinessAnimationDealPrefab.SetActive(false);
                mHealthBaseAnimationDealPrefab.SetActive(true);
                // to_zhufu plays first, and WaitToZhufu swaps to the business model one second
                // later.
                mHealthBaseAnimationDealPrefab.GetComponent<Animation>().CrossFade("to_zhufu");
                StartCoroutine(WaitToZhufu());
            }
            else if (functionType.Equals("3"))
            {
            }
            else if (functionType.Equals("4"))
            {
                mBusinessVideo.SetActive(false);
                mBusinessAnimationDealPrefab.SetActive(false);
                mHealthBaseAnimationDealPrefab.SetActive(false);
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
                    mBusinessVideo.SetActive(false);
                    mBusinessAnimationDealPrefab.SetActive(false);
                    mHealthBaseAnimationDealPrefab.SetActive(true);
                    mHealthBaseAnimationDealPrefab.GetComponent<Animation>().CrossFade("health_youxian");
                    mHealthBaseAnimationDealPrefab.GetComponent<Animation>().wrapMode = WrapMode.Loop;
                }
                else
                {
                    mSilentMode.GetComponent<Animation>().CrossFade("health_youxian");
                    mSilentMode.GetComponent<Animation>().wrapMode = WrapMode.Loop;
                }
            }
            if (music.isPlaying)
            {
                music.volume = 100;
            }
        }

        /// <summary>
        /// After one second, swaps the health model for the business model playing business_zhufu
        /// once. It waits that clip's length as read from the Animation component, then reports to
        /// the host with the fukaTypeGetZhufu tag.
        /// </summary>
        IEnumerator WaitToZhufu()
        {
            yield return new WaitForSeconds(1);
            mBusinessAnimationDealPrefab.SetActive(true);
            mHealthBaseAnimationDealPrefab.SetActive(false);
            mBusinessAnimationDealPrefab.GetComponent<Animation>().CrossFade("business_zhufu");
            mBusinessAnimationDealPrefab.GetComponent<Animation>().wrapMode = WrapMode.Once;
            yield return new WaitForSeconds(mBusinessAnimationDealPrefab.GetComponent<Animation>()["business_zhufu"].length);
            UnitytoAndroidGetZhufu(fukatype);
        }
        /// <summary>
        /// Gives to_normal one second before the health_youxian loop takes over.
        /// </summary>
        IEnumerator WaitToNormal()
        {
            yield return new WaitForSeconds(1);
            mHealthBaseAnimationDealPrefab.GetComponent<Animation>().CrossFade("health_youxian");
            mHealthBaseAnimationDealPrefab.GetComponent<Animation>().wrapMode = WrapMode.Loop;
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
