/*
 * Checks the screen scripts through their GUI: clip buttons and Escape, a button that starts a
 * video inside a named object tree, and the windows and labels the scripts draw.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Video;
using Xunit;

public class ScreenTests : SceneTest
{
    [Fact]
    public void FiveClipButtonsAndEscape()
    {
        GameObject model = Model("model", null, true, "bian", "daiji", "fumo", "hudongshuohua", "youxian");
        model.AddComponent<FenroZaAnimateControl>();
        Player.Frame();
        foreach (string clip in new[] { "bian", "daiji", "fumo", "hudongshuohua", "youxian" })
        {
            GUI.clicks.Add(clip);
            Player.Frame();
            Assert.Equal(clip, Playing(model));
        }
        Input.keysDown.Add(KeyCode.Escape);
        Player.Frame();
        Assert.True(Application.quit);
    }

    [Fact]
    public void FullAnimationButtonStartsTheWisdomVideo()
    {
        new GameObject("screen").AddComponent<AnimationControlTest>();
        Player.Frame();
        // With no such tree in the scene, the first frame is expected to log a
        // NullReferenceException.
        Assert.StartsWith("NullReferenceException", Debug.lines.Last());

        // Player.Reset empties the scene, so the second half starts again with the tree in place.
        Player.Reset();
        // "WisdomFuka" and its two inactive children are built before the screen is added.
        var root = new GameObject("WisdomFuka");
        GameObject video = Model("WisdomVideo", root, false);
        video.AddComponent<VideoPlaybackBehaviour>();
        GameObject chick = Model("MMChickWisdow", root, false);
        new GameObject("screen").AddComponent<AnimationControlTest>();
        Player.Frame();
        // The button is expected to set the video's URL, start playback and show the second child.
        GUI.clicks.Add("完整动画");
        Player.Frame();
        Assert.Equal("http://videos.example/201608291033.mp4", video.GetComponent<VideoPlayer>().url);
        Assert.True(video.GetComponent<VideoPlayer>().isPlaying);
        Assert.True(chick.activeSelf);
    }

    [Fact]
    public void IndexButtonOpensAndClosesItsWindow()
    {
        IndexButton button = new GameObject("index").AddComponent<IndexButton>();
        // Click toggles the window: it shows on the frame after the first click and is gone after
        // the second.
        button.Click();
        Player.Frame();
        Assert.Equal(new[] { "window: 窗口", "你需要写入的内容" }, GUI.drawn);
        button.Click();
        Player.Frame();
        Assert.Empty(GUI.drawn);
    }

    [Fact]
    public void HiddenButtonIsDrawnBeforeTheColoursChange()
    {
        new GameObject("hind").AddComponent<hindButtom>();
        // One frame is expected to draw the bracketed label and leave GUI.color green and
        // GUI.backgroundColor red.
        Player.Frame();
        Assert.Equal(new[] { "[钻石快线]" }, GUI.drawn);
        Assert.Equal(Color.green, GUI.color);
        Assert.Equal(Color.red, GUI.backgroundColor);
    }
}
