/*
 * Checks scripts that react to Vuforia events the host fires by hand: a word target's status
 * switching the renderers, colliders and wireframes below it, and virtual buttons that show, hide
 * or animate models. Each test builds its scene and runs one Player.Frame so the scripts' Start
 * methods run. It then calls SetStatus, Press and Release directly and reads the results straight
 * away, with no further frames.
 */
using UnityEngine;
using Vuforia;
using Xunit;

public class ButtonAndWordTests : SceneTest
{
    [Fact]
    public void WireframeFollowsTheWordTarget()
    {
        var word = new GameObject("word");
        WordBehaviour trackable = word.AddComponent<WordBehaviour>();
        trackable.TrackableName = "hello";
        // The hierarchy below puts the collider on an active child, and the renderer and wireframe
        // on an inactive grandchild, so the asserts cover components at both depths, including
        // ones whose object is switched off.
        word.AddComponent<WireframeTrackableEventHandler>();
        var letters = new GameObject("letters");
        letters.transform.parent = word.transform;
        var hidden = new GameObject("hidden");
        hidden.transform.parent = letters.transform;
        hidden.SetActive(false);
        Renderer renderer = hidden.AddComponent<Renderer>();
        Collider collider = letters.AddComponent<Collider>();
        WireframeBehaviour wireframe = hidden.AddComponent<WireframeBehaviour>();
        Player.Frame();

        trackable.SetStatus(TrackableBehaviour.Status.NOT_FOUND);
        Assert.False(renderer.enabled || collider.enabled || wireframe.enabled);
        trackable.SetStatus(TrackableBehaviour.Status.TRACKED);
        Assert.True(renderer.enabled && collider.enabled && wireframe.enabled);
        // TRACKED also writes this line to Debug.lines, which is read from the end so that earlier
        // output does not matter.
        Assert.Equal("Trackable hello found", Debug.lines[Debug.lines.Count - 1]);
        // Extended tracking counts as not seen for this handler: everything is switched off again.
        trackable.SetStatus(TrackableBehaviour.Status.EXTENDED_TRACKED);
        Assert.False(renderer.enabled || collider.enabled || wireframe.enabled);
    }

    /// <summary>
    /// Adds a child object under parent that carries a virtual button whose VirtualButtonName
    /// equals the object's name.
    /// </summary>
    static VirtualButtonBehaviour Button(string name, GameObject parent)
    {
        var button = new GameObject(name);
        button.transform.parent = parent.transform;
        VirtualButtonBehaviour behaviour = button.AddComponent<VirtualButtonBehaviour>();
        behaviour.VirtualButtonName = name;
        return behaviour;
    }

    [Fact]
    public void ColourButtonsShowAndHideTheTeapot()
    {
        var target = new GameObject("target");
        TestVirtualButtonEventHandler handler = target.AddComponent<TestVirtualButtonEventHandler>();
        handler.mTeapot = new GameObject("teapot");
        VirtualButtonBehaviour red = Button("red", target), blue = Button("blue", target), yellow = Button("yellow", target);
        // green sits under red rather than directly under the target, and other has a name that no
        // colour uses.
        VirtualButtonBehaviour green = Button("green", red.gameObject), other = Button("other", target);
        Player.Frame();

        // Press calls each registered handler in turn and catches nothing, so a handler exception
        // fails here. The expected sequence is: yellow hides, red shows, green hides, blue shows.
        yellow.Press();
        Assert.False(handler.mTeapot.activeSelf);
        red.Press();
        Assert.True(handler.mTeapot.activeSelf);
        green.Press();
        Assert.False(handler.mTeapot.activeSelf);
        blue.Press();
        Assert.True(handler.mTeapot.activeSelf);
        // Neither a button with an unknown name nor a release changes what the last press chose.
        other.Press();
        blue.Release();
        Assert.True(handler.mTeapot.activeSelf);
    }

    [Fact]
    public void ValentineButtonsPlayTheirClips()
    {
        var target = new GameObject("target");
        VirtualButtonEventHandler handler = target.AddComponent<VirtualButtonEventHandler>();
        GameObject model = Model("valentine", null, false, "fumo_left_hand", "fumo_right_hand", "fumo_left_foot", "fumo_right_foot");
        handler.ValentineBaseAnimationDealPrefab = model;
        VirtualButtonBehaviour other = Button("other", target);
        string[] buttons = { "ValentineVBLeftHand", "ValentineVBRightHand", "ValentineVBLeftFoot", "ValentineVBRightFoot" };
        string[] clips = { "fumo_left_hand", "fumo_right_hand", "fumo_left_foot", "fumo_right_foot" };
        // One button per clip, at matching indexes in buttons and clips.
        VirtualButtonBehaviour[] pressed = System.Array.ConvertAll(buttons, name => Button(name, target));
        Player.Frame();

        for (int i = 0; i < pressed.Length; i++)
        {
            // The model is hidden before each press so that each round starts from the same state.
            model.SetActive(false);
            pressed[i].Press();
            Assert.Equal(clips[i], Playing(model));
        }
        // A button outside the four hides the model.
        other.Press();
        Assert.False(model.activeSelf);
    }
}
