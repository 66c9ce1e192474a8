/*
 * Keeps the game's saved state in static objects and stores each object in its own binary file
 * under Application.persistentDataPath. InitMe builds the file paths and then loads every object
 * in a fixed order. Each loader deserializes its file through LoadData; when the file is missing
 * or empty, the loader keeps the in-memory defaults and writes them out. Helpers such as
 * AddHighScore, UpdatePlanetStat and AddHyperChallengeSession change the shared static data and
 * then rewrite that whole file. The Serializable classes below define what each file contains.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Collections.Generic;
using UnityEngine;


public class MyDataManager : MonoBehaviour {

	/// <summary>
	/// Set in Awake. Other components call the save methods through it, but they reach the data
	/// itself through the static fields.
	/// </summary>
	public static MyDataManager current;

	/// <summary>
	/// These static instances start as defaults so the game has usable values before loading. A
	/// loader replaces one only when its file yields data.
	/// </summary>
	public static PlayerData playerData=new PlayerData();
	public static PlayerResources playerResources=new PlayerResources();
	public static HighScore highScore=new HighScore();
	public static PlanetsStatsList planetsStatsList=new PlanetsStatsList();
	public static UnlockedContentList unlockedContentList=new UnlockedContentList();
	public static NewContentsAvailableList newContentsAvailableList=new NewContentsAvailableList();
	public static HyperChallengeTrackedParamsList hyperChallengeTrackedParamsList=new HyperChallengeTrackedParamsList();


	/// <summary>
	/// These paths stay empty until InitMe fills them, so every Save or Load call must come after
	/// InitMe.
	/// </summary>
	string PlayerDataFile="";
	string PlayerResourcesDataFile="";
	string HighScoreDataFile="";
	string PlanetsStatsDataFile="";
	string UnlockedContentListFile="";
	string NewAvailableContentsListFile="";
	string HyperChallengeTrackedParamsListFile="";


	void Awake(){
		current=this;
		Debug.Log("FILE PATH: "+Application.persistentDataPath);
	}

	public void InitMe(){
		// Set before the first load, so it is already in effect when BinaryFormatter first runs.
		Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER", "yes");

		PlayerDataFile=Application.persistentDataPath+"/PlayerData.dat";
		UnlockedContentListFile=Application.persistentDataPath+"/UnlockedContentListFile.dat";
		PlayerResourcesDataFile=Application.persistentDataPath+"/PlayerResourcesData.dat";
		HighScoreDataFile=Application.persistentDataPath+"/HighScoreData.dat";
		PlanetsStatsDataFile=Application.persistentDataPath+"/PlanetsStatsData.dat";
		NewAvailableContentsListFile=Application.persistentDataPath+"/NewAvailableContentsData.dat";
		HyperChallengeTrackedParamsListFile=Application.persistentDataPath+"/HyperChallengeTrackedParamsListData.dat";

		// LoadUnlockedContentListData may call ArcadeLockedContentsManager.current, so that
		// component must have run its Awake before InitMe is called.
		LoadPlayerData();
		LoadUnlockedContentListData();
		LoadPlayerResources();
		LoadHighScore();		
		LoadPlanetsStats();
		LoadNewContentsAvailableList();		
		LoadHyperChallengeListData();

	}


	/// <summary>
	/// Returns the deserialized object, or default(T), which is null for these classes, when the
	/// file is missing or zero bytes long. The obj argument only fixes T and is overwritten on
	/// success. If deserializing throws, the finally block still closes the stream and the
	/// exception then reaches the caller.
	/// </summary>
	T LoadData<T>(T obj, string filePath){


		if (File.Exists(filePath)){
			

			FileInfo fileInfo = new FileInfo(filePath);
			if (fileInfo.Length == 0){ return default(T); // file is empty

			}else{

				BinaryFormatter bf =new BinaryFormatter();
				FileStream file=File.Open(filePath, FileMode.Open);
				try{
					obj=(T) bf.Deserialize(file);
				}finally{
					file.Close();
				}

				Debug.Log("filePath FILE LOADED: "+filePath);	
				return obj;
			}

		}else{
			Debug.Log("filePath FILE NOT FOUND: "+filePath+" creating the default one");	

			return default(T);
		}

	}


	/// <summary>
	/// File.Create truncates any existing file, so every save rewrites the whole object graph.
	/// </summary>
	void SaveData<T>(T obj, string filePath){


		BinaryFormatter bf =new BinaryFormatter();
		FileStream file=File.Create(filePath);
		bf.Serialize(file,obj);
		file.Close();
	}



	public void SavePlayerData(){
		SaveData(playerData,PlayerDataFile);
	}

	public void LoadPlayerData(){

		var loadedPlayerData=LoadData(playerData,PlayerDataFile);

		// Null means there was no usable file, so the current defaults are saved and the file
		// exists on the next run. The other Load methods follow the same pattern.
		if(loadedPlayerData!=null){
			playerData=loadedPlayerData;
		}else{
			SavePlayerData();
		}
	}	



	public void SavePlayerResources(){
		SaveData(playerResources,PlayerResourcesDataFile);
	}

	public void LoadPlayerResources(){

		var loadedPlayerResources=LoadData(playerResources,PlayerResourcesDataFile);

		if(loadedPlayerResources!=null){
			playerResources=loadedPlayerResources;
		}else{			
			SavePlayerResources();
		}
	}	



	/// <summary>
	/// Appends without checking for duplicates or trimming the list, then rewrites the full list.
	/// </summary>
	public void AddHighScore (ActualScore score){	
		highScore.HighScoreList.Add(score);
		SaveHighscore();
	}


	public void SaveHighscore(){
		SaveData(highScore,HighScoreDataFile);
	}

	public void LoadHighScore(){

		var loadedHighScore=LoadData(highScore,HighScoreDataFile);

		if(loadedHighScore!=null){
			highScore=loadedHighScore;
			Debug.Log("HighScoreDataFile loaded!");
		}else{			
			SaveHighscore();
		}
	}	



	/// <summary>
	/// Items are keyed by PlanetName plus LevelNumber, and a match is replaced whole rather than
	/// merged. For example, if the list holds Mars level 2 with 5 deaths and the argument is Mars
	/// level 2 with 1 death, the stored entry ends up with 1 death. When nothing matches, the item
	/// is appended.
	/// </summary>
	public void UpdatePlanetStat(PlanetStatItem score){	

		PlanetStatItem statItem=null;
		bool foundIt=false;

		foreach(PlanetStatItem ps_item in planetsStatsList.StatsList){
			if((ps_item.PlanetName==score.PlanetName) && (ps_item.LevelNumber==score.LevelNumber)){
				statItem=ps_item;
				foundIt=true;
				break;
			}
		}

		if(foundIt){
			planetsStatsList.StatsList[planetsStatsList.StatsList.IndexOf(statItem)]=score;
		}else{
			planetsStatsList.StatsList.Add(score);
		}
		SavePlanetsStats();
	}


	public void SavePlanetsStats(){
		SaveData(planetsStatsList,PlanetsStatsDataFile);
	}

	public void LoadPlanetsStats(){

		var loadedPlanetsStatsList=LoadData(planetsStatsList,PlanetsStatsDataFile);

		if(loadedPlanetsStatsList!=null){
			planetsStatsList=loadedPlanetsStatsList;
			Debug.Log("PlanetsStatsList loaded!");	

			foreach(PlanetStatItem ps_item in planetsStatsList.StatsList){
			}

		}else{			
			SavePlanetsStats();
		}
	}	


	public void SaveUnlockedContentListData(){
		SaveData(unlockedContentList,UnlockedContentListFile);
	}

	public void LoadUnlockedContentListData(){

		var loadedUnlockedContentList=LoadData(unlockedContentList,UnlockedContentListFile);

		if(loadedUnlockedContentList!=null){
			unlockedContentList=loadedUnlockedContentList;
		}else{
			
			// With no saved list, first-run unlocking is handed to ArcadeLockedContentsManager.
			// The save below runs in both branches, so the file is written whether it was loaded
			// or not.
			ArcadeLockedContentsManager.current.UnlockContentsAtFirstRun();
		}

		SaveUnlockedContentListData();
	}	

	/// <summary>
	/// Returns the first stored array whose element 0 equals code, or null when none matches.
	/// </summary>
	public string[] GetUnlockedContentItemInfo(string code){
		foreach(string[] contentItem in unlockedContentList.contentList){

			if(contentItem[0]==code){
				
				
				return contentItem;
			}
		}
		return null;
	}








	public void SaveNewContentsAvailableList(){
		SaveData(newContentsAvailableList,NewAvailableContentsListFile);
	}

	public void LoadNewContentsAvailableList(){

		var loadedNewContentsAvailableList=LoadData(newContentsAvailableList,NewAvailableContentsListFile);

		if(loadedNewContentsAvailableList!=null){
			newContentsAvailableList=loadedNewContentsAvailableList;
			
			foreach(ContentAvailableItem newContentAvailable in newContentsAvailableList.contentList){
				Debug.Log("ContentAvailableItem: "+newContentAvailable.type+"@"+newContentAvailable.IDArray[0]+"_"+newContentAvailable.IDArray+" Params"+newContentAvailable.Content_Params+" Reason:"+newContentAvailable.Reason);

			}
		}else{
			
			SaveNewContentsAvailableList();
		}
	}	







	public void AddHyperChallengeSession(HyperChallengeTrackedParamsSession session){	
		hyperChallengeTrackedParamsList.SessionsList.Add(session);
		SaveHyperChallengeListData();
	}

	/// <summary>
	/// Replaces the list with a new empty one and saves it, so the file no longer holds the old
	/// sessions.
	/// </summary>
	public void ClearHyperChallengeSessions(){
		hyperChallengeTrackedParamsList=new HyperChallengeTrackedParamsList();
		SaveHyperChallengeListData();
	}

	public void SaveHyperChallengeListData(){
		SaveData(hyperChallengeTrackedParamsList,HyperChallengeTrackedParamsListFile);
	}

	public void LoadHyperChallengeListData(){

		var loadedHyperChallengeTrackedParamsList=LoadData(hyperChallengeTrackedParamsList,HyperChallengeTrackedParamsListFile);

		if(loadedHyperChallengeTrackedParamsList!=null){
			hyperChallengeTrackedParamsList=loadedHyperChallengeTrackedParamsList;
			Debug.Log("HyperChallengeTrackedParamsListFile loaded!");
		}else{			
			SaveHyperChallengeListData();
		}
	}	




}


[Serializable]
public class PlayerData{

	/// <summary>
	/// Null on first run. MyLocalizedStrings treats null as the signal to fall back to EN.
	/// </summary>
	public string appLanguage;

	public bool ActivateMusic=true;
	public bool ActivateSFX=true;
	public string DeviceOrientation="Portrait";

	public bool isProVersion=false;
	public bool canUnlockAllLevels=false;

	public bool ShowTutorial=false;
	public bool ShowSkipButton=false;
	public bool AutoAudioGuide=true;
	public bool HapticFeedback=true;

	public int ActualUserLevel=1;

	public int AvatarSlotSelected;
	public int PlanetSlotSelected;

	public string AvatarSelectedStringID=string.Empty;

	public int DifficultyLevel;

	public QualitySetUp ActualQualitySetup;


}

[Serializable]
public class PlayerResources{

	//resource 0
	int Resource_0=0;
	/// <summary>
	/// Resource_0 and Absolute_Resource_0 are private, but BinaryFormatter still serializes them.
	/// They change only through UpdateResource_0.
	/// </summary>
	int Absolute_Resource_0=0;
	public int Resource_1=0;
	public int Resource_2=0;
	public int Resource_3=0;

	public int gems=0;
	public int coins=0;
	public int Revive=0;

	/// <summary>
	/// Any amount moves Resource_0, but only gains add to Absolute_Resource_0. For example, +10,
	/// then -4, then +3 gives Resource_0 = 9 and Absolute_Resource_0 = 13. Each gain also notifies
	/// PlayerRankingSystemManager.current, which must be set.
	/// </summary>
	public void UpdateResource_0(int amount){
		this.Resource_0+=amount;
		if(amount>0){
			Absolute_Resource_0+=amount;
			PlayerRankingSystemManager.current.AbsoluteResource0_hasCanged();
		}
	}

	
	public int GetResource_0(){
		return Resource_0;
	}

	public int GetAbsoluteResorce_0(){
		return Absolute_Resource_0;;
	}



	

}

[Serializable]
public class HighScore {

	public List<ActualScore> HighScoreList=new List<ActualScore>();

}

[Serializable]
public class ActualScore{

	public string ScoreGroupStringID;
	public int EndlessSectors=0;
	public int MaxCombo=0;
	public int score;
	public TimeSpan levelTime;
	public string PlanetName;
	public int LevelNumber;
	public DateTime startingTime;
	public int gemsCollected;
	public float percentComplete;
	public int levelStars;
	public GameMode gameMode;
	public double distance=0;
	public int DifficultyLevel;
}

[Serializable]
public class PlanetsStatsList {

	public List<PlanetStatItem> StatsList=new List<PlanetStatItem>();

}

[Serializable]
public class PlanetStatItem{

	public string PlanetName;
	public int LevelNumber;
	public int NumberOfDeaths=0;
	public TimeSpan TotalTimePlayed;	
	public int StarsCollected=0;
}

[Serializable]
public class UnlockedContentList{
	/// <summary>
	/// GetUnlockedContentItemInfo looks up each entry by its element 0.
	/// </summary>
	public List<string[]> contentList=new List<string[]>();
}

[Serializable]
public class NewContentsAvailableList{
	public List<ContentAvailableItem> contentList=new List<ContentAvailableItem>();
}

[Serializable]
public class ContentAvailableItem{
	public ContentAvailableType type;
	public int[] IDArray;
	public string Content_Params;
	public ContentAvailabilityReason Reason;
}

[Serializable]
public class ContentListCache{
	public bool isValid;
}

[Serializable]
public class HyperChallengeTrackedParamsList {

	public List<HyperChallengeTrackedParamsSession> SessionsList=new List<HyperChallengeTrackedParamsSession>();

}

[Serializable]
public class HyperChallengeTrackedParamsSession{

	public string GameModeStringID;
	public GameMode gameMode;
	public int Level=-1;
	public bool isTemporarySession=false;
	public List<HyperChallengeTrackedParamItem> TrackedParamsList=new List<HyperChallengeTrackedParamItem>();
}

[Serializable]
public class HyperChallengeTrackedParamItem{
	public HyperChallengeTrackedParameter TrackedParameter;
	public int Value;
}
