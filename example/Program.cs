/*
 * Plays one scripted session on the static level and items, stepping the host in fixed frames and
 * printing what each stage changed. The stages run in order: the descent over five seconds (the
 * first step also runs every script's Awake and Start), the landing event, two drags of the bell,
 * a click that conducts until the level resets, two Escape presses, a screen resize and a cube
 * refresh. Effects and Report print each particle or sound play once, because the flag is cleared
 * after it is read.
 */
using System;
using System.Reflection;
using UnityEngine;

// Builds one level and plays it as the engine and a player would, printing what the player sees.
static class Program
{
    static Level level;
    static GameplayItem bell;
    static GameplayItem silencer;

    static void Main()
    {
        level = new Level(true);
        // Only the bell is movable, and it starts on cell (2, 0).
        bell = level.Item(GameplayItem.Type.Cloche, 2.5f, .5f, true);
        level.Item(GameplayItem.Type.Sourdine, .5f, 3.5f, false);
        silencer = level.Item(GameplayItem.Type.Silencieux, -3.5f, .5f, false);
        level.Item(GameplayItem.Type.Clone, .5f, -4.5f, false);
        level.Item(GameplayItem.Type.Statue, 6.5f, .5f, false);
        level.Item(GameplayItem.Type.Reflecteur, .5f, 7.5f, false);
        GameObject cube = new GameObject("Cube");
        MeshFilter cubeFilter = cube.AddComponent<MeshFilter>();
        CubeMaker cubeMaker = cube.AddComponent<CubeMaker>();

        Console.WriteLine("== The fugue descends");
        for (int second = 1; second <= 5; second++)
        {
            Level.Play(1f);
            Transform model = level.fugue.modele.transform;
            Console.WriteLine("{0} s: the fugue at height {1:F2}, turned {2:F0}°", second, model.localPosition.y, model.localEulerAngles.y);
        }
        Effects();

        Console.WriteLine("== The landing's animation event: TriggerPattern");
        level.fugue.gameObject.SendMessage("TriggerPattern");
        Effects();

        Console.WriteLine("== The bell is dragged to cell (1, 2), then onto the mute's cell (0, 3)");
        // Released at (1.7, 2.2), the bell targets cell (1, 2) and is centred at (1.5, 2.5) if the
        // terrain holds nothing there. The second release at (.2, 3.9) targets cell (0, 3), where
        // the Sourdine stands; MovableItem moves the bell only if that cell is empty too.
        level.Mouse(bell.gameObject, 1.7f, 2.2f, "OnMouseDown", "OnMouseDrag", "OnMouseUp");
        Console.WriteLine("The bell stands at {0}; the object tooltip shows: {1}", bell.transform.position, level.manager.infobulleObject.activeSelf);
        level.Mouse(bell.gameObject, .2f, 3.9f, "OnMouseDown", "OnMouseDrag", "OnMouseUp");
        Console.WriteLine("The bell stands at {0}", bell.transform.position);

        Console.WriteLine("== A click on the fugue");
        level.Mouse(level.fugue.gameObject, .5f, .5f, "OnMouseDown", "OnMouseUp", "OnMouseUpAsButton");
        WaveController wave = level.fugue.onde;
        // Runs frame by frame until ResetLevel clears isConducting. Every tenth frame, that is
        // every .2 s, it prints the wave's reach, direction and silence.
        for (int frame = 0; level.fugue.isConducting; frame++)
        {
            Host.Step(Level.Frame);
            Effects();
            if (frame % 10 == 0)
            {
                Console.WriteLine("{0:F2} s: the wave reaches {1:F2}, going {2}{3}; bell at {4}; silencer orb on: {5}", Time.time, wave.GetComponent<CircleRenderer>().diameter,
                    wave.GetWaveDirection() ? "out" : "in", wave.IsWaveSilenced() ? ", silenced" : "", bell.model.transform.position, Orbs());
            }
        }
        Console.WriteLine("{0:F2} s: the level resets; silencer orb on: {1}", Time.time, Orbs());
        Level.Play(1f);
        Console.WriteLine("1 s later the bell rests at {0}", bell.model.transform.position);

        Console.WriteLine("== Escape, twice");
        for (int press = 0; press < 2; press++)
        {
            // Host.Step clears pressed keys at the end of a frame, so GetKeyDown sees the press
            // only in the first of the 25 frames and each press toggles the pause once.
            Host.PressKey(KeyCode.Escape);
            Level.Play(.5f);
            Console.WriteLine("Overlay alpha {0:F2}, blur on: {1}, the fugue's animator speed {2}", level.overlay.color.a, level.camera.GetComponent<Blur>().enabled,
                level.fugue.modele.GetComponent<Animator>().speed);
        }

        Console.WriteLine("== The screen is resized to 1600×900");
        Screen.width = 1600;
        Screen.height = 900;
        // One frame lets the scripts' Update run with the new size.
        Host.Step(Level.Frame);
        Console.WriteLine("Camera size {0:F3}", level.camera.orthographicSize);

        Console.WriteLine("== The cube is refreshed from the inspector");
        // The refresh field is private, so reflection sets it as the inspector would. The message
        // then calls the method directly, without a frame.
        typeof(CubeMaker).GetField("refresh", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(cubeMaker, true);
        cube.SendMessage("OnDrawGizmosSelected");
        Console.WriteLine("The cube has {0} vertices and {1} indices", cubeFilter.sharedMesh.vertices.Length, cubeFilter.sharedMesh.triangles.Length);
    }

    // Each effect that has played since the last look, once.
    static void Effects()
    {
        foreach (ParticleSystem effect in UnityEngine.Object.FindObjectsOfType<ParticleSystem>())
        {
            Report(effect, effect.isPlaying);
            // Clearing the flag means the next call reports only plays that started since this
            // one.
            effect.isPlaying = false;
        }
        foreach (AudioSource effect in UnityEngine.Object.FindObjectsOfType<AudioSource>())
        {
            Report(effect, effect.isPlaying);
            effect.isPlaying = false;
        }
    }

    static void Report(Component effect, bool isPlaying)
    {
        if (isPlaying)
        {
            // Prints the parent's name and then the effect's own name, for example "Conductor
            // plays its Descent particles".
            Console.WriteLine("  {0} plays its {1}", effect.transform.parent.gameObject.name, effect.gameObject.name);
        }
    }

    static bool Orbs()
    {
        return silencer.toggle1.GetComponent<MeshRenderer>().enabled;
    }
}
