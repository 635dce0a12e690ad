using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of the tests: each starts from an empty scene, builds what the Unity scene would hold and
/// drives it as the host does.
/// </summary>
public abstract class SceneTest
{
    protected SceneTest()
    {
        Player.Reset();
    }

    /// <summary>The calls the scripts made on the Android activity.</summary>
    protected static List<string> Calls
    {
        get { return AndroidJavaObject.activity.calls; }
    }

    /// <summary>A model as the Inspector holds it: a Renderer and an Animation with these 2 s clips.</summary>
    protected static GameObject Model(string name, GameObject parent, bool active, params string[] clips)
    {
        var model = new GameObject(name);
        if (parent != null)
        {
            model.transform.parent = parent.transform;
        }
        model.AddComponent<Renderer>();
        Animation animation = model.AddComponent<Animation>();
        foreach (string clip in clips)
        {
            animation.AddClip(new AnimationClip { length = 2f }, clip);
        }
        model.SetActive(active);
        return model;
    }

    /// <summary>The clip the object plays while it is shown, or null.</summary>
    protected static string Playing(GameObject model)
    {
        Animation animation = model.GetComponent<Animation>();
        return model.activeInHierarchy
            ? animation.Cast<AnimationState>().Select(s => s.name).FirstOrDefault(animation.IsPlaying)
            : null;
    }

    /// <summary>
    /// The introduction that mode "4" has just started: egg and bean at once, the voice at 6 s,
    /// the base model talking at 9 s with egg and bean hidden, idle at 66 s.
    /// </summary>
    protected static void AssertIntroduction(AudioSource music, GameObject baseModel, GameObject jidan, GameObject bian)
    {
        Assert.Equal("health_jidan", Playing(jidan));
        Assert.Equal("health_bian", Playing(bian));
        Assert.False(baseModel.activeSelf);
        Player.Run(5.9f);
        Assert.False(music.isPlaying);
        Player.Run(0.2f);
        Assert.Equal("FenroZaIntroduce", music.clip.name);
        Assert.True(music.isPlaying);
        Player.Run(2.8f);
        Assert.False(baseModel.activeSelf);
        Player.Run(0.2f);
        Assert.Equal("health_hudongshuohua", Playing(baseModel));
        Assert.False(jidan.activeSelf || bian.activeSelf);
        Player.Run(56.8f);
        Assert.Equal("health_hudongshuohua", Playing(baseModel));
        Player.Run(0.2f);
        Assert.Equal("health_youxian", Playing(baseModel));
    }

    /// <summary>A silent WAV file of that length, as a file:// URL.</summary>
    protected static string Wav(string name, float seconds)
    {
        string path = Path.Combine(Path.GetTempPath(), name + ".wav");
        int size = (int)(8000 * seconds);
        using (var writer = new BinaryWriter(File.Create(path)))
        {
            writer.Write("RIFF".ToCharArray());
            writer.Write(36 + size);
            writer.Write("WAVEfmt ".ToCharArray());
            writer.Write(16);
            writer.Write((short)1);
            writer.Write((short)1);
            writer.Write(8000);
            writer.Write(8000);
            writer.Write((short)1);
            writer.Write((short)8);
            writer.Write("data".ToCharArray());
            writer.Write(size);
            writer.Write(Enumerable.Repeat((byte)128, size).ToArray());
        }
        return new System.Uri(path).AbsoluteUri;
    }
}
