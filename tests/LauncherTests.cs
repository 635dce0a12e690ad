/*
 * Builds a Launcher with its music source and three models the way the scene holds them, then
 * drives it with the string messages the host sends through SendMessage. Build runs one frame so
 * the launcher has started before any check, and the first test relies on that frame for the
 * object's name and the activity call.
 */
using UnityEngine;
using Xunit;

public class LauncherTests : SceneTest
{
    static Launcher Build()
    {
        var launcher = new GameObject("launcher object").AddComponent<Launcher>();
        launcher.music = launcher.gameObject.AddComponent<AudioSource>();
        // Only the base model starts inactive and the two others start shown; the switch test
        // expects this state to survive every "false" message.
        launcher.mBaseCameraAnimationDealPrefab = Model("base", launcher.gameObject, false, "health_youxian", "health_hudongshuohua");
        launcher.mBaseCameraJidan = Model("jidan", launcher.gameObject, true, "health_jidan");
        launcher.mBaseCameraBian = Model("bian", launcher.gameObject, true, "health_bian");
        Player.Frame();
        return launcher;
    }

    static void PlaySong(Launcher launcher)
    {
        // Starts a clip so the tests can see whether a message stops the music.
        launcher.music.clip = (AudioClip)Resources.Load("1990", typeof(AudioClip));
        launcher.music.Play();
    }

    [Fact]
    public void StartTellsTheActivityThatUnityStarted()
    {
        Launcher launcher = Build();

        Assert.Equal("Launcher", launcher.gameObject.name);
        Assert.Equal(new[] { "ToStartUnity(true)" }, Calls);
    }

    [Fact]
    public void SwitchMessagesActOnlyOnTrue()
    {
        Launcher launcher = Build();
        PlaySong(launcher);
        // Each switch is sent "false" first; the asserts after the loop expect nothing to change,
        // with the music still playing and every model in its built state.
        foreach (string method in new[] { "swithSence", "swithOpenBaseCameraAnimation", "swithcloseBaseCameraAnimation" })
        {
            launcher.gameObject.SendMessage(method, "false");
        }
        Assert.True(launcher.music.isPlaying);
        Assert.True(launcher.mBaseCameraJidan.activeSelf && launcher.mBaseCameraBian.activeSelf);
        Assert.False(launcher.mBaseCameraAnimationDealPrefab.activeSelf);

        launcher.gameObject.SendMessage("swithSence", "true");
        Assert.False(launcher.music.isPlaying);
        Assert.False(launcher.mBaseCameraJidan.activeSelf || launcher.mBaseCameraBian.activeSelf);
        launcher.gameObject.SendMessage("swithOpenBaseCameraAnimation", "true");
        Assert.Equal("health_youxian", Playing(launcher.mBaseCameraAnimationDealPrefab));
        launcher.gameObject.SendMessage("swithcloseBaseCameraAnimation", "true");
        Assert.False(launcher.mBaseCameraAnimationDealPrefab.activeSelf);
    }

    [Fact]
    public void IntroductionTimelineOnFour()
    {
        Launcher launcher = Build();
        // Hiding both models first lets the mode "4" checks see that mode show them again.
        launcher.mBaseCameraJidan.SetActive(false);
        launcher.mBaseCameraBian.SetActive(false);
        PlaySong(launcher);
        launcher.gameObject.SendMessage("AndroidtoUnity", "3");
        Assert.False(launcher.music.isPlaying);
        Assert.False(launcher.mBaseCameraJidan.activeSelf);

        launcher.gameObject.SendMessage("AndroidtoUnity", "4");
        // Mode "4" starts the timed introduction; the shared helper steps the clock and checks the
        // music and the models at each point.
        AssertIntroduction(launcher.music, launcher.mBaseCameraAnimationDealPrefab, launcher.mBaseCameraJidan, launcher.mBaseCameraBian);
    }
}
