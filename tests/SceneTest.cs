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
