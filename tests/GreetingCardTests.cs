/*
 * Checks the two greeting-card handlers against one shared timeline: the greeting clip on finding
 * the card, then a song, then a talking clip, then to_normal and health_youxian on the base model.
 * Greeting drives a card built like the Unity scene through a find, extended tracking and a loss,
 * using the times each test passes in. Each test also checks the one clip its card plays at half
 * speed.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Vuforia;
using Xunit;

public class GreetingCardTests : SceneTest
{
    sealed class Card
    {
        public TrackableBehaviour trackable;
        public AudioSource music;
        public GameObject silent, baseModel, greeting, talker;
    }

    /// <summary>The greeting card, its public fields wired by name as the Inspector does, after one frame.</summary>
    static Card Build<T>() where T : MonoBehaviour, new()
    {
        var card = new GameObject("card");
        var c = new Card { trackable = card.AddComponent<TrackableBehaviour>() };
        T handler = card.AddComponent<T>();
        c.music = card.AddComponent<AudioSource>();
        c.silent = Model("silent", card, true);
        c.baseModel = Model("base", card, false, "to_normal", "health_youxian");
        c.greeting = Model("greeting", card, false, "bainian", "love_qingrenjie_zhufu");
        c.talker = Model("talker", card, false, "wealth_hudongshuohua", "love_hudongshuohua");
        foreach (FieldInfo field in typeof(T).GetFields())
        {
            string name = field.Name;
            // The first match wins: "music", then names containing Silent, Base or GameObject. Any
            // other public field gets the talker.
            field.SetValue(handler, name == "music" ? c.music : name.Contains("Silent") ? c.silent
                : name.Contains("Base") ? c.baseModel : name.Contains("GameObject") ? c.greeting : (object)c.talker);
        }
        // The frame runs the handler's Start before any status change.
        Player.Frame();
        return c;
    }

    /// <summary>
    /// The greeting's timeline from a find, which a move to extended tracking leaves running, a
    /// find after a loss that restarts it, and a loss that stops it.
    /// </summary>
    static void Greeting(Card c, int type, string greetingClip, string song, float songAt, string talkingClip, float talkAt, float normalAt)
    {
        c.trackable.SetStatus(TrackableBehaviour.Status.TRACKED);
        Assert.Equal(greetingClip, Playing(c.greeting));
        Assert.False(c.silent.activeSelf);
        Assert.Equal("toActivity(fukaType, " + type + ")", Calls.Last());
        // Just before songAt the song has not started, and moving to extended tracking sends no
        // call. It plays 0.2 s later, so the song must start within 0.1 s of songAt.
        Player.Run(songAt - 0.1f);
        int calls = Calls.Count;
        c.trackable.SetStatus(TrackableBehaviour.Status.EXTENDED_TRACKED);
        Assert.Equal(calls, Calls.Count);
        Assert.False(c.music.isPlaying);
        Player.Run(0.2f);
        Assert.Equal(song, c.music.clip.name);
        Assert.True(c.music.isPlaying);
        // On the new-year card talkAt equals songAt, so Run(0) runs no frames and the talker must
        // already be playing at 8.1 s. The valentine card instead runs 3 s to reach 7.1 s.
        Player.Run(talkAt - songAt);
        Assert.Equal(talkingClip, Playing(c.talker));
        Assert.False(c.greeting.activeSelf);
        // to_normal follows at normalAt (15.1 s for the valentine card), and health_youxian a
        // second later.
        Player.Run(normalAt - talkAt);
        Assert.Equal("to_normal", Playing(c.baseModel));
        Assert.False(c.talker.activeSelf);
        Player.Run(1f);
        Assert.Equal("health_youxian", Playing(c.baseModel));

        c.trackable.SetStatus(TrackableBehaviour.Status.NOT_FOUND);
        // A loss followed by a find restarts the timeline from the greeting clip, with the base
        // model hidden.
        c.trackable.SetStatus(TrackableBehaviour.Status.TRACKED);
        Assert.Equal(greetingClip, Playing(c.greeting));
        Assert.False(c.baseModel.activeSelf);
        Player.Run(songAt + 0.1f);
        // A loss just after the song starts must stop the song, show the silent model and tell the
        // activity.
        c.trackable.SetStatus(TrackableBehaviour.Status.NOT_FOUND);
        Assert.False(c.music.isPlaying);
        Assert.True(c.silent.activeSelf);
        Assert.Equal("toActivity(fukaLost, " + type + ")", Calls.Last());
        // Running the whole timeline's length after the loss shows that nothing it had pending
        // brings a model back.
        Player.Run(normalAt);
        Assert.False(c.baseModel.activeSelf || c.greeting.activeSelf || c.talker.activeSelf);
        Assert.False(c.baseModel.GetComponent<Renderer>().enabled);
    }

    [Fact]
    public void NewYearCard()
    {
        Card c = Build<DefaultTrackableEventHandlerBainian>();
        Greeting(c, 6, "bainian", "GodofWealth", 8f, "wealth_hudongshuohua", 8f, 19f);
        // On the new-year card the greeting clip plays at half speed.
        Assert.Equal(0.5f, c.greeting.GetComponent<Animation>()["bainian"].speed);
    }

    [Fact]
    public void ValentineCard()
    {
        Card c = Build<DefaultTrackableEventHandlerQingrenjie>();
        Greeting(c, 7, "love_qingrenjie_zhufu", "ValentineDay", 4f, "love_hudongshuohua", 7f, 15f);
        Assert.Equal(0.5f, c.talker.GetComponent<Animation>()["love_hudongshuohua"].speed);
    }
}
