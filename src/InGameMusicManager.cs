using UnityEngine;

public class InGameMusicManager : MonoBehaviour
{
    public static InGameMusicManager current;
    AudioSource CurrentClip;
    AudioSource NextClip;
    public AudioSource[] audioSourceArray;
    public AudioClip[] audioClipArray;

    int nextClip;
    double nextStartTime;
    double pauseStartTime;
    int toggle;

    double CurrentClipDuration;
    bool isPlayingMusic;

    int nextClipIndex;


    private void Awake()
    {
        current = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (!isPlayingMusic)
        {
            return;
        }

        // The next clip is queued once the DSP clock is within one second of the planned start, so
        // PlayScheduled always gets a start time still in the future.
        if (AudioSettings.dspTime > nextStartTime - 1f)
        {
            nextClip = ChoseClipToPlay();
            AudioClip ac = audioClipArray[nextClip];
            
            audioSourceArray[toggle].clip = ac;
            // Two sources alternate through toggle, so the next clip is queued on the idle source
            // while the other one plays.
            audioSourceArray[toggle].PlayScheduled(nextStartTime);
            // Duration in seconds is samples divided by sample rate; e.g. 1,323,000 samples at
            // 44,100 Hz is 30 seconds.
            double dur = (double)ac.samples / ac.frequency;

            nextStartTime = nextStartTime + dur;
            toggle = 1 - toggle;

        }
    }



    public void StartMusic()
    {
        AudioListener.pause = false;
        //enable auto play
        isPlayingMusic = true;
        //create schedule in current time
        nextStartTime = AudioSettings.dspTime + 0.2f;
        nextClip = ChoseClipToPlay();
        AudioClip ac = audioClipArray[nextClip];



        audioSourceArray[toggle].clip = ac;
        
        audioSourceArray[toggle].PlayScheduled(nextStartTime);

        
        CurrentClipDuration = (double)ac.samples / ac.frequency;
        

        //set desired schedule a the actual clip duration
        nextStartTime = nextStartTime + CurrentClipDuration;
        toggle = 1 - toggle;
        // Queues the second clip at once, so both sources hold a clip before Update starts
        // chaining more.
        ScheduleNext();


    }

    void ScheduleNext()
    {
        nextClip = ChoseClipToPlay();
        AudioClip ac = audioClipArray[nextClip];



        audioSourceArray[toggle].clip = ac;

        audioSourceArray[toggle].PlayScheduled(nextStartTime);


        CurrentClipDuration = (double)ac.samples / ac.frequency;


        //set desired schedule a the actual clip duration
        nextStartTime = nextStartTime + CurrentClipDuration;
        toggle = 1 - toggle;

    }

    int ChoseClipToPlay()
    {
        // The int overload excludes the upper bound, so this picks any index from 0 to Length - 1.
        return UnityEngine.Random.Range(0, audioClipArray.Length);
    }



    public void PauseMusic()
    {


        isPlayingMusic = false;
        pauseStartTime = AudioSettings.dspTime;

        // Pausing the listener stops all audio that does not ignore listener pause, including the
        // scheduled music.
        AudioListener.pause = true;
    }

    public void UnPauseMusic()
    {
        isPlayingMusic = true;
        // The DSP clock ran on during the pause, so the next start moves on by the time paused.
        nextStartTime += AudioSettings.dspTime - pauseStartTime;
        
        AudioListener.pause = false;
    }

    public void StopMusic()
    {
        

        //stop the scheduled things
        isPlayingMusic = false;
        //ALL HERE
        foreach (AudioSource aud in audioSourceArray)
        {
            aud.Stop();

        }

        AudioListener.pause = false;
    }

  

    void ResetMusic()
    {
        StopMusic();
    }



    private void OnDisable()
    {
        // Clears the global listener pause so other scenes are not left silent.
        AudioListener.pause = false; //SO IT DOESN't GET MUTED UNKLESS WE ACTUALLY CHOOSE TO MUTE IT
    }
}
