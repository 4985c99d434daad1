/*
 * Decides when the spender conversion offer and its follow-up celebration appear, and keeps the
 * flag that shows the offer's HUD entry. State lives in static fields, so a request made during
 * SyncState, or while no instance exists, is stored and replayed by the next instance's Awake.
 * Replays and direct requests both run a coroutine that polls ShouldWait every quarter second and
 * then opens the offer window in the matching state. TryEnableOfferUI recomputes the enabled flag
 * and raises OnChangeEnabled only when the flag changes; the window's imp-claimed event grants one
 * imp.
 */
using System.Collections;
using UnityEngine;

public class SpenderConversionOfferController : MonoBehaviour
{
	/// <summary>
	/// Read by the offer HUD scripts; within this class only TryEnableOfferUI sets it, which is
	/// what raises OnChangeEnabled.
	/// </summary>
	static public bool EnableOfferUI    = false;
	
	public static event System.Action OnChangeEnabled;

	public SpenderConversionOfferWindow OfferWindow	= null;
	
	private static bool m_offerPending			= false;
	private static long m_offerStartTimeMS		= 0;
	private static long m_offerDurationMS		= 0;

	private static bool m_celebrationPending    = false;
	
	private static SpenderConversionOfferController m_instance	= null;
	
	private void Awake()
	{
		// Only the first instance becomes the singleton; later instances deactivate themselves.
		if (m_instance == null)
		{
			m_instance = this;

			if (OfferWindow != null)
			{
				OfferWindow.OnImpClaimed += GrantMagicImp;

                // A stored offer wins over a stored celebration, and the celebration is shown only
                // when no offer is pending.
                if (m_offerPending)
			    {
				    // The times saved by a deferred SurfaceOffer are copied to the player before
				    // the window is shown.
				    GameManager.CurrentPlayer.spender_conversion_offer_start_time	= m_offerStartTimeMS;
				    GameManager.CurrentPlayer.spender_conversion_offer_duration_ms	= m_offerDurationMS;
				    StartCoroutine(WaitSurfaceOffer());				
			    }
                else if (m_celebrationPending)
                {
                    StartCoroutine(WaitGrantReward());
                }
			}
		}
		else
		{
			gameObject.SetActive(false);
		}
	}

	private void OnDestroy()
	{
		if (m_instance == this)
		{
			OfferWindow.OnImpClaimed -= GrantMagicImp;
		}

		m_instance = null;
	}

	private void Update()
	{
		if ((GameManager.CurrentPlayer == null) || !EnableOfferUI)
        {
			return;
        }

		// Once no offer time remains, the flag is recomputed every frame for as long as it stays
		// on.
		if (GameManager.CurrentPlayer.SpenderConversionOfferTimeRemainingMS <= 0)
        {
			TryEnableOfferUI();
        }
	}
	
	public static void SurfaceOffer(long offerStartTimeMS, long offerDurationMS)
    {
		// During SyncState, or before any instance exists, the offer is only recorded, and the
		// latest call's times win.
		if (DkUtil.IsCurrentGameState<SyncState>() || m_instance == null)
		{
			m_offerPending			= true;
			m_offerStartTimeMS		= offerStartTimeMS;
			m_offerDurationMS		= offerDurationMS;
		}
		else
		{
			m_instance.StartCoroutine(m_instance.WaitSurfaceOffer());
		}
	}

	public static void GrantReward()
	{
		// In SyncState the celebration is only flagged for the next Awake; otherwise a live
		// instance is needed to run the coroutine.
		if (DkUtil.IsCurrentGameState<SyncState>())
		{
			m_celebrationPending = true;
		}
		else
		{
			m_instance.StartCoroutine(m_instance.WaitGrantReward());
		}
	}

	public static void TryEnableOfferUI()
	{
		bool enable = false;
		// A pending offer keeps the flag off until ShowOfferWindow clears it; when called from
		// Awake's replay, this therefore yields false.
		if (GameManager.CurrentPlayer != null && GameManager.CoreData != null && !m_offerPending)
		{
			// A start time of −1, written when the celebration is dismissed, fails this test.
			bool satisfiesStartTime = GameManager.CurrentPlayer.spender_conversion_offer_start_time >= 0;
			bool satisfiesMaxImp	= GameManager.CurrentPlayer.num_imps >= GameManager.CoreData.max_imps;
			bool satisfiesPurchase	= GameManager.CurrentPlayer.cached_total_spent_dpm == 0;
			bool isSyncStateReady	= (MonoSingleton<TutorialController>.Instance != null) && !MonoSingleton<TutorialController>.Instance.InAnyTutorial;

			// All four must hold: the offer has started, the player is below the imp cap, nothing
			// has been spent, and no tutorial is running.
			enable = satisfiesStartTime && !satisfiesMaxImp && satisfiesPurchase && isSyncStateReady;
		}

		if (EnableOfferUI != enable)
		{
			EnableOfferUI = enable;
			if (OnChangeEnabled != null)
			{
				OnChangeEnabled();
			}
		}

	}
	
	private IEnumerator WaitSurfaceOffer()
	{
		TryEnableOfferUI();
		
		while (ShouldWait())
		{
			yield return new WaitForSeconds(0.25f);
		}

		m_instance.ShowOfferWindow(SpenderConversionOfferWindow.WindowState.NEW_OFFER);
	}

	private IEnumerator WaitGrantReward()
	{
		while (ShouldWait())
		{
			yield return new WaitForSeconds(0.25f);
		}

		m_instance.ShowOfferWindow(SpenderConversionOfferWindow.WindowState.CELEBRATION);
	}

	private void ShowOfferWindow(SpenderConversionOfferWindow.WindowState State)
	{
		// State is set before activation so the window's OnEnable picks the matching strings.
		OfferWindow.State = State;
		OfferWindow.gameObject.SetActive(true);

		// Both pending flags are cleared once either window is shown.
		m_offerPending			= false;
		m_celebrationPending    = false;
	}

	private void GrantMagicImp()
	{
		// The bonus imp is granted only below the cap; at the cap nothing happens.
		if (GameManager.CurrentPlayer.num_imps < GameManager.CoreData.max_imps)
		{
			GameManager.CurrentPlayer.num_imps++;
			GameManager.CreatureManager.SpawnCreature("imp", SpawnType.ST_INIT, Creature.TeamType.Defensive, -1, MinionType.MT_MINION);
		}
	}

	private bool ShouldWait()
	{
		bool loading = LoadingScreen.GetState() != LoadingScreen.State.Null;
		bool unlocking = (MonoSingleton<BuildUIController>.Instance != null && (MonoSingleton<BuildUIController>.Instance.UnlocksWindow.gameObject.activeInHierarchy || GameManager.CurrentPlayer.GetCachedAchievements().Count > 0));
		bool tutorial = MonoSingleton<TutorialController>.Instance.InHint || MonoSingleton<TutorialController>.Instance.InAnyTutorial;
		bool appRatingRequest = MonoSingleton<BuildUIController>.Instance.RateMyAppWindow.activeSelf;
		bool settingsOpen = GameSettingsWindow.WindowShowing;
		bool purchase = !MTXResolutionCache.AllowNewPurchase() || DialogWindow.IsShowing();
		bool transitioning = BuildUIController.CurrentState != BuildUIController.State.Initial && BuildUIController.CurrentState != BuildUIController.State.Shop;
		bool whatsNewWindowOpen = MonoSingleton<WhatsNewWindow>.Instance.WindowRoot.activeSelf;

		// Any one blocking condition delays the window: the loading screen, an unlock or
		// achievement display, a hint or tutorial, the rating, settings or What's New window,
		// purchase resolution or an open dialog, a build UI state other than Initial or Shop, or
		// queued actions.
		return loading || unlocking || tutorial || appRatingRequest || settingsOpen || purchase || transitioning || ActionQueue.Length > 0 || whatsNewWindowOpen;
	}
}
