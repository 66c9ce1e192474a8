/*
 * Shows the player's rank in a text field, counting up from 0 to the value read from the rank
 * manager over about one second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerRankingController : MonoBehaviour {



    
	
	int playerRank ;
	
	[SerializeField] TMPro.TextMeshProUGUI TMP_PlayerRankNumber;
	
	
    void Start () {
		
		TMP_PlayerRankNumber.text="0";
		
		
		// The rank is read half a second after Start, and until then the text shows 0.
		Invoke("SetPlayerRank",0.5f);
		
		
	}
    void SetPlayerRank()
    {
        playerRank = PlayerRankingSystemManager.current.GetPlayerRank();
        StartCoroutine(SetPlayerRankActions());

    }



    IEnumerator SetPlayerRankActions()
    {

        float RankTextAnimationsTime = 1;


        int remainingRank = playerRank;
        float interval = 0.066f;



        float RankStepPerSecond = remainingRank / RankTextAnimationsTime;
        // This is the step per tick, at least 1: for rank 300, 0.066 * 300 = 19.8, so the text
        // rises by 19 about every 0.066 s.
        int deltaRank = interval * RankStepPerSecond > 1 ? (int)(interval * RankStepPerSecond) : 1;

        while (remainingRank >= 0)
        {
            remainingRank = remainingRank - deltaRank;
            yield return new WaitForSeconds(interval);
            TMP_PlayerRankNumber.text = (playerRank - remainingRank).ToString();
        }

        // The loop ends once the count passes the rank, so the exact value is written last.
        TMP_PlayerRankNumber.text = playerRank.ToString();

        yield return null;

    }

}
