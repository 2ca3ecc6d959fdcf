/*
 * Drives whole launches of the fugue's wave through a Level and watches what items do as the ring
 * passes. Bells are pushed, a silencer and a mute stop pushes, a reflector turns the wave back,
 * the level resets once the launch ends, and Escape pauses everything. FugueTests checks the
 * fugue's descent at the world's start, its landing, its disappearing and its idle variations.
 * Effects are read through Played, which uses a particle system if present and otherwise an audio
 * source.
 */
using UnityEngine;
using Xunit;
using Type = GameplayItem.Type;

public class WaveTests : SceneTest
{
    readonly Level level;

    public WaveTests()
    {
        level = new Level(false);
    }

    Rigidbody Body(GameplayItem bell)
    {
        // Pushes act on the rigidbody of the item's model, not of the item's own object.
        return bell.model.rigidbody;
    }

    // A bell beside the fugue, pushed by a launch.
    GameplayItem PushedBell()
    {
        // The bell is two cells along z from the point where Click presses the fugue, at (.5, .5).
        GameplayItem bell = level.Item(Type.Cloche, .5f, 2.5f, true);
        Host.Step(Level.Frame);
        Click(level);
        Until(() => Body(bell).velocity.magnitude > 0f);
        return bell;
    }

    [Fact]
    public void ShortClickWithControlLaunchesTheWaves()
    {
        GameplayItem bell = level.Item(Type.Cloche, 3.5f, .5f, true);
        GameplayItem clone = level.Item(Type.Clone, .5f, 5.5f, false);
        Host.Step(Level.Frame);
        WaveController wave = level.fugue.onde;

        // A press held .6 seconds before release is no short click, so no wave starts.
        level.Mouse(level.fugue.gameObject, .5f, .5f, "OnMouseDown");
        Level.Play(.6f);
        level.Mouse(level.fugue.gameObject, .5f, .5f, "OnMouseUp", "OnMouseUpAsButton");
        Assert.False(wave.isPropagating);

        Click(level);
        Assert.True(wave.isPropagating);
        Assert.True(level.fugue.isConducting);
        Assert.True(level.fugue.modele.GetComponent<Animator>().GetBool("Conduct"));
        Assert.True(clone.model.GetComponent<Animator>().GetBool("Conduct"));

        // Items are fixed: a drag leaves the bell.
        level.Mouse(bell.gameObject, 5.5f, 5.5f, "OnMouseDown", "OnMouseDrag", "OnMouseUp");
        Assert.Equal(3.5f, bell.transform.position.x);

        // Without control, a click relaunches nothing.
        Level.Play(.2f);
        // A diameter still above 1 after the second click shows the ring went on growing.
        Click(level);
        Host.Step(Level.Frame);
        Assert.True(wave.GetComponent<CircleRenderer>().diameter > 1f);
    }

    [Fact]
    public void BellIsPushedAwayFromTheWavesOrigin()
    {
        GameplayItem bell = PushedBell();

        // The bell lies 2 along z from the click point, and the push is along +z at speed 2.
        Assert.Equal(new Vector3(0f, 0f, 2f), Body(bell).velocity);
        Assert.True(Played(bell.particleSystem));
        Assert.True(Played(bell.soundEffect));
    }

    [Fact]
    public void SilencedWavePassesBellByUntilReflectorTurnsItBack()
    {
        GameplayItem silencer = level.Item(Type.Silencieux, -1.5f, .5f, false);
        GameplayItem bell = level.Item(Type.Cloche, 3.5f, .5f, true);
        GameplayItem reflector = level.Item(Type.Reflecteur, .5f, 5.5f, false);
        Host.Step(Level.Frame);
        WaveController wave = level.fugue.onde;
        Click(level);

        // The silencer, 2 from the click point against the bell's 3, is reached first, so the ring
        // is already silent and grey when it passes the bell.
        Until(() => wave.IsWaveSilenced());
        Assert.True(Played(silencer.soundEffect2) && Played(silencer.particleSystem));
        Assert.False(silencer.toggle1.GetComponent<MeshRenderer>().enabled);
        Assert.True(silencer.toggle2.GetComponent<MeshRenderer>().enabled);
        Assert.Equal(Color.grey, wave.GetComponent<LineRenderer>().startColor);

        Until(() => wave.GetComponent<CircleRenderer>().diameter > 4f);
        Assert.Equal(Vector3.zero, Body(bell).velocity);

        // GetWaveDirection turning false marks the turn back from the reflector; the diameter then
        // holds still for at least .4 seconds while the silence lifts.
        Until(() => !wave.GetWaveDirection());
        float turn = wave.GetComponent<CircleRenderer>().diameter;
        Level.Play(.4f);
        Assert.Equal(turn, wave.GetComponent<CircleRenderer>().diameter);
        Assert.True(Played(reflector.particleSystem));
        Assert.False(wave.IsWaveSilenced());
        Assert.True(Played(silencer.particleSystem2) && Played(silencer.soundEffect));
        Assert.True(silencer.toggle1.GetComponent<MeshRenderer>().enabled);

        Until(() => Body(bell).velocity.magnitude > 0f);
        // On its way back, the wave pushes the bell at x 3.5 toward -x, toward the origin, still
        // at speed 2.
        Assert.Equal(new Vector3(-2f, 0f, 0f), Body(bell).velocity);
    }

    [Fact]
    public void MuteSuppressesTheWaveForItsSpan()
    {
        GameplayItem mute = level.Item(Type.Sourdine, .5f, 1.5f, false);
        GameplayItem nearBell = level.Item(Type.Cloche, .5f, 3.5f, true);
        GameplayItem farBell = level.Item(Type.Cloche, .5f, 6.5f, true);
        // At speed 1, the near bell, 3 from the click point, falls inside the mute's span and gets
        // no push, while the far bell at 6 is pushed.
        level.fugue.onde.speed = 1f;
        Host.Step(Level.Frame);
        Click(level);

        Until(() => Body(farBell).velocity.magnitude > 0f);
        Assert.True(Played(mute.particleSystem) && Played(mute.soundEffect));
        Assert.Equal(Vector3.zero, Body(nearBell).velocity);
    }

    [Fact]
    public void LevelResetsOnceTheLaunchHasPlayedOut()
    {
        GameplayItem bell = level.Item(Type.Cloche, 2.5f, .5f, true);
        GameplayItem silencer = level.Item(Type.Silencieux, -3.5f, .5f, false);
        GameplayItem clone = level.Item(Type.Clone, .5f, 8.5f, false);
        Host.Step(Level.Frame);
        Vector3 rest = bell.model.transform.localPosition;
        Click(level);
        Until(() => level.fugue.onde.IsWaveSilenced());

        // When conducting ends, the silence is lifted and the toggles and Conduct flags are back,
        // but the bell's model is still off its rest position until a second later.
        Until(() => !level.fugue.isConducting);
        Assert.False(level.fugue.onde.IsWaveSilenced());
        Assert.True(silencer.toggle1.GetComponent<MeshRenderer>().enabled);
        Assert.False(clone.model.GetComponent<Animator>().GetBool("Conduct"));
        Assert.False(level.fugue.modele.GetComponent<Animator>().GetBool("Conduct"));
        Assert.NotEqual(rest, bell.model.transform.localPosition);

        Level.Play(1f);
        Assert.Equal(rest, bell.model.transform.localPosition);
        // After the reset the body is not kinematic, and the next drag and click work as they did
        // before the launch.
        Assert.False(Body(bell).isKinematic);

        level.Mouse(bell.gameObject, 4.5f, 4.5f, "OnMouseDown", "OnMouseDrag", "OnMouseUp");
        Assert.Equal(4.5f, bell.transform.position.x);
        Click(level);
        Assert.True(level.fugue.onde.isPropagating);
    }

    [Fact]
    public void EscapePausesAndResumesTheGame()
    {
        GameplayItem bell = PushedBell();
        float reach = level.fugue.onde.GetComponent<CircleRenderer>().diameter;

        Host.PressKey(KeyCode.Escape);
        Level.Play(.5f);
        Assert.Equal(Vector3.zero, Body(bell).velocity);
        Assert.Equal(0f, level.fugue.modele.GetComponent<Animator>().speed);
        Assert.True(level.camera.GetComponent<Blur>().enabled);
        Assert.Equal(reach, level.fugue.onde.GetComponent<CircleRenderer>().diameter);

        Host.PressKey(KeyCode.Escape);
        Level.Play(.5f);
        // Resuming restores the same (0, 0, 2) push, so the pause held the velocity rather than
        // losing it.
        Assert.Equal(new Vector3(0f, 0f, 2f), Body(bell).velocity);
        Assert.Equal(1f, level.fugue.modele.GetComponent<Animator>().speed);
        Assert.False(level.camera.GetComponent<Blur>().enabled);
        Assert.True(level.fugue.onde.GetComponent<CircleRenderer>().diameter > reach);
    }

    [Fact]
    public void PatternRingsTheBells()
    {
        GameplayItem bell = level.Item(Type.Cloche, 2.5f, .5f, true);
        GameplayItem statue = level.Item(Type.Statue, -2.5f, .5f, false);
        Host.Step(Level.Frame);

        // TriggerPattern is sent straight to the fugue's scripts, with no wave; the bell rings and
        // the statue plays nothing.
        level.fugue.gameObject.SendMessage("TriggerPattern");
        Assert.True(Played(bell.particleSystem) && Played(bell.soundEffect));
        Assert.False(Played(statue.particleSystem) || Played(statue.soundEffect));
    }
}

public class FugueTests : SceneTest
{
    [Fact]
    public void FugueDescendsInFourSecondsAndTwoTurnsAtTheWorldsStart()
    {
        // Level(true) starts the world, so the fugue first descends.
        Level level = new Level(true);
        Transform model = level.fugue.modele.transform;
        Level.Play(1f);
        Assert.Equal(18.75, model.localPosition.y, 1);
        // A yaw of 180 after one second fits two full turns, 720 degrees, over the four-second
        // descent.
        Assert.Equal(180, model.localEulerAngles.y, 0);
        Assert.True(level.fugue.modele.GetComponentInChildren<SkinnedMeshRenderer>().enabled);
        Assert.True(level.fugue.descentPS.isPlaying);
        Assert.True(level.fugue.modele.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Descending"));

        // That makes 4.1 seconds in all, so the descent has ended on the ground.
        Level.Play(3.1f);
        Assert.Equal(0f, model.localPosition.y);
    }

    [Fact]
    public void FugueLandsDisappearsAndVariesItsIdle()
    {
        Level level = new Level(false);
        Host.Step(Level.Frame);
        Animator animator = level.fugue.modele.GetComponent<Animator>();
        SkinnedMeshRenderer body = level.fugue.modele.GetComponentInChildren<SkinnedMeshRenderer>();
        Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("Landing2"));
        Assert.True(body.enabled);
        Assert.True(level.fugue.disappearPS.isPlaying);

        // Cleared first, so that playing again can only come from Disappear.
        level.fugue.disappearPS.isPlaying = false;
        level.fugue.Disappear();
        Assert.False(body.enabled);
        Assert.True(level.fugue.disappearPS.isPlaying);

        animator.Play("Idle01");
        // The idle variant is picked between 6.9 and 7.1 seconds after Idle01 starts, and lands
        // between .51 and 3.5.
        Level.Play(6.9f);
        Assert.Equal(0f, animator.GetFloat("IdleRandom"));
        Level.Play(.2f);
        Assert.InRange(animator.GetFloat("IdleRandom"), .51f, 3.5f);
    }
}
