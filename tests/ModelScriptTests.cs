/*
 * Checks the small model scripts one at a time: clip changes on click and over time, single clips
 * that keep playing, touch rotation and pinch scaling, a following camera, and a trigger that
 * writes into a UI text. Each test builds only the objects its script needs and advances the clock
 * with Player.Frame or Player.Run.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ModelScriptTests : SceneTest
{
    [Fact]
    public void ClickPlaysTheBlessingThenTalks()
    {
        AutoPalyAnimation player = new GameObject("auto").AddComponent<AutoPalyAnimation>();
        player.mHealth = Model("health", null, true, "health_zhufu", "health_hudongshuohua");
        player.Click();
        Assert.Equal("health_zhufu", Playing(player.mHealth));
        // Model gives every clip a length of 2 s, so 1.9 s and then 0.2 s more bracket the end of
        // the first clip: the first clip is still playing before that point and the talking clip
        // after it.
        Player.Run(1.9f);
        Assert.Equal("health_zhufu", Playing(player.mHealth));
        Player.Run(0.2f);
        Assert.Equal("health_hudongshuohua", Playing(player.mHealth));
    }

    [Fact]
    public void NewYearModelKeepsGreeting()
    {
        GameObject model = Model("bainian", null, true, "bainian");
        model.AddComponent<BainianAnimateControl>();
        // 5 s is more than twice the 2 s clip length, so the clip must keep playing past its end.
        Player.Run(5f);
        Assert.Equal("bainian", Playing(model));
    }

    [Fact]
    public void SilentModelLoopsIdle()
    {
        GameObject model = Model("silent", null, true, "health_youxian");
        model.AddComponent<SilentModelDeal>();
        Player.Run(5f);
        Assert.Equal("health_youxian", Playing(model));
    }

    [Fact]
    public void TouchMovesAndScalesTheModel()
    {
        var model = new GameObject("model");
        model.AddComponent<Rigidbody>();
        model.AddComponent<Move>();
        // One frame is enough for the script to tilt the model to 25 degrees on x and y and to
        // lock its physics rotation.
        Player.Frame();
        Vector3 tilt = model.transform.eulerAngles;
        Assert.Equal(25f, tilt.x, 3);
        Assert.Equal(25f, tilt.y, 3);
        Assert.Equal(0f, tilt.z, 3);
        Assert.True(model.GetComponent<Rigidbody>().freezeRotation);

        // A single moved touch with mouse axes 2 and 1 is expected to shift the model from the
        // origin by (-2, 1, 0) in the model's own tilted axes, which is its rotation times that
        // vector.
        Input.touches = new[] { new Touch { phase = TouchPhase.Moved } };
        Input.axes["Mouse X"] = 2f;
        Input.axes["Mouse Y"] = 1f;
        Player.Frame();
        Vector3 moved = model.transform.rotation * new Vector3(-2f, 1f, 0f);
        Assert.Equal(moved.x, model.transform.position.x, 4);
        Assert.Equal(moved.y, model.transform.position.y, 4);
        Assert.Equal(moved.z, model.transform.position.z, 4);

        // The distance between the two touches goes 100, 120, then 100 again. Afterwards the x and
        // z scale are expected at 1.025 rather than back at 1, and y is not checked.
        foreach (float spread in new[] { 100f, 120f, 100f })
        {
            Input.touches = new[] {
                new Touch { phase = TouchPhase.Moved, position = new Vector2(0f, 0f) },
                new Touch { phase = TouchPhase.Stationary, position = new Vector2(spread, 0f) } };
            Player.Frame();
        }
        Assert.Equal(1.025f, model.transform.localScale.x, 4);
        Assert.Equal(1.025f, model.transform.localScale.z, 4);
    }

    [Fact]
    public void CameraFollowsThePlayer()
    {
        var player = new GameObject("player");
        player.transform.position = new Vector3(10f, 0f, 0f);
        gensui camera = new GameObject("camera").AddComponent<gensui>();
        camera.player = player.transform;
        // The first frame sees the player at (10, 0, 0), and moving it to z 10 then shows how far
        // the camera travels in one frame.
        Player.Frame();

        player.transform.position = new Vector3(10f, 0f, 10f);
        Player.Frame();
        // After one frame the camera has covered about a tenth of the 10 units on z. After 3 s
        // more it has arrived, its x stays 0, and it faces along +x towards the player.
        Assert.InRange(camera.transform.position.z, 0.9f, 1.1f);
        Player.Run(3f);
        Assert.Equal(10f, camera.transform.position.z, 2);
        Assert.Equal(0f, camera.transform.position.x, 2);
        Assert.InRange((camera.transform.rotation * new Vector3(0f, 0f, 1f)).x, 0.99f, 1.01f);
    }

    [Fact]
    public void TriggerWritesTheCanvasText()
    {
        // The label is built as a Text named "Text" under an object named "Canvas", which is the
        // layout the script is expected to write into.
        var canvas = new GameObject("Canvas");
        var label = new GameObject("Text");
        label.transform.parent = canvas.transform;
        Text text = label.AddComponent<Text>();
        GameObject model = new GameObject("model");
        model.AddComponent<fumo_animation>();
        var finger = new GameObject("finger") { tag = "Player" };
        Collider collider = finger.AddComponent<Collider>();

        // Start is sent by hand, so the "test" text can be checked before the first frame replaces
        // it.
        model.SendMessage("Start");
        Assert.Equal("test", text.text);
        Player.Frame();
        Assert.Equal("没有", text.text);
        // Entering with a collider on an object tagged "Player" changes the text on the next frame
        // and logs the tag; exit brings back the first frame's text.
        model.SendMessage("OnTriggerEnter", collider);
        Player.Frame();
        Assert.Equal("响应了事件", text.text);
        Assert.Contains("Player", Debug.lines);
        model.SendMessage("OnTriggerExit", collider);
        Player.Frame();
        Assert.Equal("没有", text.text);
    }
}
