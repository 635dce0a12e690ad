/*
 * Drives every card handler through the messages and tracking changes the host sends, on a scene
 * built like the Unity one: a card with a trackable, an audio source and six child models. Build
 * wires the handler's public fields by name and runs one frame. Each test then calls SetStatus,
 * SendMessage with AndroidtoUnity or transmitParameter, and Player.Run. It checks which clip each
 * model plays, what the audio source holds and which calls reach the Android activity. Timings
 * rest on Run's fixed 0.02 s frames: Run(1.1f) rounds 1.1 / 0.02 to 55 frames.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Video;
using Vuforia;
using Xunit;

public class CardHandlerTests : SceneTest
{
    /// <summary>
    /// The query carries an '&amp;' of its own. Checks that the player gets this whole URL back
    /// therefore require everything after the mode's separator to pass through intact.
    /// </summary>
    const string VideoUrl = "http://videos.example/card.mp4?size=720&lang=zh";

    public static readonly TheoryData<string> EveryHandler = new TheoryData<string>
    {
        "Health", "Bussiness", "Love", "Wealth", "Wisdom", "Wisdow", "All"
    };

    /// <summary>
    /// The same list as EveryHandler without "All".
    /// </summary>
    public static readonly TheoryData<string> HandlersWithEggAndBean = new TheoryData<string>
    {
        "Health", "Bussiness", "Love", "Wealth", "Wisdom", "Wisdow"
    };

    /// <summary>A card as the Unity scene holds it: its trackable, handler, music and child models.</summary>
    sealed class Card
    {
        public TrackableBehaviour trackable;
        public AudioSource music;
        public GameObject silent, video, baseModel, model, jidan, bian;
        public string blessingClip, talkingClip;

        /// <summary>
        /// Sends to the card object, where the trackable, the handler and the music all sit.
        /// </summary>
        public void Send(string method, string text)
        {
            trackable.gameObject.SendMessage(method, text);
        }

        /// <summary>Each model's name with the clip it plays, "-" for hidden.</summary>
        public string Screen()
        {
            // Builds a string such as "silent:- video:shown base:health_youxian …", with "shown"
            // for an active model that Playing reports no clip for and "-" for an inactive one.
            // Tests compare whole strings, so this order is fixed.
            return string.Join(" ", new[] { silent, video, baseModel, model, jidan, bian }
                .Select(m => m.name + ":" + (m.activeSelf ? Playing(m) ?? "shown" : "-")));
        }
    }

    /// <summary>The handler's card, its public fields wired by name as the Inspector does, after one frame.</summary>
    static Card Build<T>(string blessingClip, string talkingClip) where T : MonoBehaviour, new()
    {
        // Reset empties the scene, Debug.lines, the activity's calls and the WWW cache, and sets
        // frameCount to 0, so each card starts with no earlier output.
        Player.Reset();
        var card = new GameObject("card");
        var c = new Card { trackable = card.AddComponent<TrackableBehaviour>(), blessingClip = blessingClip, talkingClip = talkingClip };
        c.trackable.TrackableName = "fuka";
        T handler = card.AddComponent<T>();
        c.music = card.AddComponent<AudioSource>();
        // Whether T declares a public mSilentMode field decides the silent model's third argument.
        // Its clips are the idle and talking ones.
        c.silent = Model("silent", card, typeof(T).GetField("mSilentMode") != null, "health_youxian", "health_hudongshuohua");
        c.video = Model("video", card, false);
        c.video.AddComponent<VideoPlaybackBehaviour>();
        c.baseModel = Model("base", card, false, "to_zhufu", "health_zhufu", "health_hudongshuohua", "health_youxian", "to_normal");
        c.model = Model("model", card, false, blessingClip, talkingClip);
        c.jidan = Model("jidan", card, false, "health_jidan");
        c.bian = Model("bian", card, false, "health_bian");
        // The checks go in order and the first match wins: "music" exactly, then names containing
        // Silent, Video, Jidan or Bian, then HealthBase or mHealthAnimationDealPrefab. Every other
        // public field gets the handler's own model. A name holding both Silent and Video lands on
        // the silent model.
        foreach (FieldInfo field in typeof(T).GetFields())
        {
            string name = field.Name;
            field.SetValue(handler, name == "music" ? c.music : name.Contains("Silent") ? c.silent : name.Contains("Video") ? c.video
                : name.Contains("Jidan") ? c.jidan : name.Contains("Bian") ? c.bian
                : name.Contains("HealthBase") || name == "mHealthAnimationDealPrefab" ? c.baseModel : (object)c.model);
        }
        // Player.Frame sends Start to each live behaviour not yet started, so the handler's Start
        // runs before any status change.
        Player.Frame();
        return c;
    }

    /// <summary>
    /// Maps each handler name to its class and to the clips its own model plays. Any other name,
    /// "All" included, falls to the default and uses the health clips.
    /// </summary>
    static Card Build(string handler)
    {
        switch (handler)
        {
            case "Health": return Build<DefaultTrackableEventHandlerHealth>("health_zhufu", "health_hudongshuohua");
            case "Bussiness": return Build<DefaultTrackableEventHandlerBussiness>("business_zhufu", "business_hudongshuohua");
            case "Love": return Build<DefaultTrackableEventHandlerLove>("love_zhufu", "love_hudongshuohua");
            case "Wealth": return Build<DefaultTrackableEventHandlerWealth>("wealth_zhufu", "wealth_hudongshuohua");
            case "Wisdom": return Build<DefaultTrackableEventHandlerWisdom>("wisdom_zhufu", "wisdom_fudongshuohua");
            case "Wisdow": return Build<DefaultTrackableEventHandlerWisdow>("wisdom_zhufu", "wisdom_fudongshuohua");
            default: return Build<DefaultTrackableEventHandlerAll>("health_zhufu", "health_hudongshuohua");
        }
    }

    /// <summary>
    /// Found, the blessing, a voice that a move to extended tracking leaves playing, a video, lost,
    /// and found again in the blessing the host chose, as the card handlers share them.
    /// </summary>
    [Theory]
    [InlineData("Health", 1, false)]
    [InlineData("Bussiness", 2, true)]
    [InlineData("Love", 3, true)]
    [InlineData("Wealth", 4, true)]
    [InlineData("Wisdom", 5, true)]
    [InlineData("Wisdow", 5, true)]
    public void CardJourney(string handler, int type, bool ownModel)
    {
        Card c = Build(handler);
        // Health plays its blessing and talking clips on the base model; the other handlers play
        // them on their own model, per ownModel.
        GameObject cardModel = ownModel ? c.model : c.baseModel;
        c.trackable.SetStatus(TrackableBehaviour.Status.TRACKED);
        Assert.False(c.silent.activeSelf);
        Assert.Equal("health_youxian", Playing(c.baseModel));
        // Calls are read from the end. The number in each call is the card type from the
        // InlineData.
        Assert.Equal("toActivity(fukaType, " + type + ")", Calls.Last());

        c.Send("AndroidtoUnity", "2");
        Assert.Equal("to_zhufu", Playing(c.baseModel));
        // After 55 frames (1.1 s) the blessing clip plays on the card's model.
        Player.Run(1.1f);
        Assert.Equal(c.blessingClip, Playing(cardModel));
        // The activity hears of the blessing between 2.9 s (145 frames in all) and 3.1 s after
        // mode "2".
        Player.Run(1.8f);
        Assert.Equal("toActivity(fukaType, " + type + ")", Calls.Last());
        Player.Run(0.2f);
        Assert.Equal("toActivity(fukaTypeGetZhufu, " + type + ")", Calls.Last());

        // Mode "1" with a 3 s WAV. The clip name is only checked after the next frame.
        c.Send("transmitParameter", "1&" + Wav("voice", 3f));
        Player.Frame();
        Assert.Equal("voice", c.music.clip.name);
        // Moving from direct to extended tracking must not stop the voice.
        c.trackable.SetStatus(TrackableBehaviour.Status.EXTENDED_TRACKED);
        Assert.True(c.music.isPlaying);
        // At 2.9 s into the 3 s voice the talking clip still plays. By 3.1 s the base model has
        // gone to to_normal, a second later it is back on health_youxian, and the handler's own
        // model is hidden.
        Player.Run(2.9f);
        Assert.Equal(c.talkingClip, Playing(cardModel));
        Player.Run(0.2f);
        Assert.Equal("to_normal", Playing(c.baseModel));
        Player.Run(1f);
        Assert.Equal("health_youxian", Playing(c.baseModel));
        Assert.False(ownModel && c.model.activeSelf);

        // Mode "3" hands the URL to the video child and hides the base model at once, without
        // running a frame.
        c.Send("transmitParameter", "3&" + VideoUrl);
        Assert.Equal(VideoUrl, c.video.GetComponent<VideoPlayer>().url);
        Assert.True(c.video.GetComponent<VideoPlayer>().isPlaying);
        Assert.False(c.baseModel.activeSelf);

        c.trackable.SetStatus(TrackableBehaviour.Status.NOT_FOUND);
        // EndsWith leaves out the silent model, whose state Build set differently per handler.
        Assert.EndsWith("video:- base:- model:- jidan:- bian:-", c.Screen());
        Assert.Equal("toActivity(fukaLost, " + type + ")", Calls.Last());

        // A find after a loss replays the blessing the host last chose, starting again from
        // to_zhufu.
        c.trackable.SetStatus(TrackableBehaviour.Status.TRACKED);
        Assert.Equal("to_zhufu", Playing(c.baseModel));
    }

    [Fact]
    public void AllCard()
    {
        Card c = Build("All");
        c.trackable.SetStatus(TrackableBehaviour.Status.TRACKED);
        Assert.Equal("health_youxian", Playing(c.baseModel));
        Assert.Empty(Calls);

        c.Send("AndroidtoUnity", "2");
        Assert.Equal("health_zhufu", Playing(c.baseModel));
        Assert.Equal(new[] { "toActivity(fukaType, 1)" }, Calls);

        c.Send("transmitParameter", "2&" + Wav("voice", 3f));
        Player.Frame();
        Assert.Equal("health_hudongshuohua", Playing(c.baseModel));
        c.trackable.SetStatus(TrackableBehaviour.Status.EXTENDED_TRACKED);
        Assert.True(c.music.isPlaying);
        // 4.1 s covers the 3 s voice and the return through to_normal to health_youxian.
        Player.Run(4.1f);
        Assert.Equal("health_youxian", Playing(c.baseModel));

        // Here the video comes with mode "5", not "3".
        c.Send("transmitParameter", "5&" + VideoUrl);
        Assert.Equal(VideoUrl, c.video.GetComponent<VideoPlayer>().url);
        Assert.False(c.baseModel.activeSelf);

        c.trackable.SetStatus(TrackableBehaviour.Status.NOT_FOUND);
        Assert.False(c.baseModel.GetComponent<Renderer>().enabled);
        Assert.Single(Calls);

        // Mode "1" is kept: the loss tells the host, and the next find talks again.
        c.trackable.SetStatus(TrackableBehaviour.Status.TRACKED);
        c.Send("AndroidtoUnity", "1");
        c.trackable.SetStatus(TrackableBehaviour.Status.NOT_FOUND);
        // The lost call carries true instead of a card type.
        Assert.Equal("toActivity(fukaLost, true)", Calls.Last());
        c.trackable.SetStatus(TrackableBehaviour.Status.TRACKED);
        Assert.Equal("health_hudongshuohua", Playing(c.baseModel));
    }

    [Theory]
    [InlineData("Health")]
    [InlineData("Bussiness")]
    [InlineData("Love")]
    [InlineData("Wealth")]
    [InlineData("Wisdom")]
    public void SilentModelAnswersWhileNoCardIsSeen(string handler)
    {
        Card c = Build(handler);
        c.Send("AndroidtoUnity", "1");
        Assert.Equal("health_hudongshuohua", Playing(c.silent));
        // Mode "5" returns the silent model to its idle clip and leaves everything else hidden.
        c.Send("AndroidtoUnity", "5");
        Assert.Equal("silent:health_youxian video:- base:- model:- jidan:- bian:-", c.Screen());
    }

    /// <summary>The card seen, then the host's "4".</summary>
    static Card Introducing(string handler)
    {
        Card c = Build(handler);
        c.trackable.SetStatus(TrackableBehaviour.Status.TRACKED);
        c.Send("AndroidtoUnity", "4");
        return c;
    }

    [Theory]
    [MemberData(nameof(HandlersWithEggAndBean))]
    public void IntroductionOnFour(string handler)
    {
        Card c = Introducing(handler);
        Assert.False(c.silent.activeSelf || c.video.activeSelf || c.model.activeSelf);
        // AssertIntroduction is given the audio source and the base, jidan and bian models.
        AssertIntroduction(c.music, c.baseModel, c.jidan, c.bian);
    }

    [Theory]
    [MemberData(nameof(HandlersWithEggAndBean))]
    public void FiveCancelsTheIntroductionAndItsModels(string handler)
    {
        Card c = Introducing(handler);
        // Mode "5" comes 0.5 s (25 frames) into the introduction. The 10 s run afterwards shows
        // that nothing the introduction left pending brings a model back.
        Player.Run(0.5f);
        c.Send("AndroidtoUnity", "5");
        Assert.Equal("silent:- video:- base:health_youxian model:- jidan:- bian:-", c.Screen());
        Player.Run(10f);
        Assert.Equal("silent:- video:- base:health_youxian model:- jidan:- bian:-", c.Screen());
    }

    [Theory]
    [MemberData(nameof(HandlersWithEggAndBean))]
    public void VideoCancelsTheIntroductionAndItsModels(string handler)
    {
        Card c = Introducing(handler);
        Player.Run(1f);
        // The video arrives 1 s in. Ten seconds later only the video object is shown, and it plays
        // no animation clip.
        c.Send("transmitParameter", "3&" + VideoUrl);
        Player.Run(10f);
        Assert.Equal("silent:- video:shown base:- model:- jidan:- bian:-", c.Screen());
    }

    [Theory]
    [MemberData(nameof(EveryHandler))]
    public void SecondVoiceCancelsTheFirst(string handler)
    {
        Card c = Build(handler);
        c.trackable.SetStatus(TrackableBehaviour.Status.TRACKED);
        c.Send("transmitParameter", "1&" + Wav("first", 3f));
        Player.Run(1f);
        // The second voice starts 1 s into the first. The 2.5 s run ends 3.5 s after the first
        // began, past its 3 s length, but 0.5 s before the second ends, so the talking clip must
        // still be playing for the second voice.
        c.Send("transmitParameter", "2&" + Wav("second", 3f));
        Player.Run(2.5f);
        Assert.Equal("second", c.music.clip.name);
        // Health and All play their talking clip on the base model.
        Assert.Equal(c.talkingClip, Playing(handler == "Health" || handler == "All" ? c.baseModel : c.model));
    }

    [Theory]
    [InlineData("Health")]
    [InlineData("Love")]
    [InlineData("Wealth")]
    [InlineData("Wisdom")]
    [InlineData("Wisdow")]
    [InlineData("All")]
    public void SongPlaysWithTheTalkingLoop(string handler)
    {
        Card c = Build(handler);
        c.trackable.SetStatus(TrackableBehaviour.Status.TRACKED);
        // The host's mode "3" plays a song whose clip is named "1990", together with the talking
        // loop.
        c.Send("AndroidtoUnity", "3");
        Assert.Equal("health_hudongshuohua", Playing(c.baseModel));
        Assert.Equal("1990", c.music.clip.name);
        Assert.True(c.music.isPlaying);
    }

    [Theory]
    [MemberData(nameof(EveryHandler))]
    public void UnknownModeStopsTheMusicAndNothingElse(string handler)
    {
        Card c = Build(handler);
        c.trackable.SetStatus(TrackableBehaviour.Status.TRACKED);
        c.Send("transmitParameter", "1&" + Wav("voice", 3f));
        Player.Frame();
        // A snapshot of the models and of the call count before the unknown mode, to compare with
        // afterwards.
        string screen = c.Screen();
        int calls = Calls.Count;

        c.Send("AndroidtoUnity", "9");

        Assert.False(c.music.isPlaying);
        Assert.Equal(screen, c.Screen());
        Assert.Equal(calls, Calls.Count);
    }

    [Theory]
    [MemberData(nameof(EveryHandler))]
    public void ParameterWithoutSeparatorThrowsAndChangesNothing(string handler)
    {
        Card c = Build(handler);
        c.trackable.SetStatus(TrackableBehaviour.Status.TRACKED);
        string screen = c.Screen();
        int calls = Calls.Count;

        // There is no '&' here. The exception is expected in the format Debug.LogException writes
        // (type name, colon, message), and Run(1f) checks that nothing happens later either.
        c.Send("transmitParameter", "1");
        Player.Run(1f);

        Assert.StartsWith("IndexOutOfRangeException", Debug.lines.Last());
        Assert.Equal(screen, c.Screen());
        Assert.Equal(calls, Calls.Count);
    }

    /// <summary>
    /// Puts a handler of type T on a new "card" object and returns that object.
    /// </summary>
    static GameObject On<T>() where T : MonoBehaviour, new()
    {
        return new GameObject("card").AddComponent<T>().gameObject;
    }

    [Fact]
    public void ModelBundlesLandUnderTheImageTarget()
    {
        string bundle = Path.Combine(Path.GetTempPath(), "w2s_character.unity3d");
        File.WriteAllText(bundle, "bundle");
        string url = new Uri(bundle).AbsoluteUri;
        // Covers every handler class, the two greeting cards included. Build is not used here, so
        // each round calls Reset itself.
        foreach (Func<GameObject> handler in new Func<GameObject>[] {
            On<DefaultTrackableEventHandlerHealth>, On<DefaultTrackableEventHandlerBussiness>, On<DefaultTrackableEventHandlerLove>,
            On<DefaultTrackableEventHandlerWealth>, On<DefaultTrackableEventHandlerWisdom>, On<DefaultTrackableEventHandlerWisdow>,
            On<DefaultTrackableEventHandlerAll>, On<DefaultTrackableEventHandlerBainian>, On<DefaultTrackableEventHandlerQingrenjie> })
        {
            Player.Reset();
            var target = new GameObject("ImageTarget");
            // The target sits at a non-zero position so the asserts can tell whether the clone
            // took its place.
            target.transform.position = new Vector3(1f, 2f, 3f);
            new GameObject("show").AddComponent<ModelShow>();
            GameObject card = handler();

            card.SendMessage("LoadMainGameObject", url);
            // 0.1 s is 5 frames, enough for any coroutine the load starts to step.
            Player.Run(0.1f);
            GameObject first = GameObject.Find("w2s_character(Clone)");
            Assert.Same(target.transform, first.transform.parent);
            Assert.Equal(target.transform.position, first.transform.position);
            Assert.Equal(new Vector3(1f, 1f, 1f), first.transform.localScale);

            // The first clone is hidden and the target is moved before the cached load. The second
            // clone must be a new object that takes the target's new position.
            first.SetActive(false);
            target.transform.position = new Vector3(4f, 5f, 6f);
            card.SendMessage("LoadMainCacheGameObject", url);
            Player.Run(0.1f);
            GameObject second = GameObject.Find("w2s_character(Clone)");
            Assert.NotSame(first, second);
            Assert.Same(target.transform, second.transform.parent);
            Assert.Equal(target.transform.position, second.transform.position);
        }
    }
}
