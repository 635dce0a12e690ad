// The host's part for the app's main scene: builds the scene that the Android app loads, runs
// frames, and delivers what the camera and the Android app do, read from standard input.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.Video;
using Vuforia;

/// <summary>
/// Reads one command per input line and acts on the scene after each, so game time advances only
/// through the first frame and the wait command.
/// </summary>
static class Program
{
    /// <summary>
    /// Printed for an empty or unknown command, and also for send with fewer than two arguments or
    /// wait without exactly one number.
    /// </summary>
    const string Usage = "usage: found | lost | send <object> <method> [text] | wait <seconds> | screen | quit";

    /// <summary>
    /// The clip reports from the previous ReportClips call; it starts empty, so the first call
    /// prints every clip that is playing.
    /// </summary>
    static string[] shown = new string[0];

    static void Main()
    {
        TrackableBehaviour card = BuildScene();
        // One frame runs before any input is read, and the clips it starts are printed.
        Player.Frame();
        ReportClips();
        string line;
        // Input ends at the end of the stream or at a line that trims to quit.
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            // At most four words: the fourth keeps the rest of the line, spaces included, so send
            // Launcher M a b passes the text "a b".
            string[] words = line.Trim().Split(' ', 4, StringSplitOptions.RemoveEmptyEntries);
            string command = words.Length > 0 ? words[0] : "";
            if (command == "found" || command == "lost")
            {
                card.SetStatus(command == "found" ? TrackableBehaviour.Status.TRACKED : TrackableBehaviour.Status.NOT_FOUND);
            }
            else if (command == "send" && words.Length >= 3)
            {
                // Find sees only active objects, so a message to an inactive model is reported as
                // missing rather than sent.
                GameObject target = GameObject.Find(words[1]);
                if (target)
                {
                    // Without a text the method still gets an argument, the empty string.
                    target.SendMessage(words[2], words.Length > 3 ? words[3] : "");
                }
                else
                {
                    Console.WriteLine("no active object " + words[1]);
                }
            }
            else if (command == "wait" && words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
            {
                // The wait becomes a frame count, seconds divided by the frame time and rounded. A
                // frame time of 0.02 would make wait 1.5 run 75 frames, and zero or negative
                // seconds run none. The number is parsed with a dot as the decimal point whatever
                // the locale. Clips are reported after each frame, so one that starts and ends
                // inside the wait still shows.
                for (int i = (int)Math.Round(seconds / Time.deltaTime); i > 0; i--)
                {
                    Player.Frame();
                    ReportClips();
                }
            }
            else if (command == "screen")
            {
                Screen();
            }
            else
            {
                Console.WriteLine(Usage);
            }
            // Reports again after every command, so clips that a command starts without a frame
            // passing still appear.
            ReportClips();
        }
    }

    /// <summary>The scene as the Unity editor holds it, with public fields wired as the Inspector does.</summary>
    static TrackableBehaviour BuildScene()
    {
        var launcherObject = new GameObject("Launcher");
        Launcher launcher = launcherObject.AddComponent<Launcher>();
        launcher.music = launcherObject.AddComponent<AudioSource>();
        // The Launcher's three models start inactive, while the card's SilentMode below starts
        // active.
        launcher.mBaseCameraAnimationDealPrefab = Model("BaseCamera", launcherObject, false, "health_youxian", "health_hudongshuohua");
        launcher.mBaseCameraJidan = Model("BaseCameraJidan", launcherObject, false, "health_jidan");
        launcher.mBaseCameraBian = Model("BaseCameraBian", launcherObject, false, "health_bian");

        var cardObject = new GameObject("HealthCard");
        TrackableBehaviour trackable = cardObject.AddComponent<TrackableBehaviour>();
        trackable.TrackableName = "health";
        DefaultTrackableEventHandlerHealth handler = cardObject.AddComponent<DefaultTrackableEventHandlerHealth>();
        handler.music = cardObject.AddComponent<AudioSource>();
        handler.mSilentMode = Model("SilentMode", cardObject, true, "health_youxian", "health_hudongshuohua");
        handler.mSilentMode.AddComponent<SilentModelDeal>();
        handler.mHealthVideo = new GameObject("HealthVideo");
        handler.mHealthVideo.transform.parent = cardObject.transform;
        handler.mHealthVideo.AddComponent<VideoPlaybackBehaviour>();
        // HealthVideo is switched off once its component is in place, so Find and
        // FindObjectsOfType skip it until something activates it.
        handler.mHealthVideo.SetActive(false);
        handler.mHealthAnimationDealPrefab = Model("HealthBase", cardObject, false,
            "to_zhufu", "health_zhufu", "health_hudongshuohua", "health_youxian", "to_normal");
        handler.mHealthAnimationJidan = Model("HealthJidan", cardObject, false, "health_jidan");
        handler.mHealthAnimationBian = Model("HealthBian", cardObject, false, "health_bian");

        var recorderObject = new GameObject("ShareRECFunction");
        recorderObject.AddComponent<ShareRECFunction>().music = recorderObject.AddComponent<AudioSource>();
        return trackable;
    }

    /// <summary>A model with a Renderer and an Animation holding the clips the scripts play on it.</summary>
    static GameObject Model(string name, GameObject parent, bool active, params string[] clips)
    {
        var model = new GameObject(name);
        model.transform.parent = parent.transform;
        model.AddComponent<Renderer>();
        Animation animation = model.AddComponent<Animation>();
        foreach (string clip in clips)
        {
            // Clip lengths in seconds: clips starting with to_ get 1, health_zhufu gets 3, and all
            // others get 4. For example, to_normal lasts 1 s and health_jidan lasts 4 s.
            float length = clip.StartsWith("to_") ? 1f : clip == "health_zhufu" ? 3f : 4f;
            animation.AddClip(new AnimationClip { length = length }, clip);
        }
        model.SetActive(active);
        return model;
    }

    static string Clip(GameObject gameObject)
    {
        Animation animation = gameObject.GetComponent<Animation>();
        // Gives the name of a clip the Animation reports as playing, or null when none plays or
        // the object has no Animation. Cast is needed because Animation enumerates its states
        // untyped.
        return animation ? animation.Cast<AnimationState>().Select(s => s.name).FirstOrDefault(animation.IsPlaying) : null;
    }

    /// <summary>Prints each clip that has started since the last report.</summary>
    static void ReportClips()
    {
        // Only active objects are searched, so a model that is deactivated drops out of the list
        // even if its clip had time left.
        string[] playing = UnityEngine.Object.FindObjectsOfType<GameObject>().Where(g => Clip(g) != null)
            .Select(g => g.name + " plays " + Clip(g)).ToArray();
        // Except compares whole report lines. A clip still playing since the last call is not
        // printed again, while the same object switching clips gives a new line.
        foreach (string started in playing.Except(shown))
        {
            Console.WriteLine(started);
        }
        // Because shown is replaced, a clip that stops and later plays again is printed again.
        shown = playing;
    }

    static void Screen()
    {
        // Game time with one decimal and a dot as separator, e.g. "screen at 12.5 s:".
        Console.WriteLine("screen at " + Time.time.ToString("0.0", CultureInfo.InvariantCulture) + " s:");
        // Lists every active object, with its playing clip after a colon when it has one.
        foreach (GameObject shownObject in UnityEngine.Object.FindObjectsOfType<GameObject>())
        {
            string clip = Clip(shownObject);
            Console.WriteLine("  " + shownObject.name + (clip == null ? "" : ": " + clip));
        }
        // Only sources and videos that are playing at this moment are listed.
        foreach (AudioSource audio in UnityEngine.Object.FindObjectsOfType<AudioSource>().Where(a => a.isPlaying))
        {
            Console.WriteLine("  audio: " + audio.clip.name);
        }
        foreach (VideoPlayer video in UnityEngine.Object.FindObjectsOfType<VideoPlayer>().Where(v => v.isPlaying))
        {
            Console.WriteLine("  video: " + video.url);
        }
        // Shows buttons as [text], window titles and labels from the last frame, or none when that
        // frame drew nothing.
        Console.WriteLine("  controls: " + (GUI.drawn.Count == 0 ? "none" : string.Join(" ", GUI.drawn)));
    }
}
