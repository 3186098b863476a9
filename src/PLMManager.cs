/*
 * Keeps a persistent object that mutes all audio while resources are constrained, restores full
 * volume once they are not, and logs suspend and resume notifications.
 */
using System;
using UnityEngine;

public class PLMManager : MonoBehaviour
{
    void Start()
    {
        DontDestroyOnLoad(this);
    }

    void ResourceAvailabilityChangedEvent(bool amConstrained)
    {
        if (amConstrained)
        {
            AudioListener.volume = 0f;
        }
        else
        {
            AudioListener.volume = 1f;
        }
    }

    void Suspending()
    {
        Debug.Log("FromC#: Suspending");
    }

    void Resuming(double span)
    {
        // span is a count of seconds; for example, 90.5 is logged as 00:01:30.5000000.
        TimeSpan timeSuspended = TimeSpan.FromSeconds(span);
        Debug.Log("FromC#: Resuming: Time Suspended = " + timeSuspended.ToString());
    }
}
