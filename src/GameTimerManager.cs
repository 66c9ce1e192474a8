/*
 * Measures play time as a TimeSpan that grows by Time.unscaledDeltaTime each frame while running,
 * so timeScale changes do not slow it. StartTimer resumes counting from the checkpoint stored by
 * SetCheckpointTimeStart, and ResetTimer clears both the elapsed time and that checkpoint.
 */
using UnityEngine;
using System;
public class GameTimerManager : MonoBehaviour
{
    public static GameTimerManager current;
    DateTime StartTime, EndTime;
    TimeSpan ElapsedTime,LastCheckPointTime;
    bool isRunning;
    void Awake()
    {
        current = this;
     
    }
    // Update is called once per frame
    void Update()
    {
        if (isRunning)
        {
            UpdateTimer();
        }
    }
    


    public TimeSpan GetTime()
    {
        return ElapsedTime;
    }
    public void UpdateTimer()
    {
        ElapsedTime += TimeSpan.FromSeconds(Time.unscaledDeltaTime);
    }
    public void ResetTimer()
    {
        ElapsedTime = TimeSpan.Zero;
        LastCheckPointTime = TimeSpan.Zero;
        isRunning = false;
    }
    public void StartTimer()
    {
        StartTime = DateTime.UtcNow;
        // Any earlier elapsed time is dropped; call SetCheckpointTimeStart first to carry time
        // over, otherwise counting starts from zero.
        ElapsedTime = LastCheckPointTime;
        isRunning = true;
    }
    public void PauseTimer()
    {

        isRunning = false;
    }
    public void StopTimer()
    {
        
        isRunning = false;
    }
    public void ResumeTimer()
    {
        isRunning = true;
    }
    public void SetCheckpointTimeStart(TimeSpan CheckPointTime)
    {
        LastCheckPointTime = CheckPointTime;
    }
}
