/*
 * Handles Vuforia tracking events for one image target and drives several animated models, an
 * AudioSource and a video object, switching among them by a mode string from Android
 * (AndroidtoUnity) or a "type&content" string (transmitParameter). Tracking found replays the last
 * stored mode and reports it to the Android activity, and tracking lost hides everything and
 * reports the loss. Timed sequences run as coroutines that change objects after delays. Every
 * entry point first stops all coroutines and the music, so an older sequence cannot reactivate
 * objects after a newer choice. Start must run first, because it registers the handler that
 * produces the tracking calls.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

namespace Vuforia
{
        public class DefaultTrackableEventHandlerWisdow : MonoBehaviour, ITrackableEventHandler

        {

                #region PRIVATE_MEMBER_VARIABLES
                /// <summary>
                /// Taken from this GameObject in Start; if none is there, no tracking events
                /// arrive, and the TrackableName reads in the found and lost logs would fail.
                /// </summary>
                private TrackableBehaviour mTrackableBehaviour;
                /// <summary>
                /// These five public models are set in the Inspector; the methods call SetActive
                /// and GetComponent&lt;Animation&gt; on them without null checks, so each must be
                /// assigned and must carry an Animation where one is read.
                /// </summary>
                public GameObject mHealthBaseAnimationDealPrefab;
                public GameObject mWisdomVideo;
                public GameObject mWisdomAnimationDealPrefab;
                public GameObject mHealthAnimationJidan;
                public GameObject mHealthAnimationBian;
                /// <summary>
                /// One shared AudioSource whose clip is replaced by DownloadVoice, mode "3" and
                /// IntroduceVoice; each stops it before switching, so only one clip plays at a
                /// time.
                /// </summary>
                public AudioSource music;
                private AudioClip audioClip;
                /// <summary>
                /// Holds the last mode from AndroidtoUnity and starts as "5", so a found target
                /// before any Android call shows the health_youxian loop.
                /// </summary>
                private string functionType = "5";
                /// <summary>
                /// Private and never assigned after this line, so every call to the Android
                /// activity sends 5.
                /// </summary>
                private int fukatype = 5;
                bool flag = true;
                
                #endregion// PRIVATE_MEMBER_VARIABLES



                #region UNITY_MONOBEHAVIOUR_METHODS
                

                void Start()

                {


                    // Renames the host GameObject to this fixed string, whatever it was called in
                    // the scene.
                    this.name = "DefaultTrackableEventHandlerWisdow";
                    mTrackableBehaviour = GetComponent<TrackableBehaviour>();


                    if (mTrackableBehaviour)

                    {

                        // After registration Vuforia calls OnTrackableStateChanged on this
                        // component whenever the target's status changes.
                        mTrackableBehaviour.RegisterTrackableEventHandler(this);

                    }

                }

                void Updata()
                {
                    Debug.Log("UpdataUpdataUpdata");
                }
                #endregion// UNITY_MONOBEHAVIOUR_METHODS

                #region PUBLIC_METHODS

                public void OnTrackableStateChanged(

                        TrackableBehaviour.Status previousStatus,

                        TrackableBehaviour.Status newStatus)

                {

                        // Switching between any two of these three statuses (for example TRACKED
                        // to EXTENDED_TRACKED) is no new find, so OnTrackingFound runs only when the
                        // card was lost before.
                        if (newStatus == TrackableBehaviour.Status.DETECTED ||

                                newStatus == TrackableBehaviour.Status.TRACKED ||

                                newStatus == TrackableBehaviour.Status.EXTENDED_TRACKED)

                        {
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

                                // Any other status runs the lost path, even when the previous
                                // status was also not tracked, so the hiding and the "fukaLost"
                                // call to Android can repeat for one loss.
                                OnTrackingLost();

                        }
                    
                }

                #endregion// PUBLIC_METHODS

                #region PRIVATE_METHODS

                private void OnTrackingFound()
                {




                        // Passing true also collects components on inactive children, so their
                        // enabled flags are set now and take effect once those objects are
                        // activated.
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

                        // Stops a clip left over from before the loss; dealFukaTypeAndFunctiontype
                        // stops it again before starting the mode's own audio.
                        if (music.isPlaying)
                        {
                            
                                    music.Stop();
                        }
                        Debug.Log("OnTrackingFound= " + this.mTrackableBehaviour.TrackableName + "found" );
                        // The functionType field holds the mode AndroidtoUnity last received, so
                        // each time the card is found, the scene restarts that mode, or mode "5"
                        // (the health_youxian idle loop) before Android chose one.
                        dealFukaTypeAndFunctiontype(functionType);
                        // Android is told only after the mode's objects and coroutines are set up.
                        UnitytoAndroid(fukatype);

                }

                private void OnTrackingLost()
                {
                        Debug.Log("OnTrackingLost");
                    // Cancels IntroduceVoice, WaitToZhufu, WaitToNormal and DownloadVoice, which
                    // would otherwise activate models or notify Android while the target is lost.
                    this.StopAllCoroutines();
                    
                        if (music.isPlaying)
                        {

                            music.Stop();
                        }
                        // All five models are deactivated here; on the next find,
                        // dealFukaTypeAndFunctiontype activates only the ones the stored mode
                        // needs.
                        mWisdomVideo.SetActive(false);
                        mHealthBaseAnimationDealPrefab.SetActive(false);
                        mWisdomAnimationDealPrefab.SetActive(false);
                        mHealthAnimationJidan.SetActive(false);
                        mHealthAnimationBian.SetActive(false);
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

                        Debug.Log("Trackable " + this.mTrackableBehaviour.TrackableName + " lost");
                        UnitytoAndroidLost(fukatype);

                }
                #region  讲礼物所用代码加载到内存加载

                private IEnumerator LoadMainGameObject(string path)
                {
                        //StartCoroutine和IEnumerator是迭代器接口，返回yield return到下一次继续执行

                        WWW bundle = new WWW(path);
                    yield return bundle;
                    yield return Instantiate(bundle.assetBundle.mainAsset);
                        bundle.assetBundle.Unload(false);
                }

                private IEnumerator LoadMainCacheGameObject(string path)
                {
                        //StartCoroutine和IEnumerator是迭代器接口，返回yield return到下一次继续执行
                        WWW bundle = WWW.LoadFromCacheOrDownload(path, 5);
                        yield return bundle;
                      
                        yield return Instantiate(bundle.assetBundle.mainAsset);
                        bundle.assetBundle.Unload(false);
                }
                /// <summary>
                /// Downloads audio from the given address with WWW and waits for it to finish, then
                /// shows the talking animation while the clip plays, and afterwards returns to the
                /// base model and its idle loop.
                /// </summary>
                IEnumerator DownloadVoice(String content)
                {
                    var www = new WWW(content);
                    yield return www;
                    // The two true arguments ask for a 3D clip and a streamed clip.
                    music.clip = www.GetAudioClip(true, true);
                    mWisdomVideo.SetActive(false);
                    mHealthBaseAnimationDealPrefab.SetActive(false);
                    mWisdomAnimationDealPrefab.SetActive(true);
                    mWisdomAnimationDealPrefab.GetComponent<Animation>().CrossFade("wisdom_fudongshuohua");
                    mWisdomAnimationDealPrefab.GetComponent<Animation>().wrapMode = WrapMode.Loop;
                    if (!music.isPlaying)
                    {
                        music.Play();
                    }
                    if (music.isPlaying)
                    {
                        music.volume = 100.0f;
                    }
                    // Waits exactly one clip length; for a 12 s clip the talking loop runs 12 s,
                    // then to_normal starts, and WaitToNormal switches to health_youxian 1 s
                    // later, 13 s after playback began.
                    yield return new WaitForSeconds(music.clip.length);
                    mWisdomAnimationDealPrefab.SetActive(false);
                    mHealthBaseAnimationDealPrefab.SetActive(true);
                    mHealthBaseAnimationDealPrefab.GetComponent<Animation>().CrossFade("to_normal");
                    // This nested coroutine is also cancelled by StopAllCoroutines in any later
                    // entry point.
                    StartCoroutine(WaitToNormal());
                }
                #endregion
                #endregion// PRIVATE_METHODS
                /// <summary>
                /// Called with one "type&amp;content" string. It stops coroutines and music first so
                /// a voice or video does not overlap an earlier clip.
                /// </summary>
                public void transmitParameter(String contentAll)
                {
                    StopAllCoroutines();
                    // The introduction is cancelled with its egg and bean models.
                    mHealthAnimationJidan.SetActive(false);
                    mHealthAnimationBian.SetActive(false);
                    if (music.isPlaying)
                    {
                        music.Stop();
                    }
                    // The expected format is "type&content", for example "1&<voice url>" or
                    // "3&<video path>". With no '&', result[1] throws IndexOutOfRangeException.
                    // The split stops after the first '&', so a second '&' stays in the content.
                    string[] result = contentAll.Split("&".ToCharArray(), 2); //固定格式处理
                    // Only types "1" and "2" take the voice path; every other type, including
                    // unknown ones, goes to the video branch.
                    var contentType = result[0];
                    var content = result[1];
                    if (contentType.Equals("1") || contentType.Equals("2"))
                    {
                        StartCoroutine(DownloadVoice(content));
                    }
                    else//3,4,5
                    {
                        // The content string goes to the video object's VideoPlaybackBehaviour
                        // before the object is activated, and the two animated models are hidden
                        // so only the video shows.
                        mWisdomVideo.GetComponent<VideoPlaybackBehaviour>().getPath(content);
                        mWisdomVideo.SetActive(true);
                        mHealthBaseAnimationDealPrefab.SetActive(false);
                        mWisdomAnimationDealPrefab.SetActive(false);
                    }
                }
                /// <summary>
                /// Sends the "fukaTypeGetZhufu" tag to the activity's toActivity method;
                /// WaitToZhufu calls it once its animation has finished.
                /// </summary>
                public void UnitytoAndroidGetZhufu(int fukaType)//做视频的调用安卓
                {
                    Debug.Log("fukaType="+ fukaType);
                    // Gets the current Android activity through the UnityPlayer class, which
                    // exists only in an Android player build; both Java handles are disposed when
                    // the using blocks end.
                    using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))//找到AndroidManifest;.xml里的包名
                    {
                        using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))//得到安卓中的当前的activity
                        {
                            jo.Call("toActivity", "fukaTypeGetZhufu", fukaType);//指定对象调用该方法
                        }
                    }

                }
                /// <summary>
                /// Differs from the other two Android calls only in its tag, "fukaType"; toActivity
                /// always receives a tag string and the fukatype number.
                /// </summary>
                public void UnitytoAndroid(int fukaType)
                {
                    using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))//找到AndroidManifest;.xml里的包名
                    {
                        using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))//得到安卓中的当前的activity
                        {
                            jo.Call("toActivity", "fukaType", fukaType);//指定对象调用该方法
                        }
                    }

                }
                /// <summary>
                /// Called at the end of OnTrackingLost with the "fukaLost" tag.
                /// </summary>
                public void UnitytoAndroidLost(int fukaType)
                {
                    Debug.Log("fukaType=" + fukaType);
                    using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))//找到AndroidManifest;.xml里的包名
                    {
                        using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))//得到安卓中的当前的activity
                        {
                            jo.Call("toActivity", "fukaLost", fukaType);//指定对象调用该方法
                        }
                    }

                }
        /// <summary>
        /// Stores the mode before applying it, so it takes effect now and is replayed on every
        /// later find.
        /// </summary>
        public void AndroidtoUnity(String functionType)
        {
            this.functionType = functionType;
            dealFukaTypeAndFunctiontype(functionType);

        }
        /// <summary>
        /// Mode changes and transmitParameter stop the music and the coroutines already running, so
        /// a pending IntroduceVoice or WaitToZhufu cannot switch objects later.
        /// </summary>
        private void dealFukaTypeAndFunctiontype(String functionType)
        {
            StopAllCoroutines();
            if (music.isPlaying)
            {

                music.Stop();
            }
            // An unknown mode matches no branch: coroutines and music are still stopped, but the
            // models keep whatever state they had.
            if (functionType.Equals("1"))
                {
                    mHealthAnimationJidan.SetActive(false);
                    mHealthAnimationBian.SetActive(false);
                    mWisdomVideo.SetActive(false);
                    mWisdomAnimationDealPrefab.SetActive(false);
                    mHealthBaseAnimationDealPrefab.SetActive(true);
                    mHealthBaseAnimationDealPrefab.GetComponent<Animation>().CrossFade("health_hudongshuohua");
                    mHealthBaseAnimationDealPrefab.GetComponent<Animation>().wrapMode = WrapMode.Loop;//老仆人

                }
                else if (functionType.Equals("2"))
                {
                    mHealthAnimationJidan.SetActive(false);
                    mHealthAnimationBian.SetActive(false);
                    mWisdomVideo.SetActive(false);
                    mWisdomAnimationDealPrefab.SetActive(false);
                    mHealthBaseAnimationDealPrefab.SetActive(true);
                    mHealthBaseAnimationDealPrefab.GetComponent<Animation>().CrossFade("to_zhufu");
                    // Mode "2" starts the to_zhufu transition, and WaitToZhufu swaps to the other
                    // model 1 s later.
                    StartCoroutine(WaitToZhufu());
                }
                else if (functionType.Equals("3"))
                {
                    mHealthAnimationJidan.SetActive(false);
                    mHealthAnimationBian.SetActive(false);
                    mWisdomVideo.SetActive(false);
                    mWisdomAnimationDealPrefab.SetActive(false);
                    mHealthBaseAnimationDealPrefab.SetActive(true);
                    mHealthBaseAnimationDealPrefab.GetComponent<Animation>().CrossFade("health_hudongshuohua");
                    mHealthBaseAnimationDealPrefab.GetComponent<Animation>().wrapMode = WrapMode.Loop;//老仆人
                    // Mode "3" is the talking loop with a clip from Resources; unlike the voice
                    // path, no coroutine returns it to idle when the clip ends.
                    music.clip = (AudioClip)Resources.Load("1990", typeof(AudioClip));
                            if (!music.isPlaying)
                            {
                                music.Play();
                            }

                }
                else if (functionType.Equals("4"))
                {
                    mWisdomVideo.SetActive(false);
                    mWisdomAnimationDealPrefab.SetActive(false);
                    mHealthBaseAnimationDealPrefab.SetActive(false);
                    mHealthAnimationJidan.SetActive(true);
                    mHealthAnimationJidan.GetComponent<Animation>().CrossFade("health_jidan");
                    mHealthAnimationBian.SetActive(true);
                    mHealthAnimationBian.GetComponent<Animation>().CrossFade("health_bian");

                // Mode "4" shows the two extra models at once and leaves timing to IntroduceVoice.
                StartCoroutine(IntroduceVoice());


            }
                else if (functionType.Equals("5"))
                {
                    mHealthAnimationJidan.SetActive(false);
                    mHealthAnimationBian.SetActive(false);
                    mWisdomVideo.SetActive(false);
                    mWisdomAnimationDealPrefab.SetActive(false);
                    mHealthBaseAnimationDealPrefab.SetActive(true);
                    mHealthBaseAnimationDealPrefab.GetComponent<Animation>().CrossFade("health_youxian");
                    mHealthBaseAnimationDealPrefab.GetComponent<Animation>().wrapMode = WrapMode.Loop;//老仆人
                }
                // Runs after every branch, but only a mode that started playing (mode "3") reaches
                // the volume line.
                if (music.isPlaying)
                {
                    music.volume = 100.0f;
                }
            
            
        }
        /// <summary>
        /// Timeline from the start of mode "4": the voice begins at 6 s, at 9 s the two extra
        /// models give way to the base model's talking loop, and at 66 s it switches to
        /// health_youxian.
        /// </summary>
        private IEnumerator IntroduceVoice()//异步，延迟6s,播放语音
        {
            yield return new WaitForSeconds(6);
            music.clip = (AudioClip)Resources.Load("FenroZaIntroduce", typeof(AudioClip));
            if (!music.isPlaying)
            {
                music.Play();
            }
            // The voice keeps playing through this switch; the coroutine never stops it.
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
        /// <summary>
        /// Waits 1 s after mode "2" starts, then plays wisdom_zhufu once and notifies Android when
        /// it ends; for a 4 s clip the Android call comes 5 s after the mode began.
        /// </summary>
        IEnumerator WaitToZhufu()//异步，播放结束再回调
        {
            
            // 等待1秒
            yield return new WaitForSeconds(1);
            mHealthBaseAnimationDealPrefab.SetActive(false);
            mWisdomAnimationDealPrefab.SetActive(true);
            mWisdomAnimationDealPrefab.GetComponent<Animation>().CrossFade("wisdom_zhufu");
            mWisdomAnimationDealPrefab.GetComponent<Animation>().wrapMode =WrapMode.Once;
            // Reads the clip length in seconds by its state name, so the wait matches the
            // animation even if the clip changes.
            yield return new WaitForSeconds(mWisdomAnimationDealPrefab.GetComponent<Animation>()["wisdom_zhufu"].length);
            UnitytoAndroidGetZhufu(fukatype);
            
        }
        /// <summary>
        /// Gives the to_normal transition 1 s before the base model returns to its looping idle
        /// animation.
        /// </summary>
        IEnumerator WaitToNormal()//异步，1s
        {
            // 等待1秒
            yield return new WaitForSeconds(1);
            mHealthBaseAnimationDealPrefab.GetComponent<Animation>().CrossFade("health_youxian");
            mHealthBaseAnimationDealPrefab.GetComponent<Animation>().wrapMode = WrapMode.Loop;
        }
        void OnGUI()
        {

        }
        void MyWindow(int WindowID)
        {
            GUILayout.Label("你需要写入的内容");
        }


    }
}
