/*
 * Turns one level run's results into an integer score by adding a gem term and a speed term, then
 * scaling by distance, completion fraction and a tenth of the star multiplier.
 */
using UnityEngine;

public class AsteringsScoreManagerInterface : MonoBehaviour {

	public static AsteringsScoreManagerInterface current;

	public ActualScore LevelRecord;




    void Awake()
    {
        current = this;
    }

    public int GetScore(System.TimeSpan levelTime, int GemsCollected, int StarsMultiplier, float percentComplete, double distanceDone, int MaxGemsInLevel)
    {

        Debug.LogWarning("GemsCollected:" + GemsCollected + " percentComplete:"+ percentComplete + " distanceDone:"+distanceDone);

        float gemsScoreFactor=0;


        if (MaxGemsInLevel > 0)
        {
            // Gem ratio times gem count times 0.7: 10 of 20 gems gives 0.5 * 10 * 0.7 = 3.5, and a
            // level with no gems scores zero here.
            gemsScoreFactor= ((float)GemsCollected / MaxGemsInLevel) * GemsCollected * 0.7f;
        }
        else
        {
            gemsScoreFactor = 0;
        }




        float levelSpeedFactor;


        // Speed only counts for a finished run.
        if (percentComplete < 100)
        {
            levelSpeedFactor = 0;
        }
        else
        {
            levelSpeedFactor = (float)(distanceDone / levelTime.TotalMilliseconds) * 10000 * 100;
        }



        // Example: gem term 3.5, speed 0, distance 200, 50% complete and multiplier 10 give 3.5 *
        // 200 * 0.5 * 1 = 350.
        int score = (int)((gemsScoreFactor+levelSpeedFactor) * distanceDone * (percentComplete / 100) * (StarsMultiplier * 0.1f));


      

        Debug.Log("GetScore:" + score + " gemsScoreFactor:" + gemsScoreFactor+ " levelSpeedFactor:"+ levelSpeedFactor);




        return score;
    }

    public int GetEndlessScore()
    {

        


        return 0;

    }

}
