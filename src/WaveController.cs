/*
 * Moves a ring out from where the wave object stood at Launch, growing by speed per second, or
 * shrinking after ChangeWaveDirection. It calls Action on each item the ring crosses, at most once
 * per launch, and stops when the reach drops to 0 or passes limit. Silencing, toggled by
 * ToggleWave, and a timed suppression both let the ring pass bells untouched. GameplayManager
 * launches the wave and disables it while actions are pending.
 */
using UnityEngine;
using System.Collections.Generic;

public class WaveController : MonoBehaviour
{
    public float speed = 5f;
    public float limit = 10f;

    [HideInInspector]
    public bool isPropagating;

    CircleRenderer circle;

    Vector3 origin;
    float reach;
    bool isGoingOut = true;
    bool isSilenced;

    float suppressStart;
    float suppressEnd;

    GameplayItem[] items;
    List<GameplayItem> reachedItems = new List<GameplayItem>();

    void Awake()
    {
        circle = GetComponent<CircleRenderer>();
    }

    public void Launch()
    {
        origin = transform.position;
        reach = 0f;
        isGoingOut = true;
        items = FindObjectsOfType<GameplayItem>();
        reachedItems.Clear();
        isPropagating = true;
    }

    void Update()
    {
        if (isPropagating)
        {
            float lastReach = reach;
            // At speed 5 and 0.02 s per frame the reach changes by 0.1 each frame. An item 2 away
            // is crossed around the twentieth frame, and the limit of 10 is passed after about 2
            // s.
            reach += (isGoingOut ? speed : -speed) * Time.deltaTime;

            foreach (GameplayItem item in items)
            {
                // Only horizontal distance counts; the height difference is ignored.
                float distance = new Vector3(item.transform.position.x - origin.x, 0f, item.transform.position.z - origin.z).magnitude;

                // Reached when the reach passes its distance, each item at most once a launch. A
                // silenced or suppressed wave passes bells by, and they can still be reached later.
                if (distance > Mathf.Min(lastReach, reach) && distance <= Mathf.Max(lastReach, reach)
                    && !reachedItems.Contains(item)
                    && !(item.type == GameplayItem.Type.Cloche && (isSilenced || IsSuppressed())))
                {
                    reachedItems.Add(item);
                    item.Action(this);
                }
            }

            if (reach <= 0f || reach > limit)
            {
                reach = 0f;
                isPropagating = false;
            }

            circle.diameter = reach;
        }
    }

    bool IsSuppressed()
    {
        return Time.time >= suppressStart && Time.time < suppressEnd;
    }

    public bool GetWaveDirection()
    {
        return isGoingOut;
    }

    public bool IsWaveSilenced()
    {
        return isSilenced;
    }

    public void ToggleWave()
    {
        isSilenced = !isSilenced;
        circle.ChangeColor(isSilenced ? Color.grey : Color.white);
    }

    public void ChangeWaveDirection()
    {
        isGoingOut = !isGoingOut;
    }

    // From delay seconds after the call, for duration seconds.
    public void SuppressWave(float delay, float duration)
    {
        // For example, SuppressWave(1, .5) called at 3 s suppresses from 4 s up to, but not
        // including, 4.5 s.
        suppressStart = Time.time + delay;
        suppressEnd = suppressStart + duration;
    }
}
