using UnityEngine;
using Xunit;

public class LauncherTests : SceneTest
{
    [Fact]
    public void StartTellsTheActivityThatUnityStarted()
    {
        var launcher = new GameObject("launcher object").AddComponent<Launcher>();
        launcher.music = launcher.gameObject.AddComponent<AudioSource>();

        Player.Frame();

        Assert.Equal("Launcher", launcher.gameObject.name);
        Assert.Equal(new[] { "ToStartUnity(true)" }, Calls);
    }
}
