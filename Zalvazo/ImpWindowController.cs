/*
 * Runs the imp shop window. It spawns a 3D imp model in each slot the player owns, marks the next
 * slot as buyable and the rest as empty, and shows the slap boost time left. OnEnable switches the
 * scene ambient light to white, starts slap telemetry and builds models through UpdateControls.
 * OnDisable restores the light, stops slapping and destroys the models. Update counts the boost
 * down against SyncClock and refreshes each owned imp's job. A CreatureSpawned handler recomputes
 * the slap duration and, while the window is active, adds models for newly owned imps.
 */
using UnityEngine;
using System.Collections.Generic;

public class ImpWindowController : MonoBehaviour
{
	//instance fields exposed in inspector
	public Transform ImpsTransform;
	/// <summary>
	/// Indexed by slot from 0 to CoreData.max_imps - 1; Awake and UpdateControls expect at least
	/// that many entries.
	/// </summary>
	public UIImpStateController[] UIImps = null;
	public UILabel BoostLabel;
	public SlapImpController SlapImpControllerObj;
	public GameObject BoostIconParent;
	public UISprite BoostLabelBackground;
	public UISprite BoostIconSprite;
	public int HeaderFooterAbsoluteHeight;
	public float HeaderFooterRelativeHeight;
	public Vector2 NormalScreenDimensions;
	public UILabel MaxBoostTimeLabel;
	public UISprite ButtonBackground;
	public bool UpdateNow;
	public Camera ImpCamera;

	//static fields
	static string ImpAssetName = "UIImp";

	//instance fields
	private List<GameObject> m_impModels = new List<GameObject>();
	/// <summary>
	/// Keeps the scene's ambient light from OnEnable to OnDisable so the window's white lighting is
	/// undone on close.
	/// </summary>
	private Color m_cachedSceneAmbientLightColor;

	#region Unity Methods
	void Awake()
	{
		// Every slot starts as Buy; UpdateControls later sets each one to owned, buyable or empty.
		for (int i = 0; i < GameManager.CoreData.max_imps; i++)
			UIImps[i].SetImpState (UIImpStateController.ImpState.Buy, false);
	}

	void Start()
	{
		if (GameManager.CreatureManager != null)
			GameManager.CreatureManager.CreatureSpawned += new CreatureSpawnHandler(OnCreatureSpawned);

		// Position the Imps - pretty much the same as CityScreenUI
		ScaleImps();
	}

	void OnEnable()
	{
		m_cachedSceneAmbientLightColor = RenderSettings.ambientLight;
		RenderSettings.ambientLight = Color.white;
		
		SlapImpControllerObj.StartTelemetry();
		
		UpdateControls();
		ImpCamera.gameObject.SetActive(true);
		
		if (GameManager.CurrentPlayer != null)
		{
			GameManager.CurrentPlayer.UpdateSlapDuration();
		}
		
		UpdateMaxSlapDurationLabel();
		
		TelemetryManager.LogWindowDisplayed("Shop", "Imps", string.Empty);
	}
	
	void OnDisable()
	{
		RenderSettings.ambientLight = m_cachedSceneAmbientLightColor;
		
		SlapImpControllerObj.StopSlapping();
		DestroyImps();
		ImpCamera.gameObject.SetActive(false);
	}

	void Update()
	{
		if (GameManager.CurrentPlayer == null || GameManager.JobManager == null)
		{
			return;
		}
		
		// During the mini tutorial the window navigates back at once instead of updating.
		if (DkUtil.InMiniTutorial) {
			BackKeyController.GoBack();
			return;
		}
		
		// UpdateNow acts as a one-shot inspector toggle: it reruns ScaleImps once and then clears
		// itself.
		if (UpdateNow) {
			UpdateNow = false;
			ScaleImps();
		}
		
		// Both terms are treated as milliseconds against SyncClock.Current. Example: start 10,000
		// plus duration 60,000, with the clock at 40,000, leaves 30,000 ms, shown as 30 seconds.
		long slapSeconds = GameManager.CurrentPlayer.imp_slap_time + GameManager.CurrentPlayer.imp_slap_duration_ms;
		float slapTimeRemainingSeconds;
		if (slapSeconds > SyncClock.Current)
		{	
			slapTimeRemainingSeconds = slapSeconds - SyncClock.Current;
			slapTimeRemainingSeconds /= 1000.0f;
			SetBoostIconShowing(true);
		}
		else
		{
			slapTimeRemainingSeconds = 0;
			SetBoostIconShowing(false);
		}
		
		BoostLabel.text = StringTables.Ui["IMP_WINDOW_EFFICIENCY_TIME", DkUtil.FormatTimerTextS(slapTimeRemainingSeconds, true), DkUtil.ImpEfficiency];
		
		if (!ImpCamera.gameObject.activeSelf)
		{
			ImpCamera.gameObject.SetActive(true);
		}
		
		// Only owned slots that already hold a model get their job refreshed.
		for (int i = 0; i < GameManager.CurrentPlayer.num_imps; i++)
		{
			if (UIImps[i].Imp3DModel != null)
			{
				Job imp_job = GameManager.JobManager.GetAssignedJobByWorkerIndex(i);
				UIImps[i].UpdateJob(imp_job);
			}
		}
	}

	private bool IsCreatureImp(Creature creature)
	{
		if (creature == null || creature.Behaviors == null)
			return false;
		// A creature counts as an imp when any of its behaviors has func equal to "worker".
		return (creature.Behaviors.Exists(x => x.func.CompareTo("worker") == 0));
	}

	private void OnCreatureSpawned(Creature creature, SpawnType spawnType, bool audio, bool vfx, Building spawnAtBuilding)
	{
		if(IsCreatureImp(creature))
		{
			if(GameManager.CurrentPlayer != null)
				GameManager.CurrentPlayer.UpdateSlapDuration();
		}
		else
			return;

		// The slap duration is updated even while the window is hidden; labels, models and audio
		// follow only when it is active.
		if(!gameObject.activeInHierarchy)
			return;
		
		// if this is before upate, we need to do it again
		UpdateMaxSlapDurationLabel();
		UpdateControls();
		AudioController.PostEvent(AudioController.Global.ImpSpawned);
		AudioController.PostEvent(AudioController.Voice.BuyImp, 0.75f);
	}
		
	#endregion
	
	#region Private Methods
	private void OnSpecialOfferClick()
	{
		BackKeyController.PushNavigationCallback(BuildUIController.OpenImpShopClicked);
		BuildUIController.OpenGemShopClicked();
	}
	
	private void UpdateMaxSlapDurationLabel()
	{
		uint seconds = GameManager.CurrentPlayer.imp_slap_duration_ms / 1000;
		// In the main tutorial with exactly one imp, the label shows a fixed 1800 seconds instead
		// of the player's duration.
		if (DkUtil.InMainTutorial && GameManager.CurrentPlayer.num_imps == 1) {
			seconds = 1800;
		}
		MaxBoostTimeLabel.text = StringTables.Ui["IMP_WINDOW_MAX_EFFICIENCY", 
		                   DkUtil.FormatTimerTextS(seconds, true)];
	}
	
	private void DestroyImps()
	{
		// Clears each slot's model reference by the model's position in the list, destroys the
		// model, then starts a new empty list so the next UpdateControls rebuilds from slot 0.
		int i = 0;
		if (m_impModels != null)
		{
			foreach (GameObject impGo in m_impModels)
			{
				UIImps[i].Imp3DModel = null;
				Destroy(impGo);
				i++;
			}
		}
		m_impModels = new List<GameObject>();
	}
	
	private void UpdateControls()
	{
		// Starting from the number of models already built means repeated calls add models only
		// for newly owned imps. Example: with 2 models, 3 owned imps and max 5, slot 2 gets a
		// model, slot 3 becomes Buy and slot 4 becomes None.
		int index = m_impModels.Count;
		for (int i = index; i < GameManager.CoreData.max_imps; i++)
		{
			if (i < GameManager.CurrentPlayer.num_imps)
			{
				Object impPrefab = BundleManager.LoadCreature(ImpAssetName);
				
				GameObject imp = Instantiate(impPrefab) as GameObject;
				if (imp != null)
				{
					imp.transform.parent = UIImps[i].gameObject.transform;
					imp.transform.localScale = Vector3.one;
					imp.transform.localPosition = Vector3.zero;
					UIImpController impController = imp.GetComponent<UIImpController>();
					impController.WorkerIndex = i;
					UIImps[i].Imp3DModel = impController;
					Job imp_job = GameManager.JobManager.GetAssignedJobByWorkerIndex(i);
					UIImps[i].UpdateJob(imp_job, true);
					
					UIImps[i].MaxSlapDurationLabel.gameObject.SetActive(false);
					UIImps[i].BoostIcon.gameObject.SetActive(false);
					
					// Hands the new model to the slap controller, which StopSlapping in OnDisable
					// later stops.
					SlapImpControllerObj.RegisterImp(imp, null);
					
					imp.SetActive(true);
					
					m_impModels.Add(imp);
				}
			}
			else if (i == GameManager.CurrentPlayer.num_imps) 
			{
				UIImps[i].SetImpState(UIImpStateController.ImpState.Buy, false);
				
				// A slot shows the duration the player would have with i + 1 imps, converted from
				// milliseconds to whole seconds.
				uint durationInSeconds = GameManager.CurrentPlayer.GetSlapDurationByNumberOfImps(i + 1) / 1000;
				//display max efficiency time on UIImpStateController
				UIImps[i].MaxSlapDurationLabel.text = DkUtil.FormatTimerTextS(durationInSeconds, true);
			}
			else
			{
				UIImps[i].SetImpState(UIImpStateController.ImpState.None, false);
				
				uint durationInSeconds = GameManager.CurrentPlayer.GetSlapDurationByNumberOfImps(i + 1) / 1000;
				//display max efficiency time on UIImpStateController
				UIImps[i].MaxSlapDurationLabel.text = DkUtil.FormatTimerTextS(durationInSeconds, true);
			}
		}
	}

	// Positions the Imps - pretty much the same as CityScreenUI
	private void ScaleImps()
	{
		HeaderFooterRelativeHeight = Mathf.Clamp(HeaderFooterRelativeHeight, 0.0f, 1.0f);
		
		Camera uiCam = NGUITools.FindCameraForLayer(gameObject.layer);
		
		Rect rct = uiCam.pixelRect;
		float portraitUISpaceHeight = (1.0f - HeaderFooterRelativeHeight) * rct.height;
		float portraitUISpaceWidth = rct.width;
		
		// The reference height comes from NormalScreenDimensions and is not multiplied by
		// pixelSizeAdjustment, unlike the live camera height.
		float landscapeUISpaceHeight = (1.0f - HeaderFooterRelativeHeight) * NormalScreenDimensions.y - HeaderFooterAbsoluteHeight;
		
		//Need this to get the pixel size adjustment factor for the screen (everything is rendered relative to the height of 2)
		UIRoot uiRoot = (UIRoot)FindObjectOfType(typeof(UIRoot));
		if(uiRoot != null)
		{
			portraitUISpaceHeight *= uiRoot.pixelSizeAdjustment;
			portraitUISpaceWidth *= uiRoot.pixelSizeAdjustment;
		}
		
		portraitUISpaceHeight -= HeaderFooterAbsoluteHeight;
		
		float portraitMaxHeightRatio = portraitUISpaceHeight / landscapeUISpaceHeight;
		float portraitMaxWidthRatio = portraitUISpaceWidth / NormalScreenDimensions.x;
		
		// Using the smaller of the two ratios keeps the imps inside both axes. Example: width
		// ratio 0.8 and height ratio 1.2 give a uniform scale of 0.8.
		float minRatio = Mathf.Min(portraitMaxWidthRatio, portraitMaxHeightRatio);
		
		ImpsTransform.localScale = new Vector3(minRatio, minRatio, minRatio);
		
		// size the button background to fit the screen width
		Vector3 buttonScale = ButtonBackground.transform.localScale;
		buttonScale.x = portraitUISpaceWidth * 0.99f / minRatio;
		ButtonBackground.transform.localScale = buttonScale;
	}

	private void SetBoostIconShowing(bool showing)
	{
		// The early return makes repeated calls harmless; without it each call would shift the
		// label and change the padding again.
		if (showing == BoostIconParent.activeSelf)
			return;
		
		BoostIconParent.SetActive(showing);
		
		float iconOffset = BoostIconSprite.transform.localScale.x;
		Vector3 labelPosition = BoostLabelBackground.transform.localPosition;
		// Example: an icon scale of 40 moves the label to -20 and widens the stretch padding by
		// 40; hiding reverses both.
		labelPosition.x = (showing ? iconOffset * -0.5f : 0);
		BoostLabelBackground.transform.localPosition = labelPosition;
		BoostLabelBackground.GetComponent<UIStretch>().padding.x += (showing ? iconOffset : -iconOffset);
	}

	#endregion
}
