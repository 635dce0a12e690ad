/*
 * Drives the recorder script and the voice and animation screens through the messages and GUI
 * clicks the host would send. The tests check the recording state, the calls made on the Android
 * activity, and the debug and GUI output. The recorder's device-supported flag is set false
 * partway through a test to reach the unsupported path.
 */
using cn.sharerec;
using UnityEngine;
using Xunit;

public class RecorderAndVoiceTests : SceneTest
{
    [Fact]
    public void RecordMessagesDriveTheRecorderAndTheTipWindow()
    {
        ShareRECFunction function = new GameObject("recorder").AddComponent<ShareRECFunction>();
        Player.Frame();
        // After its first frame the script is reachable under the name "ShareRECFunction", and
        // that object is the one the messages go to.
        GameObject host = GameObject.Find("ShareRECFunction");

        // Pausing while nothing records changes nothing and makes no activity call.
        host.SendMessage("unityRecord", "pause");
        Assert.False(ShareREC.recording);
        Assert.Empty(Calls);
        host.SendMessage("unityRecord", "start");
        Assert.True(ShareREC.recording);
        host.SendMessage("unityRecord", "stop");
        Assert.False(ShareREC.recording);
        // Stopping reports the two calls below, in this order.
        Assert.Equal(new[] { "ToPreviewAcitvity(isrecording, true)", "ToPreviewAcitvity(getlocalUrl, true)" }, Calls);

        // With the device unsupported, "start" does not record and adds a third call.
        ShareREC.deviceSupported = false;
        host.SendMessage("unityRecord", "start");
        Assert.False(ShareREC.recording);
        Assert.Equal("ToPreviewAcitvity(isnosupport, true)", Calls[2]);

        // onClick toggles the tip window: the first click draws it on the next frame and the
        // second click removes it.
        function.onClick();
        Player.Frame();
        Assert.Equal(new[] { "window: 提示", "您录制的视频已经保存，请到本地相册查看0" }, GUI.drawn);
        function.onClick();
        Player.Frame();
        Assert.Empty(GUI.drawn);
    }

    [Fact]
    public void VoiceScreenTalksToTheActivity()
    {
        GameObject voice = Model("voice", null, true, "walk", "run", "jump");
        voice.AddComponent<Tulingvoice>();
        Player.Frame();
        // The "Unity" button opens the activity named in the call below.
        GUI.clicks.Add("Unity");
        Player.Frame();
        Assert.Equal(new[] { "StartActivity(lihua)" }, Calls);

        GameObject host = GameObject.Find("TulingVoice");
        host.SendMessage("messgae", "walk");
        Assert.Equal("walk", Playing(voice));
        host.SendMessage("messgae", "run");
        Assert.Equal("run", Playing(voice));
        // A name with no matching case falls back to the jump clip. Every message, known or not,
        // also makes one more activity call, three in all.
        host.SendMessage("messgae", "fly");
        Assert.Equal("jump", Playing(voice));
        Assert.Equal(3, Calls.FindAll(call => call == "StartActivity(互传参数)").Count);
    }

    [Fact]
    public void AnimationScreenPlaysClipsRecordsAndQuits()
    {
        GameObject model = Model("model", null, true, "idle", "run", "attack");
        model.AddComponent<AnimateControl>();
        Player.Frame();
        // Each GUI button named after a clip plays that clip on the same frame it is clicked.
        foreach (string clip in new[] { "idle", "run", "attack" })
        {
            GUI.clicks.Add(clip);
            Player.Frame();
            Assert.Equal(clip, Playing(model));
        }

        GUI.clicks.Add("StartRecorder");
        Player.Frame();
        Assert.True(ShareREC.recording);
        GUI.clicks.Add("StopRecorder");
        Player.Frame();
        Assert.False(ShareREC.recording);
        // Stopping leaves the share menu line as the last log entry.
        Assert.Equal("ShareREC share menu: 视频描述", Debug.lines[Debug.lines.Count - 1]);
        ShareREC.deviceSupported = false;
        GUI.clicks.Add("StartRecorder");
        Player.Frame();
        Assert.False(ShareREC.recording);

        // Home and Escape each quit; the flag is cleared between them so the second check stands
        // on its own.
        Input.keysDown.Add(KeyCode.Home);
        Player.Frame();
        Assert.True(Application.quit);
        Application.quit = false;
        Input.keysDown.Add(KeyCode.Escape);
        Player.Frame();
        Assert.True(Application.quit);
    }
}
