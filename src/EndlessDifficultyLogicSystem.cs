/*
 * Hands out indices into a generative-settings list for endless play, each drawn at random from a
 * window that moves forward as the session rank rises. InitGameSession must run first: it stores
 * the list size, restart index and chunk step, resets the counters and sets up rank 0. Once a
 * window has served more than CurrentSetGenSettingsDuration indices, DecideSessionRank computes
 * the next window. When a window grows past half the list, play switches to a long-lived window
 * running from the restart index to the end.
 */
using UnityEngine;

public class EndlessDifficultyLogicSystem : MonoBehaviour
{
	int TotalSettingsInList;
	int EndlessRestartIndex;

	int RangeChunkStep = 3;
	int RangeLenght = 3 ;
		
	int SessionRank = 0;

	int internalPlayerRank;

	int AbsoluteGenerativeSettingsIndexesGivenForCurrentSession;
	int StartOffset;
	
	int NumberOfIndexesToGiveBeforeNextSettings = 5;
	int CurrentChunk		;
	int CurrentLoopIndex ;
	int RankLoopOffset;
	int CurrentSetGenSettingsIndex;
	int CurrentSetGenSettingsDuration = 5;
	int NextSettingsIndexToReturn;

	int LastGivenIndex = -1;

	public void InitGameSession (int GenerativeSettingsListCount, int endlessRestartIndex, int EndlessChunkStep)
	{
		Debug.Log("EndlessDifficultyLogicSystem InitGameSession - GenerativeSettingsListCount:" + GenerativeSettingsListCount.ToString() );
		
		TotalSettingsInList = GenerativeSettingsListCount;
		EndlessRestartIndex = endlessRestartIndex;
		
		RangeChunkStep = EndlessChunkStep;
		
		CurrentChunk = RangeChunkStep;
		CurrentLoopIndex = 0;
		RankLoopOffset = 0;
		CurrentSetGenSettingsIndex = 0;

		AbsoluteGenerativeSettingsIndexesGivenForCurrentSession = 0;

		LastGivenIndex = -1;
		
		SessionRank = 0;
		DecideSessionRank();
	}

	public int GetNextGenerativeSettingsIndex()
	{
        // The integer Random.Range excludes its upper bound, so the result lies in [StartOffset,
        // StartOffset + RangeLenght - 1].
        NextSettingsIndexToReturn = Random.Range(StartOffset, StartOffset + RangeLenght);
		
		CurrentSetGenSettingsIndex ++;

		AbsoluteGenerativeSettingsIndexesGivenForCurrentSession ++;

		CheckLastGivenIndex();
		
		// The counter starts at 0 after each rank change. With a duration of 2, the third call
		// triggers the next rank, so a window serves 3 indices; with a duration of 100 it serves
		// 101.
		if (CurrentSetGenSettingsIndex > CurrentSetGenSettingsDuration)
		{
			DecideSessionRank();
		}
		
		return NextSettingsIndexToReturn;
	}

	void CheckLastGivenIndex ()
	{
		// Avoids repeating the previous index by stepping down from the window's top value and up
		// otherwise, then clamping to the last list index.
		if (NextSettingsIndexToReturn == LastGivenIndex)
		{
			if (NextSettingsIndexToReturn == (StartOffset + RangeLenght - 1) )
			{
				NextSettingsIndexToReturn -= 1;
			}
			else
			{
				NextSettingsIndexToReturn += 1;
			}

			if (NextSettingsIndexToReturn > TotalSettingsInList - 1)
			{
				NextSettingsIndexToReturn = TotalSettingsInList - 1;
			}
		}
		
		LastGivenIndex = NextSettingsIndexToReturn;
	}

	void SetStartSettings ()
	{
		
	}
	
	void SetNextSettings ()
	{
		CurrentSetGenSettingsIndex = 0;
	}

	void DecideSessionRank ()
	{
		SetSessionRankSetup(SessionRank);
		
	///Reset Generative Settings Index Count
		CurrentSetGenSettingsIndex = 0;
		
		SessionRank ++;
	}

	void SetSessionRankSetup(int Rank)
	{
		// Worked example with 30 entries, chunk 3 and no loops: rank 0 gives start 1 and length 3
		// (indices 1 to 3), and rank 1 gives start 4 (indices 4 to 6). Index 0 is not drawn from
		// these windows.
		StartOffset = (CurrentChunk + CurrentLoopIndex) * (Rank - RankLoopOffset) + 1;
		RangeLenght = CurrentChunk + CurrentLoopIndex;
		
		CurrentSetGenSettingsDuration = 2;
		
		// At rank 9 with 30 entries, start 28 is at least 27, so the loop index becomes 1 and the
		// offset becomes 9. Rank 10 then gives start (3+1)*(10-9)+1 = 5 and length 4, restarting
		// near the beginning with a wider window.
		if (StartOffset >= (TotalSettingsInList -RangeLenght) )
		{
			CurrentLoopIndex ++;
			RankLoopOffset = Rank;
		}

		// This uses integer division, so with 30 entries the switch happens once the length
		// reaches 16.
		if (RangeLenght > TotalSettingsInList/2)
		{
			StartOffset = EndlessRestartIndex;
			RangeLenght = TotalSettingsInList - EndlessRestartIndex;
			CurrentSetGenSettingsDuration = 100;
		}
		
		// At rank 9 with 30 entries, 28+3 exceeds 30, so the length becomes 30-28-1 = 1.
		if ( (RangeLenght + StartOffset) > TotalSettingsInList)
		{
			
		/// Manage in case of a start settings offset > LevelTotal lenght
			if (StartOffset >= TotalSettingsInList)
			{
				StartOffset = TotalSettingsInList - RangeChunkStep;
			}
			if (StartOffset <= 0 )
			{
				StartOffset = 1;
			}
			
			RangeLenght = TotalSettingsInList - StartOffset - 1;
		}
		
		Debug.LogWarning("SessionLogicSettings: Rank:" + Rank.ToString() + " StartOffset:" + StartOffset.ToString() + " RangeLength:" + RangeLenght.ToString() );
	}

}
