using UnityEngine;

public class Timer
{
    public bool running;

    float startTime;
    float stopTime;

    public void Start()
    {
        startTime = Time.time;
        running = true;
    }

    public void Stop()
    {
        stopTime = Time.time;
        running = false;
    }

    // In seconds of game time. After Stop, the span from Start to Stop.
    public float GetElapsedTimeSecs()
    {
        return (running ? Time.time : stopTime) - startTime;
    }
}
