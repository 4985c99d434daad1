/*
 * Loads tutorial and hint data from bundled JSON text assets with Json.NET.
 */
using Newtonsoft.Json;
using UnityEngine;

public class TutorialDataFactory
{
	public static readonly string EditorTutorialFilePath = "Assets/Bundles Source/Tutorial/tutorialData.txt";
	public static readonly string EditorHintDataFilePath = "Assets/Bundles Source/Tutorial/hint_data.txt";
	
	public static TutorialData GetTutorialData()
	{
		TutorialData tutorialData;

		TextAsset textAsset = BundleManager.LoadTutorialData("tutorialData");
		
		// A missing asset yields an empty TutorialData instead of null, so callers always get an
		// object.
		if (!textAsset)
		{
			tutorialData = new TutorialData();
		}
		else
		{
			tutorialData = JsonConvert.DeserializeObject<TutorialData>(textAsset.ToString());
    	}
		
		return tutorialData;
	}

	public static HintData GetHintData()
	{
		TextAsset textAsset = BundleManager.LoadTutorialData("hint_data");

		if (!textAsset)
		{
			return new HintData();
		}

		HintData hintData = JsonConvert.DeserializeObject<HintData>(textAsset.text);

		return hintData;
	}
}
