/*
 * Holds the tutorial script as a map from sequence id to one sequence step, deserialized by
 * Json.NET. Each step carries its text ids, the next step and save point, camera, building and dig
 * settings, timing and audio. IsHint tells hint-type steps apart from the others.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;

public class TutorialData
{
	public Dictionary<TutorialSequenceID, TutorialSequence> TutorialSequences = new Dictionary<TutorialSequenceID, TutorialSequence>();
	
	public class TutorialSequence
	{
		public const UIAnchor.Side c_DEFAULT_ARROW_ANCHOR_TO_OVERRIDE = UIAnchor.Side.Center;
		
		public string[]				stringIDs;
		public TutorialType			tutorialType;
		public TutorialSequenceID	nextTutorialSequence;
		public TutorialSequenceID	sequenceSavePoint;
		public TutorialSaveType		saveType;
		public bool					startMiniTutorial;
		public bool					markMiniTutorialComplete;
		public bool					deselectBuilding;
		public bool					pauseCombat;
		public bool					transitionSequence;
		public bool					showBackground;
		public uint					whichCharacter;
		public uint 				whichImage;
		public string 				buildingType;

		/// <summary>
		/// Replace makes Json.NET assign a new value from the JSON instead of filling the existing
		/// default, and the field keeps (-1, -1) when the JSON omits it.
		/// </summary>
		[JsonPropertyAttribute(ObjectCreationHandling = ObjectCreationHandling.Replace)]
		public IntVector2			cameraPosition = new IntVector2(-1, -1);
		public float				cameraHeight = 10.0f;
		public float				cameraRate = 1.0f;
		public int					buildingTier;
		public int					armySize;
		public IntVector2[] 		diggableTiles;
		public int					digTimeOverride;

		[JsonPropertyAttribute(ObjectCreationHandling = ObjectCreationHandling.Replace)]
		public IntVector2			buildTile;

		public MoveCameraTo			moveCameraTo;
		public PointAtGameObjectType	pointAtType;
		public float				delaySeconds;
		public float				autoAdvanceAfterSeconds;
		public float				pulseInterval = 2f;
		/// <summary>
		/// Steps that give no anchor use Center from c_DEFAULT_ARROW_ANCHOR_TO_OVERRIDE.
		/// </summary>
		public UIAnchor.Side		arrowAnchorToOverride = c_DEFAULT_ARROW_ANCHOR_TO_OVERRIDE;
		public string				startAudioEvent;
		public string				endAudioEvent;
		public float				pinchToZoomHeight;
		public int					minAccountAgeInDays;

		public bool IsHint()
		{
			// Exactly these nine tutorial types count as hints; IsHint returns false for every
			// other type.
			return tutorialType == TutorialType.Hint || 
				   tutorialType == TutorialType.DailyRaidHint ||
				   tutorialType == TutorialType.TournamentStartHint ||
                   tutorialType == TutorialType.TournamentClosedHint ||
				   tutorialType == TutorialType.LeagueHint ||
				   tutorialType == TutorialType.FirstBuildingHint ||
				   tutorialType == TutorialType.ConsumedBuildingHint ||
                   tutorialType == TutorialType.HintCameraMove ||
                   tutorialType == TutorialType.HintFormConfirmation;
		}
	}
}
