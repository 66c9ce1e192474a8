/*
 * Loads one language column from a tab-separated text resource into a key-to-string dictionary and
 * answers lookups from it. InitMe takes the language from the saved player data, so MyDataManager
 * must have loaded first, and falls back to EN when none is saved. SetLanguage also saves the
 * choice, while RefreshLanguage only reloads the strings.
 */
using UnityEngine;
using System.Collections.Generic;

public class MyLocalizedStrings : MonoBehaviour {

	public static MyLocalizedStrings current;

	public string selectedLanguage;
	TextAsset localizedStringsFile;
	string localizedStringsFileName="LocalizedStrings";
	

	Dictionary<string,string> StringsData = new Dictionary<string,string>();

	void Awake(){
		current=this;

	}

	public void InitMe(){

		if(MyDataManager.playerData.appLanguage!=null){
			selectedLanguage=MyDataManager.playerData.appLanguage;
		}else{
			Debug.Log("is first run!!");
			selectedLanguage="EN";

		}

		

		loadLanguagesFile();
	}



	public void SetLanguage(string language){
		
		this.selectedLanguage=language;
		MyDataManager.playerData.appLanguage=language;
		MyDataManager.current.SavePlayerData();

		loadLanguagesFile();
	}



	public string getSystemLanguage(){
		Debug.Log("LOCALIZATION_ SYSTEMLANGUAGE: "+Application.systemLanguage);

		switch (Application.systemLanguage.ToString()) {
					case "Italian":
							Debug.Log("LOCALIZATION_ DEFAULT LANGUAGE SET TO: Italian");

							return "IT";
		default:
							Debug.Log("LOCALIZATION_ DEFAULT LANGUAGE SET TO: English");
							return "EN";
			}





	}

	public void RefreshLanguage(string language){
		
		this.selectedLanguage=language;


		loadLanguagesFile();
	}




	
	void loadLanguagesFile(){


		try{
			localizedStringsFile=Resources.Load(localizedStringsFileName) as TextAsset;
		}catch{
			Debug.Log("localizedStringsFileName NULLLLLLLL!!!!!!!!! ");
		}

		if(localizedStringsFile!=null){
			Debug.Log("localizedStringsFile LOADED!!!!!!!!! ");
			
			string[] lines=localizedStringsFile.text.Split('\r','\n');		
			string[] Languages=lines[0].Split('\t');

			
			// Stays 1, the first language column, when the selected code is not in the header.
			int SelectedLanguageIndex=1;
			
			for(int i=1; i<Languages.Length; i++){
				if(Languages[i].Trim()==selectedLanguage.Trim()){
					
					SelectedLanguageIndex=i;
					break;
				}					
			}
			
			
			
			Debug.Log("localizedStrings Language Index: "+SelectedLanguageIndex);	
			for(int i=1; i<lines.Length;i++){
				
				if(lines[i].Trim()!=string.Empty){
					
					string[] splittedString=lines[i].Split('\t');

					// Rows too short for the selected column are skipped, and a later duplicate
					// key overwrites an earlier one. The dictionary is not cleared, so a key whose
					// row lacks the new column keeps its previous value. Literal \n sequences
					// become real newlines.
					if(splittedString.Length>SelectedLanguageIndex)
						StringsData[splittedString[0]]=splittedString[SelectedLanguageIndex].Replace(@"\n","\n");
				}
				
			}
			
			
		}else{
			Debug.Log("localizedStringsFile NULL!!!!!!!!! ");
		}
		



	}
	
	public string GetLocalizedString(string messageString){
		
		
		try{
			// A missing key throws, and the catch turns that into an empty string.
			return StringsData[messageString];
		}catch{
			Debug.Log("LocalizedStrings, Chiave non trovata: "+messageString);
			return string.Empty;
		}
	}
	

}
