/*
 * Drives the content of one Vuforia image target and keeps it in step with the Android host
 * activity. When the target is found, the handler shows its renderers and colliders, hides the
 * silent-mode object, replays the host's last command and reports the find to the activity. When
 * the target is lost, it stops all coroutines and audio, hides every content object and reports
 * the loss. The host steers content in two ways: AndroidtoUnity picks an animation, a clip or a
 * timed sequence by command string, and transmitParameter plays a downloaded voice clip or a video
 * from a "type&url" string. Sequences run as coroutines on one shared AudioSource, so each new
 * command or state change first stops all coroutines and the music.
 */
using UnityEngine;
using System.Collections;

namespace Vuforia
{
    /// <summary>
    /// Must sit on the same GameObject as a TrackableBehaviour, since Start registers it there;
    /// without one, no tracking events arrive.
    /// </summary>
    public class DefaultTrackableEventHandlerWisdom : MonoBehaviour,
    ITrackableEventHandler
    {

        /// <summary>
        /// Stays visible while the target is not tracked and hides on each find; commands "1" and
        /// "5" animate it instead of the target's model while the target is untracked.
        /// </summary>
        public GameObject mSilentMode;//默认画面不说话
        /// <summary>
        /// Set on each find and cleared on each loss; dealFukaTypeAndFunctiontype reads it to
        /// choose between the model and the silent-mode object.
        /// </summary>
        private bool isDiscernFuka=false;//识别到符卡
        /// <summary>
        /// Holds the last command from AndroidtoUnity, or "5" before any arrives; OnTrackingFound
        /// replays it.
        /// </summary>
        private string functionType = "5";
        private TrackableBehaviour mTrackableBehaviour;
        public GameObject mHealthBaseAnimationDealPrefab;
        public GameObject mWisdomVideo;
        public GameObject mWisdomAnimationDealPrefab;
        public GameObject mHealthAnimationJidan;
        public GameObject mHealthAnimationBian;

        public AudioSource music;

        private AudioClip audioClip;

        /// <summary>
        /// Only assigned here, so every report to the host sends 5.
        /// </summary>
        private int fukatype = 5;//符卡类型

        private bool flag = true;

        private void Start()
        {
            // Renames the GameObject at runtime, so a lookup by name sees this fixed value
            // whatever the scene calls it.
            this.name = "DefaultTrackableEventHandlerWisdom";
            mTrackableBehaviour = GetComponent<TrackableBehaviour>();
            // Unity's bool conversion is false for a missing or destroyed component, so
            // registration is skipped then.
            if (mTrackableBehaviour)
            {
                //注册监听 当符卡是否被识别到 被识别指的是Trackable被找到
                mTrackableBehaviour.RegisterTrackableEventHandler(this);
            }
        }

         private void Updata(){
               Debug.Log("UpdataUpdataUpdata");
         }

        /// <summary>
        /// Sorts statuses into found and not found. NOT_FOUND to TRACKED counts as a find, while
        /// DETECTED to EXTENDED_TRACKED returns early. Every other new status takes the loss
        /// branch, even when the previous status was already a lost one.
        /// </summary>
        public void OnTrackableStateChanged(
                                        TrackableBehaviour.Status previousStatus,
                                        TrackableBehaviour.Status newStatus)
        {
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
                // isDiscernFuka must be set before OnTrackingFound, because the replayed command
                // reads it.
                mSilentMode.SetActive(false);
                isDiscernFuka = true;
                OnTrackingFound();
            }
            else
            {
                // Cleared before OnTrackingLost, so a command arriving afterwards animates the
                // silent-mode object.
                mSilentMode.SetActive(true);
                isDiscernFuka = false;
                OnTrackingLost();
            }
        }

        /// <summary>
        /// Passing true also collects components on inactive children, so they are enabled and
        /// ready when those objects activate.
        /// </summary>
        private void OnTrackingFound()
        {
            //以下是有关于符卡的render，coll都可见的判断
            var rendererComponents = GetComponentsInChildren<Renderer>(true);
            var colliderComponents = GetComponentsInChildren<Collider>(true);

            // 显示renderer组件
            foreach (Renderer component in rendererComponents)
            {
                component.enabled = true;
            }

            // 显示Collider组件
            foreach (Collider component in colliderComponents)
            {
                component.enabled = true;
            }

            if (music.isPlaying)
            {
                music.Stop();
            }
            //以下日志用于测试
            Debug.Log("OnTrackingFound= "
                      + mTrackableBehaviour.TrackableName
                      + "found");
            // functionType is the field, which holds the host's last command or "5" before any, so
            // every find restarts that command and cancels whatever sequence was running.
            dealFukaTypeAndFunctiontype(functionType);
            // Sent after the command has started, with the constant type held in fukatype.
            UnitytoAndroid(fukatype);
        }

        private void OnTrackingLost()
        {
            Debug.Log("OnTrackingLost");
            // Stopping the coroutines first keeps a pending sequence from reactivating objects
            // after they are hidden below.
            StopAllCoroutines();
            if (music.isPlaying)
            {
                music.Stop();
            }
            //判断符卡是否丢失进行的一些设置
            mWisdomVideo.SetActive(false);
            mHealthBaseAnimationDealPrefab.SetActive(false);
            mWisdomAnimationDealPrefab.SetActive(false);
            mHealthAnimationJidan.SetActive(false);
            mHealthAnimationBian.SetActive(false);

            //符卡丢失后不显示该符卡内的所有内容
            var rendererComponents = GetComponentsInChildren<Renderer>(true);
            var colliderComponents = GetComponentsInChildren<Collider>(true);

            // Disable rendering:
            foreach (Renderer component in rendererComponents)
            {
                component.enabled = false;
            }

            // Disable Colliders:
            foreach (Collider component in colliderComponents)
            {
                component.enabled = false;
            }

            //以下日志用于测试
            Debug.Log("Trackable " +
                   mTrackableBehaviour.TrackableName +
                   " lost");

            // Tells the host activity the target was lost.
            UnitytoAndroidLost(this.fukatype);
        }

        /// <summary>
        /// Waits for the download, instantiates the bundle's main asset, then Unload(false)
        /// releases the bundle but keeps its loaded assets and the new instance.
        /// </summary>
        IEnumerator LoadMainGameObject(string path)
        {
            WWW bundle = new WWW(path);
            yield return bundle;
            yield return Instantiate(bundle.assetBundle.mainAsset);
            bundle.assetBundle.Unload(false);
        }
        
        //如果本地有这个资源文件就直接从cache文件夹里读，否则就沿着指定路径向服务器端去下载
        IEnumerator LoadMainCacheGameObject(string path)
        {
            // Unity reuses a cached bundle stored under the same path and version, and downloads
            // it again otherwise.
            WWW bundle = WWW.LoadFromCacheOrDownload(path, 5);
            yield return bundle;
            yield return Instantiate(bundle.assetBundle.mainAsset);
            bundle.assetBundle.Unload(false);
        }

        /// <summary>
        /// Plays a downloaded voice on the talking wisdom model, then returns to the health model.
        /// With an 8 s clip, "to_normal" starts at 8 s and WaitToNormal switches to
        /// "health_youxian" at 9 s.
        /// </summary>
        IEnumerator DownloadVoice(string content)
        {
            WWW www = new WWW(content);
            yield return www;
            // The arguments ask for a 3D clip that streams.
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
                music.volume = 100;
            }
            // A StopAllCoroutines during this wait cancels the return to the health model, leaving
            // the wisdom model active.
            yield return new WaitForSeconds(music.clip.length);
            mWisdomAnimationDealPrefab.SetActive(false);
            mHealthBaseAnimationDealPrefab.SetActive(true);
            mHealthBaseAnimationDealPrefab.GetComponent<Animation>().CrossFade("to_normal");
            StartCoroutine(WaitToNormal());
        }

        //传参
        public void transmitParameter(string contentAll)
        {
            // Cancels any running sequence, so a parameter always replaces the current content.
            StopAllCoroutines();
            // The introduction is cancelled with its egg and bean models.
            mHealthAnimationJidan.SetActive(false);
            mHealthAnimationBian.SetActive(false);
            if (music.isPlaying)
            {
                music.Stop();
            }
            // Expects "type&url". Without an '&' there is no second element and indexing [1]
            // throws. Any text after a second '&' stays part of contentUrl.
            string[] param = contentAll.Split("&".ToCharArray(), 2);
            string contentType = param[0];
            string contentUrl = param[1];
            if (contentType.Equals("1") || contentType.Equals("2"))
            {
                StartCoroutine(DownloadVoice(contentUrl));
                return;
            }
            // The path is handed to the video behaviour before its object is activated.
            mWisdomVideo.GetComponent<VideoPlaybackBehaviour>().getPath(contentUrl);
            mWisdomVideo.SetActive(true);
            mHealthBaseAnimationDealPrefab.SetActive(false);
            mWisdomAnimationDealPrefab.SetActive(false);
        }


        /// <summary>
        /// Asks the current Android Activity to run toActivity with a key and the type; the using
        /// blocks dispose both Java references afterwards.
        /// </summary>
        public void UnitytoAndroidGetZhufu(int fukaType)
        {
            Debug.Log("fukaType=" + fukaType);
            using (AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    obj_Activity.Call("toActivity", "fukaTypeGetZhufu", fukaType);
                }
            }
        }

        /// <summary>
        /// Same call as UnitytoAndroidGetZhufu, under the key "fukaType".
        /// </summary>
        public void UnitytoAndroid(int fukaType)
        {
            using (AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    obj_Activity.Call("toActivity", "fukaType", fukaType);
                }
            }
        }

        public void UnitytoAndroidLost(int fukaType)
        {
            Debug.Log("fukaType=" + fukaType);
            using (AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    obj_Activity.Call("toActivity", "fukaLost", fukaType);
                }
            }
        }

        /// <summary>
        /// The command is stored before it runs, so the next find replays it. It also runs at once
        /// while the target is untracked.
        /// </summary>
        public void AndroidtoUnity(string functionType)
        {
            this.functionType = functionType;
            dealFukaTypeAndFunctiontype(functionType);
        }

        private void dealFukaTypeAndFunctiontype(string functionType)
        {
            // Stops running sequences and audio first, so branches never overlap. A string
            // matching no branch only stops them.
            StopAllCoroutines();
            if (music.isPlaying)
            {
                music.Stop();
            }

            // Command "1" loops the talking animation, on the model when tracked and on the
            // silent-mode object otherwise.
            if (functionType.Equals("1"))
            {
                //判断是否识别到如果识别到走以下的逻辑
                if (isDiscernFuka)
                {
                    mHealthAnimationJidan.SetActive(false);
                    mHealthAnimationBian.SetActive(false);
                    mWisdomVideo.SetActive(false);
                    mWisdomAnimationDealPrefab.SetActive(false);
                    mHealthBaseAnimationDealPrefab.SetActive(true);
                    mHealthBaseAnimationDealPrefab.GetComponent<Animation>().CrossFade("health_hudongshuohua");
                    mHealthBaseAnimationDealPrefab.GetComponent<Animation>().wrapMode = WrapMode.Loop;
                }
                else
                {
                    mSilentMode.GetComponent<Animation>().CrossFade("health_hudongshuohua");
                    mSilentMode.GetComponent<Animation>().wrapMode = WrapMode.Loop;
                }
            }
            else if (functionType.Equals("2"))
            {
                mHealthAnimationJidan.SetActive(false);
                mHealthAnimationBian.SetActive(false);
                mWisdomVideo.SetActive(false);
                mWisdomAnimationDealPrefab.SetActive(false);
                mHealthBaseAnimationDealPrefab.SetActive(true);
                mHealthBaseAnimationDealPrefab.GetComponent<Animation>().CrossFade("to_zhufu");
                // WaitToZhufu swaps models 1 s later and reports to the host when its animation
                // ends.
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
                mHealthBaseAnimationDealPrefab.GetComponent<Animation>().wrapMode = WrapMode.Loop;
                // Command "3" pairs the talking loop with a clip from Resources, the only branch
                // that starts music here.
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
                StartCoroutine(IntroduceVoice());
            }
            else if (functionType.Equals("5"))
            {
                if (isDiscernFuka)
                {
                    mHealthAnimationJidan.SetActive(false);
                    mHealthAnimationBian.SetActive(false);
                    mWisdomVideo.SetActive(false);
                    mWisdomAnimationDealPrefab.SetActive(false);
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
            // Only reached with music playing after command "3", since every other branch leaves
            // it stopped.
            if (music.isPlaying)
            {
                music.volume = 100;
            }
        }

        /// <summary>
        /// Timeline after command "4": the clip starts at 6 s, the models swap back to the talking
        /// health model at 9 s, and the idle loop starts at 66 s (6 + 3 + 57).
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

        /// <summary>
        /// With a 4 s "wisdom_zhufu" clip, the host hears of it 5 s after the command. A loss or
        /// new command before then cancels the report.
        /// </summary>
        IEnumerator WaitToZhufu()
        {
            yield return new WaitForSeconds(1);
            mHealthBaseAnimationDealPrefab.SetActive(false);
            mWisdomAnimationDealPrefab.SetActive(true);
            mWisdomAnimationDealPrefab.GetComponent<Animation>().CrossFade("wisdom_zhufu");
            mWisdomAnimationDealPrefab.GetComponent<Animation>().wrapMode = WrapMode.Once;
            // The wait reads the clip's length from the Animation, so it follows whatever clip is
            // assigned.
            yield return new WaitForSeconds(mWisdomAnimationDealPrefab.GetComponent<Animation>()["wisdom_zhufu"].length);
            UnitytoAndroidGetZhufu(this.fukatype);
        }

        /// <summary>
        /// Gives "to_normal" 1 s before the idle loop takes over.
        /// </summary>
        IEnumerator WaitToNormal()
        {
            yield return new WaitForSeconds(1);
            mHealthBaseAnimationDealPrefab.GetComponent<Animation>().CrossFade("health_youxian");
            mHealthBaseAnimationDealPrefab.GetComponent<Animation>().wrapMode = WrapMode.Loop;
        }


        private void OnGUI()
        {
            
        }

        private void MyWindow(int WindowID)
        {
            GUILayout.Label("你需要写入的内容");
        }

    }
}
