/*
 * Builds its objects in code inside each test and drives them with the engine's frame clock,
 * relying on Play's constructor to reset the engine first. The three tests cover a trigger volume
 * that plays a clip on another object and switches two objects, a leaf rotator that turns and
 * tints until paused, and an outline effect on a camera fed by outline, toggle, material-switch
 * and pulse components on a target.
 */
using cakeslice;
using UnityEngine;
using Xunit;

// Jobs 21 to 23: the objects that no named scene holds, built by each test.
public class ObjectTests : Play
{
    [Fact]
    public void EnteringATriggerPlaysTheClipAndSwitchesObjects()
    {
        var speaker = new GameObject("Speaker").AddComponent<AudioEvent>();
        // The clip is one second long: 44100 samples at 44100 Hz on one channel, not streamed.
        speaker.m_clip = AudioClip.Create("Knock", 44100, 1, 44100, false);
        var on = new GameObject("On");
        // Starts inactive so the later assertion shows that the trigger activated it.
        on.SetActive(false);
        var off = new GameObject("Off");
        var trigger = new GameObject("Trigger");
        trigger.AddComponent<BoxCollider>().isTrigger = true;
        var events = trigger.AddComponent<EventTrigger>();
        events.m_Object = speaker.gameObject;
        events.ActivateTrigger = new[] { on };
        events.deactivateTrigger = new[] { off };
        var body = new GameObject("Body");
        body.AddComponent<BoxCollider>();
        // Starts 5 units away, clear of the trigger box, so the first frame checks that nothing
        // fires before contact.
        body.transform.position = new Vector3(5, 0, 0);

        Engine.Frame(1f / 60);
        Assert.False(speaker.GetComponent<AudioSource>().isPlaying);
        // At x 0.5 the body's unit box overlaps the trigger's unit box, so the next frame raises
        // the enter event.
        body.transform.position = new Vector3(0.5f, 0, 0);
        Engine.Frame(1f / 60);
        Assert.True(speaker.GetComponent<AudioSource>().isPlaying);
        Assert.True(on.activeSelf);
        Assert.False(off.activeSelf);
    }

    [Fact]
    public void RotateTurnsAndTintsUntilPaused()
    {
        var leaves = new GameObject("Leaves");
        var renderer = leaves.AddComponent<MeshRenderer>();
        renderer.material = new Material();
        var rotate = leaves.AddComponent<Rotate>();
        rotate.speed = 2;
        rotate.speedLeafs = 1;
        rotate.m_colorLeafs = new Color(0, 1, 0);

        Engine.Frame(1f / 60);
        // One frame at speed 2 leaves the yaw at 358, a 2 degree turn backwards from 0.
        Assert.Equal(358f, leaves.transform.eulerAngles.y, 3);
        Engine.Run(1);
        // At speedLeafs 1 the red channel reads near 0 after one second and near 1 after two,
        // within one decimal place.
        Assert.Equal(0f, renderer.material.color.r, 1);
        Engine.Run(1);
        Assert.Equal(1f, renderer.material.color.r, 1);

        // Exact equality after half a second paused shows that no frame changed either the tint or
        // the yaw.
        rotate.Pause();
        Color tint = renderer.material.color;
        float yaw = leaves.transform.eulerAngles.y;
        Engine.Run(0.5f);
        Assert.Equal(tint, renderer.material.color);
        Assert.Equal(yaw, leaves.transform.eulerAngles.y);
        rotate.Resume();
        Engine.Run(0.5f);
        Assert.NotEqual(yaw, leaves.transform.eulerAngles.y);
        // Half a second after Resume the yaw has changed and red has dropped below 0.7, so both
        // are moving again.
        Assert.True(renderer.material.color.r < 0.7f);
    }

    [Fact]
    public void OutlinesRegisterToggleSwitchMaterialsAndPulse()
    {
        var camera = new GameObject("Camera");
        camera.AddComponent<Camera>();
        var effect = camera.AddComponent<OutlineEffect>();
        camera.AddComponent<OutlineAnimation>();
        var target = new GameObject("Target");
        var renderer = target.AddComponent<MeshRenderer>();
        renderer.sharedMaterials = new[] { new Material(), new Material() };
        var outline = target.AddComponent<Outline>();
        target.AddComponent<cakeslice.Toggle>();
        var switcher = target.AddComponent<MaterialSwitcher>();
        switcher.target = new Material { name = "Switched" };
        switcher.index = 1;
        var spinner = new GameObject("Spinner").AddComponent<cakeslice.Rotate>();

        // The enabled Outline is the only entry in the camera effect's list; K, through Toggle,
        // disables it and empties the list, and a second K puts it back.
        Assert.Same(outline, Assert.Single(effect.outlines));
        Assert.Same(renderer, outline.Renderer);
        Tap(KeyCode.K);
        Assert.False(outline.enabled);
        Assert.Empty(effect.outlines);
        Tap(KeyCode.K);
        Assert.Single(effect.outlines);

        // M makes MaterialSwitcher place its target material in slot 1 of the renderer's shared
        // materials.
        Tap(KeyCode.M);
        Assert.Same(switcher.target, renderer.sharedMaterials[1]);

        // The alpha goes down from 1 to 0 in a second, then back up.
        Engine.Run(0.5f);
        // The outline material's alpha must match lineColor0 exactly, not just roughly.
        float alpha = effect.lineColor0.a;
        Assert.InRange(alpha, 0.35f, 0.45f);
        Assert.Equal(alpha, effect.outlineMaterial.color.a);
        // Waits at most half a second for the bottom of the pulse, after which another half second
        // climbs back to about 0.5.
        Until(() => effect.lineColor0.a == 0, 0.5f);
        Engine.Run(0.5f);
        Assert.InRange(effect.lineColor0.a, 0.45f, 0.55f);
        // The spinner keeps its default settings, and its yaw equals 20 times the elapsed game
        // time.
        Assert.Equal(20 * Time.time, spinner.transform.eulerAngles.y, 1);
    }
}
