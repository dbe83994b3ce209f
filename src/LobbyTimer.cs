/*
 * Counts frame time toward a timeout while active, then invokes the callback with its type and
 * stops, which resets the count. Tick must be called every frame or the timer never advances.
 */
using UnityEngine;

public class LobbyTimer {

    public LobbyTimerType type = LobbyTimerType.CreatingGame;

    public event OnLobbyTimer onLobbyTimer;

    public bool isActive = false;
    float time = 0f;
    public float timeOut = 30.0f;

    public LobbyTimer(LobbyTimerType type, float timeOut, OnLobbyTimer onLobbyTimer)
    {
        this.type = type;
        this.timeOut = timeOut;
        this.onLobbyTimer = onLobbyTimer;
    }

    public void Tick()
    {
        if (!isActive)
            return;

        time += Time.deltaTime;
        if (time >= timeOut)
        {
            // The callback runs before Stop, so calling Start from inside it does nothing, because
            // the timer is still active at that point.
            if (onLobbyTimer != null)
            {
                onLobbyTimer(type);
            }
            Stop();
        }
    }

    public float CurrentTime()
    {
        return timeOut - time;
    }    

    public float NormalizedTime()
    {
        // InverseLerp clamps the result to 0–1.
        return Mathf.InverseLerp(0, timeOut, time);
    }

    public bool IsActive()
    {
        return isActive;
    }

    public void SetTimeOut(int value)
    {
        timeOut = value;
    }

    public void Start()
    {
        if (!isActive)
        {
            if(Debugger.MultiplayerTimers)
                Debug.Log("Start Timer: " +type);
            // Starts at one frame's delta rather than 0.
            time = Time.deltaTime;
            isActive = true;
        }
    }

    public void Stop()
    {
        if (isActive)
        {
            if (Debugger.MultiplayerTimers)
                Debug.Log("Stop Timer: "+type);
            time = 0;
            isActive = false;
        }
    }
}
