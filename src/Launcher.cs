/*
 * Drives a staged camera and animation sequence from string commands passed to its public methods.
 * Start sets the GameObject name to "Launcher" so lookups by that name find it, silences the music
 * and, on Android, calls ToStartUnity(true) on the current UnityPlayer activity. AndroidtoUnity
 * with "4" shows the two side cameras and starts the IntroduceVoice timeline. The swith* methods
 * act only on the exact text "true" to hide the cameras or toggle the main animated prefab.
 * StopAllCoroutines plus music.Stop serve as a shared reset, so a newer command cancels a running
 * timeline.
 */
using UnityEngine;
using System.Collections;

public class Launcher : MonoBehaviour
{
    public AudioSource music;
    public GameObject mBaseCameraAnimationDealPrefab;
    public GameObject mBaseCameraJidan;
    public GameObject mBaseCameraBian;

    void Awake()
    {
           
    }

    void Start()
    {
       
        name = "Launcher";
        
        if (music.isPlaying)
        {
            music.Stop();
        }
       
        // Only Android reaches the Java bridge; other platforms skip the call entirely.
        if (Application.platform.Equals(RuntimePlatform.Android))
        {
            string className = "com.unity3d.player.UnityPlayer";
            
            using (AndroidJavaClass jc = new AndroidJavaClass(className))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    jo.Call("ToStartUnity", true);
                }
            }
        }
    }

    public void swithSence(string isTrue)
    {
         
        // Only the exact, case-sensitive text "true" acts; any other value is ignored, and a null
        // argument would throw here.
        if (isTrue.Equals("true"))
        {
            StopAllCoroutines();
            if (music.isPlaying)
            {
                music.Stop();
            }
            mBaseCameraJidan.SetActive(false);
            mBaseCameraBian.SetActive(false);
        }
    }

    public void swithcloseBaseCameraAnimation(string isTrue)
    {
        if (isTrue.Equals("true"))
        {
            mBaseCameraAnimationDealPrefab.SetActive(false);
        }
    }

    public void swithOpenBaseCameraAnimation(string isTrue)
    {
        if (isTrue.Equals("true"))
        {
            // The prefab is activated before the crossfade so the clip runs on an active object.
            mBaseCameraAnimationDealPrefab.SetActive(true);
            mBaseCameraAnimationDealPrefab.GetComponent<Animation>().CrossFade("health_youxian");
        }
    }

    public void AndroidtoUnity(string functionType)
    {
        // This reset runs for every functionType, so even an unrecognised value cancels a pending
        // IntroduceVoice timeline and stops the audio.
        StopAllCoroutines();
        if (music.isPlaying)
        {
            music.Stop();
        }
        if (functionType.Equals("4"))
        {
            mBaseCameraJidan.SetActive(true);
            mBaseCameraJidan.GetComponent<Animation>().CrossFade("health_jidan");
            mBaseCameraBian.SetActive(true);
            mBaseCameraBian.GetComponent<Animation>().CrossFade("health_bian");
            // Each "4" message starts a new timeline; any earlier one was stopped above.
            StartCoroutine(IntroduceVoice());
        }
    }
    /// <summary>
    /// Timeline: at 6 s the clip loads and plays; at 9 s the prefab appears looping
    /// health_hudongshuohua and the side cameras hide; at 66 s it crossfades to a looping
    /// health_youxian.
    /// </summary>
    IEnumerator IntroduceVoice()
    {
        yield return new WaitForSeconds(6f);
        // If no clip of that name exists under a Resources folder, Load returns null and the music
        // has nothing to play.
        music.clip = (AudioClip)Resources.Load("FenroZaIntroduce", typeof(AudioClip));
        if (!music.isPlaying)
        {
            music.Play();
        }
        yield return new WaitForSeconds(3f);
        mBaseCameraAnimationDealPrefab.SetActive(true);
        mBaseCameraAnimationDealPrefab.GetComponent<Animation>().CrossFade("health_hudongshuohua");
        mBaseCameraAnimationDealPrefab.GetComponent<Animation>().wrapMode = WrapMode.Loop;
        mBaseCameraJidan.SetActive(false);
        mBaseCameraBian.SetActive(false);
        yield return new WaitForSeconds(57f);
        mBaseCameraAnimationDealPrefab.GetComponent<Animation>().CrossFade("health_youxian");
        mBaseCameraAnimationDealPrefab.GetComponent<Animation>().wrapMode = WrapMode.Loop;

    }

}
