/*
 * Runs one level's cycle of tries from its root object. Start collects every GameplayItem and
 * WaveController once, hands itself to each item and to the fugue, and starts the fugue. After
 * LaunchWaves fires every wave, items report back through AddAction, PauseItems and ToggleOrbs.
 * Update then plays the queued actions one per frame, each after any pause asked for, and keeps
 * the waves frozen meanwhile. When nothing is queued, pausing or propagating, ResetLevel readies
 * the next try, and Escape toggles a pause that halts all of this.
 */
using UnityEngine;
using System.Collections.Generic;

// On the level's root object: the items and the fugue's rootObject are its children.
public class GameplayManager : MonoBehaviour
{
    public FugueController fugue;
    public GameplayCameraManager cameraManager;

    // The first level of a world starts with the fugue's descent.
    public bool isFirstLevelOfWorld;

    public GameObject infobulleObject;
    public GameObject infobulleFugue;

    /// <summary>
    /// Filled once in Start, so objects created later are not seen.
    /// </summary>
    GameplayItem[] items;
    WaveController[] waves;

    Queue<GameplayItem> actions = new Queue<GameplayItem>();
    Timer pauseTimer = new Timer();
    double pauseDuration;

    bool isLaunched;
    bool isPaused;

    void Start()
    {
        items = FindObjectsOfType<GameplayItem>();
        waves = FindObjectsOfType<WaveController>();

        foreach (GameplayItem item in items)
        {
            item.SetGameplayManager(this);
        }
        fugue.SetGameplayManager(this);

        if (isFirstLevelOfWorld)
        {
            fugue.StartWorld();
        }
        else
        {
            fugue.StartLevel();
        }
        fugue.GiveControl(true);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            isPaused = !isPaused;
            cameraManager.BlurCamera(isPaused);
            // BroadcastMessage reaches this object and its children, which include the items and
            // the fugue.
            BroadcastMessage(isPaused ? "OnPauseGame" : "OnResumeGame", null, SendMessageOptions.DontRequireReceiver);
        }

        if (!isPaused)
        {
            // For example, after PauseItems(1.5) at 3.0 s, the timer stops on the first frame at
            // or past 4.5 s, and the next action plays in that same frame.
            if (pauseTimer.running && pauseTimer.GetElapsedTimeSecs() >= pauseDuration)
            {
                pauseTimer.Stop();
            }

            // One action a frame, each after the pause that the one before asked for.
            if (!pauseTimer.running && actions.Count > 0)
            {
                actions.Dequeue().DoAction();
            }

            // isLaunched keeps the reset from firing before any launch has happened.
            if (isLaunched && actions.Count == 0 && !pauseTimer.running && !AnyWavePropagating())
            {
                ResetLevel();
            }
        }

        foreach (WaveController wave in waves)
        {
            // A disabled wave gets no Update, so its reach holds still while actions or their
            // pauses are pending, or while the game is paused.
            wave.enabled = !isPaused && actions.Count == 0 && !pauseTimer.running;
        }
    }

    bool AnyWavePropagating()
    {
        foreach (WaveController wave in waves)
        {
            if (wave.isPropagating)
            {
                return true;
            }
        }
        return false;
    }

    // Readies the level for the next try once a launch has played out.
    void ResetLevel()
    {
        isLaunched = false;

        foreach (GameplayItem item in items)
        {
            item.Init();
            item.ReinitOrb();
            item.ReinitClone();
        }

        foreach (WaveController wave in waves)
        {
            // Toggling only the silenced waves means every wave starts the next try unsilenced.
            if (wave.IsWaveSilenced())
            {
                wave.ToggleWave();
            }
        }

        fugue.modele.GetComponent<Animator>().SetBool("Conduct", false);
        fugue.isConducting = false;
        // FixPosition(false) goes down to the items, letting MovableItem bob and be dragged again.
        BroadcastMessage("FixPosition", false, SendMessageOptions.DontRequireReceiver);
        fugue.GiveControl(true);
    }

    public void LaunchWaves()
    {
        fugue.GiveControl(false);

        foreach (WaveController wave in waves)
        {
            wave.Launch();
        }

        foreach (GameplayItem item in items)
        {
            item.LaunchClone();
        }

        isLaunched = true;
    }

    public void AddAction(GameObject item, WaveController wave)
    {
        actions.Enqueue(item.GetComponent<GameplayItem>());
    }

    public void PauseItems(double seconds)
    {
        // A new call restarts the timer and replaces any pause still running.
        pauseDuration = seconds;
        pauseTimer.Start();
    }

    public void ToggleOrbs(WaveController wave)
    {
        foreach (GameplayItem item in items)
        {
            item.ToggleOrb(wave);
        }
    }

    public int GetSilencedWavesCount()
    {
        int count = 0;
        foreach (WaveController wave in waves)
        {
            if (wave.IsWaveSilenced())
            {
                count++;
            }
        }
        return count;
    }

    public void RingPattern()
    {
        foreach (GameplayItem item in items)
        {
            item.RingBell();
        }
    }

    public void InfobulleOnObjectMoved()
    {
        infobulleObject.SetActive(false);
    }

    public void InfobulleOnFugueMoved()
    {
        infobulleFugue.SetActive(false);
    }
}
