/*
 * Persistent runner for TimeCounters added from anywhere through AddTimeCounter. The list is
 * static, so counters can be added before this object's Start. Each frame, Update advances every
 * counter by Time.deltaTime, ignoring GameState.IsPause. A counter is dropped once it goes from
 * running to complete within a frame.
 */
using System.Collections.Generic;
using UnityEngine;

public class TimeCounterController : MonoBehaviour {
    private static TimeCounterController me = null;
    private static List<TimeCounter> timeCounterList = new List<TimeCounter>();

    void Start()
    {
        me = this;

        DontDestroyOnLoad(this.gameObject);
    }

    void Update()
    {
        // lock is re-entrant on the same thread, so a completion callback that calls
        // AddTimeCounter during this loop does not block.
        lock (timeCounterList)
        {
            List<TimeCounter> timeCounterCompleteList = new List<TimeCounter>();
            // A copy is enumerated, so a callback may add counters. Completed counters are removed
            // after the loop; one that was never started is kept until it runs.
            foreach (var timeCounter in timeCounterList.ToArray())
            {
                bool isRunning = !timeCounter.IsComplete;
                timeCounter.Logic(Time.deltaTime);
                if (isRunning && timeCounter.IsComplete)
                {
                    Debug.Log("complete");
                    timeCounterCompleteList.Add(timeCounter);
                }
            }

            foreach (var timeCounter in timeCounterCompleteList)
            {
                timeCounterList.Remove(timeCounter);
            }
        }
    }

    public static void AddTimeCounter(TimeCounter timeCounter, bool isAutoStart)
    {
        lock (timeCounterList)
        {
            timeCounterList.Add(timeCounter);
            if (isAutoStart)
            {
                timeCounter.Start();
            }
        }
    }
}
