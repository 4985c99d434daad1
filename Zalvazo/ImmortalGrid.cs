/*
 * Builds and maintains a selectable grid of immortal buttons split into owned and unowned
 * collapsible tables, each button carrying a status derived from the current player's army and the
 * core creature data. Start runs Initialize once to create shared static Preset objects, populate
 * both grids and subscribe to window, network and table events, while later OnEnable calls rebuild
 * and refresh the existing grids. InitializeButton and RefreshButton both work out a status from
 * whether the immortal is the active one, its cooldown and captured timers, and its requirement
 * text. SelectButton keeps at most one button selected in m_selected, and clicks, info clicks and
 * deselection are passed outward through ImmortalClicked, ImmortalDeselected and ImmortalInfo.
 */
using System.Collections.Generic;


using UnityEngine;


public class ImmortalGrid : MonoBehaviour
{
	/// <summary>
	/// Handed to every button's drag contents in InitializeButton, so dragging over a button
	/// scrolls this panel.
	/// </summary>
	public UIDraggablePanel DragPanel = null;
	public CollapsibleGrid OwnedGrid = null;
	public CollapsibleGrid UnownedGrid = null;
	public ImmortalGridButton ButtonPrefab = null;
	public CreatureGridInfo ImmortalInfo = null;

	/// <summary>
	/// The single selected button, or null; only SelectButton changes it, so at most one button has
	/// Selected set at a time.
	/// </summary>
	private GuardPostGridButton m_selected = null;

	/// <summary>
	/// Buttons currently in both grids; UpdateGrids empties and refills it, and lookups by immortal
	/// name search it. An empty list also tells Initialize and OnEnable that no grid has been built
	/// yet.
	/// </summary>
	private readonly List<ImmortalGridButton> m_buttons = new List<ImmortalGridButton>();

	public event System.Action<string> ImmortalClicked;
	public event System.Action ImmortalDeselected;

	[System.Serializable]
	public class CollapsibleGrid
	{
		public CollapsibleTable Table;
		public GameObject IdleText;
		public UIGrid Grid;
	}

	/// <summary>
	/// Visual and interaction settings for one button state. The constructor takes two-valued enums
	/// so each call reads as named choices, then turns each into a bool and resolves both color
	/// options through ImmortalWindowColorScheme.
	/// </summary>
	public class Preset
	{
		public enum Clickable
		{
			ENABLE,
			DISABLE
		}

		public enum Saturation
		{
			GRAYSCALE,
			COLOR
		}

		public enum CageBars
		{
			SHOW,
			HIDE
		}

		public enum CheckMark
		{
			SHOW,
			HIDE
		}

		public enum Tier
		{
			SHOW,
			HIDE
		}

		public enum InfoButton
		{
			SHOW,
			HIDE
		}

		public enum PurchaseCost
		{
			SHOW,
			HIDE
		}

		public enum ReviveTimer
		{
			SHOW,
			HIDE
		}

		public Preset(ImmortalWindowColorScheme.IconBorder.Options borderColor, ImmortalWindowColorScheme.BackgroundTint.Options backgroundTint, Clickable enabled, Saturation grayscale, CageBars showCage, CheckMark showCheckMark, Tier showTier, InfoButton showInfoButton, PurchaseCost showPurchaseCost, ReviveTimer showReviveTimer)
		{
			BorderColor = ImmortalWindowColorScheme.GetColor(borderColor);
			BackgroundTint = ImmortalWindowColorScheme.GetColor(backgroundTint);
			Enabled = enabled == Clickable.ENABLE;
			Grayscale = grayscale == Saturation.GRAYSCALE;
			ShowCage = showCage == CageBars.SHOW;
			ShowCheckMark = showCheckMark == CheckMark.SHOW;
			ShowTier = showTier == Tier.SHOW;
			ShowInfoButton = showInfoButton == InfoButton.SHOW;
			ShowPurchaseCost = showPurchaseCost == PurchaseCost.SHOW;
			ShowReviveTimer = showReviveTimer == ReviveTimer.SHOW;
		}

		public Color BorderColor { get; private set; }
		public Color BackgroundTint { get; private set; }
		public bool Enabled { get; private set; }
		public bool Grayscale { get; private set; }
		public bool ShowCage { get; private set; }
		public bool ShowCheckMark { get; private set; }
		public bool ShowTier { get; private set; }
		public bool ShowInfoButton { get; private set; }
		public bool ShowPurchaseCost { get; private set; }
		public bool ShowReviveTimer { get; private set; }
	}

	/// <summary>
	/// Shared by every ImmortalGrid and set only by InitializePresets, so they stay null until the
	/// first Initialize has run.
	/// </summary>
	public static Preset Active { get; private set; }
	public static Preset Captured { get; private set; }
	public static Preset CapturedActive { get; private set; }
	public static Preset Reviving { get; private set; }
	public static Preset RevivingActive { get; private set; }
	public static Preset Owned { get; private set; }
	public static Preset Unlocked { get; private set; }
	public static Preset Locked { get; private set; }

	/// <summary>
	/// Any status not listed, such as None, falls back to the Locked preset.
	/// </summary>
	public static Preset GetPresetByState(ImmortalWindow.ImmortalStatus state)
	{
		switch (state)
		{
			case ImmortalWindow.ImmortalStatus.Active:				return Active;
			case ImmortalWindow.ImmortalStatus.Captured:			return Captured;
			case ImmortalWindow.ImmortalStatus.CapturedActive:		return CapturedActive;
			case ImmortalWindow.ImmortalStatus.Reviving:			return Reviving;
			case ImmortalWindow.ImmortalStatus.RevivingActive:		return RevivingActive;
			case ImmortalWindow.ImmortalStatus.Owned:				return Owned;
			case ImmortalWindow.ImmortalStatus.Unlocked:			return Unlocked;
			case ImmortalWindow.ImmortalStatus.Locked:				return Locked;
		}

		return Locked;
	}

	/// <summary>
	/// Matches by reference against the static instances, so a Preset built anywhere else, or null,
	/// yields Locked.
	/// </summary>
	public static ImmortalWindow.ImmortalStatus GetStateByPreset(Preset preset)
	{
		if (preset == Active)			{ return ImmortalWindow.ImmortalStatus.Active; }
		if (preset == Captured)			{ return ImmortalWindow.ImmortalStatus.Captured; }
		if (preset == CapturedActive)	{ return ImmortalWindow.ImmortalStatus.CapturedActive; }
		if (preset == Reviving)			{ return ImmortalWindow.ImmortalStatus.Reviving; }
		if (preset == RevivingActive)   { return ImmortalWindow.ImmortalStatus.RevivingActive; }
		if (preset == Owned)			{ return ImmortalWindow.ImmortalStatus.Owned; }
		if (preset == Unlocked)			{ return ImmortalWindow.ImmortalStatus.Unlocked; }

		return ImmortalWindow.ImmortalStatus.Locked;
	}


	private void InitializePresets()
	{
		// Of the eight presets, Locked alone is not clickable and Unlocked alone shows a purchase
		// cost; the three Captured and Reviving presets differ from Owned by grayscale and the
		// revive timer, and the Active variants add the check mark.
		Active          = new Preset(	ImmortalWindowColorScheme.IconBorder.Options.Active, 
										ImmortalWindowColorScheme.BackgroundTint.Options.Default, 
										Preset.Clickable.ENABLE, 
										Preset.Saturation.COLOR, 
										Preset.CageBars.HIDE, 
										Preset.CheckMark.SHOW,
										Preset.Tier.SHOW,
										Preset.InfoButton.SHOW,
										Preset.PurchaseCost.HIDE,
										Preset.ReviveTimer.HIDE
									);

		Captured        = new Preset(	ImmortalWindowColorScheme.IconBorder.Options.Captured, 
										ImmortalWindowColorScheme.BackgroundTint.Options.Captured, 
										Preset.Clickable.ENABLE, 
										Preset.Saturation.GRAYSCALE, 
										Preset.CageBars.SHOW, 
										Preset.CheckMark.HIDE, 
										Preset.Tier.SHOW,
										Preset.InfoButton.SHOW,
										Preset.PurchaseCost.HIDE,
										Preset.ReviveTimer.SHOW
									);

		CapturedActive  = new Preset(	ImmortalWindowColorScheme.IconBorder.Options.CapturedActive, 
										ImmortalWindowColorScheme.BackgroundTint.Options.Captured, 
										Preset.Clickable.ENABLE, 
										Preset.Saturation.GRAYSCALE, 
										Preset.CageBars.SHOW, 
										Preset.CheckMark.SHOW, 
										Preset.Tier.SHOW,
										Preset.InfoButton.SHOW,
										Preset.PurchaseCost.HIDE,
										Preset.ReviveTimer.SHOW
									);
		
		Reviving        = new Preset(	ImmortalWindowColorScheme.IconBorder.Options.Reviving, 
										ImmortalWindowColorScheme.BackgroundTint.Options.Reviving, 
										Preset.Clickable.ENABLE, 
										Preset.Saturation.GRAYSCALE, 
										Preset.CageBars.HIDE, 
										Preset.CheckMark.HIDE, 
										Preset.Tier.SHOW,
										Preset.InfoButton.SHOW,
										Preset.PurchaseCost.HIDE,
										Preset.ReviveTimer.SHOW
									);

		RevivingActive  = new Preset(	ImmortalWindowColorScheme.IconBorder.Options.RevivingActive, 
										ImmortalWindowColorScheme.BackgroundTint.Options.Reviving, 
										Preset.Clickable.ENABLE, 
										Preset.Saturation.GRAYSCALE, 
										Preset.CageBars.HIDE, 
										Preset.CheckMark.SHOW, 
										Preset.Tier.SHOW,
										Preset.InfoButton.SHOW,
										Preset.PurchaseCost.HIDE,
										Preset.ReviveTimer.SHOW
									);
		
		Owned = new Preset(				ImmortalWindowColorScheme.IconBorder.Options.Default, 
										ImmortalWindowColorScheme.BackgroundTint.Options.Default, 
										Preset.Clickable.ENABLE, 
										Preset.Saturation.COLOR, 
										Preset.CageBars.HIDE, 
										Preset.CheckMark.HIDE, 
										Preset.Tier.SHOW,
										Preset.InfoButton.SHOW,
										Preset.PurchaseCost.HIDE,
										Preset.ReviveTimer.HIDE
									);

		Unlocked = new Preset(			ImmortalWindowColorScheme.IconBorder.Options.Unlocked, 
										ImmortalWindowColorScheme.BackgroundTint.Options.Unlocked, 
										Preset.Clickable.ENABLE, 
										Preset.Saturation.COLOR, 
										Preset.CageBars.HIDE, 
										Preset.CheckMark.HIDE, 
										Preset.Tier.HIDE,
										Preset.InfoButton.SHOW,
										Preset.PurchaseCost.SHOW,
										Preset.ReviveTimer.HIDE
									);

		Locked = new Preset(			ImmortalWindowColorScheme.IconBorder.Options.Locked, 
										ImmortalWindowColorScheme.BackgroundTint.Options.Locked, 
										Preset.Clickable.DISABLE, 
										Preset.Saturation.GRAYSCALE, 
										Preset.CageBars.HIDE, 
										Preset.CheckMark.HIDE, 
										Preset.Tier.HIDE,
										Preset.InfoButton.SHOW,
										Preset.PurchaseCost.HIDE,
										Preset.ReviveTimer.HIDE
									);
	}

	/// <summary>
	/// OnEnable runs before Start, so on the first enable m_buttons is still empty and nothing
	/// happens here; only re-enables rebuild the grids, re-expand both tables and re-select the
	/// active immortal.
	/// </summary>
	private void OnEnable()
	{
		if (m_buttons.Count > 0)
		{
			UpdateGrids();
			RefreshButtons();

			OwnedGrid.Table.Expand();
			UnownedGrid.Table.Expand();

			ImmortalGridButton_Clicked(GetButtonByName(ImmortalWindow.ActiveImmortal));
		}
	}

	private void Start()
	{
		Initialize();
	}

	private void OnDisable()
	{
		// Hides the info panel and clears the selection without raising ImmortalDeselected, since
		// Deselect is not used here.
		ImmortalInfo.Show = false;

		SelectButton(null);
	}

	private void OnDestroy()
	{
		RegisterForEvents(false);
	}

	/// <summary>
	/// Two-step dismissal: a background click first closes an open info panel, and only a click
	/// with the panel already closed clears the selection and raises ImmortalDeselected.
	/// </summary>
	private void OnBackgroundClicked()
	{
		if (ImmortalInfo.Show)
		{
			ImmortalInfo.Show = false;
		}
		else
		{
			Deselect();
		}
	}

	/// <summary>
	/// A null button clears the selection and listeners get null instead of a name, which happens
	/// when no button matches the active immortal.
	/// </summary>
	private void ImmortalGridButton_Clicked(GuardPostGridButton button)
	{
		SelectButton(button);

		if (ImmortalClicked != null)
		{
			if (button == null)
			{
				ImmortalClicked(null);
			}
			else
			{
				ImmortalClicked(button.Immortal);
			}
		}
	}

	private void ImmortalGridButton_InfoClicked(GuardPostGridButton button)
	{
		// Info clicks do not change the selection; the panel shows the button's immortal at the
		// tier stored on the button.
		ImmortalInfo.Show = true;

		ImmortalInfo.SetCreature(button.Immortal, button.Tier);
	}

	/// <summary>
	/// Names that are not immortals are ignored. The old active button is the one in Active,
	/// RevivingActive or CapturedActive state.
	/// </summary>
	private void ImmortalWindow_ImmortalSetActive(string immortal)
	{
		if (Creature.IsImmortalByName(immortal))
		{
			// At most the first button found in one of the three active states is demoted; if none
			// is active, oldActive is null and SetActive only promotes.
			ImmortalGridButton oldActive = m_buttons.Find(b => b.State == ImmortalWindow.ImmortalStatus.Active || b.State == ImmortalWindow.ImmortalStatus.RevivingActive || b.State == ImmortalWindow.ImmortalStatus.CapturedActive);
			ImmortalGridButton newActive = GetButtonByName(immortal);

			SetActive(oldActive, newActive);
		}
	}

	private void ImmortalWindow_ImmortalPurchased(string immortal)
	{
		if (Creature.IsImmortalByName(immortal))
		{
			// Only the status changes here; the button stays in its current grid until UpdateGrids
			// rebuilds them, and the owned table is expanded.
			GetButtonByName(immortal).State = ImmortalWindow.ImmortalStatus.Owned;
			OwnedGrid.Table.Expand();
		}
	}

	private void Initialize()
	{
		// Guarded so repeated calls neither recreate presets nor subscribe the handlers a second
		// time.
		if (m_buttons.Count == 0)
		{
			InitializePresets();
			InitializeButtons();
			RegisterForEvents(true);

			// Selects the active immortal's button straight after building, which also reports it
			// through ImmortalClicked.
			ImmortalGridButton_Clicked(GetButtonByName(ImmortalWindow.ActiveImmortal));
		}
	}

	/// <summary>
	/// Used when the owned table is toggled: a selection belonging to that table is dropped, while
	/// a selected unowned immortal is kept.
	/// </summary>
	private void DeselectIfOwned()
	{
		if (m_selected != null && GameManager.CurrentPlayer != null && GameManager.CurrentPlayer.army.OwnsImmortal(m_selected.Immortal)) { Deselect(); }
	}
	
	private void DeselectIfUnowned()
	{
		if (m_selected != null && GameManager.CurrentPlayer != null && !GameManager.CurrentPlayer.army.OwnsImmortal(m_selected.Immortal)) { Deselect(); }
	}

	private void InitializeButtons()
	{
		m_buttons.Clear();

		// With no current player the list stays empty, so Initialize does not treat the grid as
		// built.
		if (GameManager.CurrentPlayer == null) { return; }

		UpdateGrids();
	}

	/// <summary>
	/// The optional parameter lets this method be subscribed to
	/// ClientNet.OnActiveImmortalResponseReceived; the body does not read it.
	/// </summary>
	private void UpdateGrids(dkprotocol.ActiveImmortalResponse activeImmortal = null)
	{
		// The selection is kept by name, not by button, because the button list is rebuilt below
		// and the selection is looked up again by that name at the end.
		string immortalWhenUpdateWasCalled = m_selected == null? null : m_selected.Immortal;

		// Handlers are detached before the list is cleared, since InitializeButton attaches them
		// again to every button it is given.
		foreach (GuardPostGridButton button in m_buttons)
		{
			button.Clicked -= ImmortalGridButton_Clicked;
			button.InfoClicked -= ImmortalGridButton_InfoClicked;

			if (button is ImmortalGridButton)
			{
				((ImmortalGridButton)button).CapturedTimeExpired -= RefreshButton;
				((ImmortalGridButton)button).ReviveTimeExpired -= RefreshButton;
			}
		}

		m_buttons.Clear();

		// Each list feeds DkUtil.PopulateGrid, which calls InitializeButton for each name and so
		// refills m_buttons.
		List<string> owned = DkUtil.GetImmortals(DkUtil.ImmortalType.Owned);

		if (owned.Count > 0)
		{
			// Populate the Owned Grid.
			DkUtil.PopulateGrid<string, ImmortalGridButton>(OwnedGrid.Grid.transform, ButtonPrefab, owned, InitializeButton);
			OwnedGrid.Grid.Reposition();
			NGUITools.MarkParentAsChanged(OwnedGrid.Grid.gameObject);
			OwnedGrid.IdleText.SetActive(false);
		}
		else { OwnedGrid.IdleText.SetActive(true); }


		List<string> unowned = DkUtil.GetImmortals(DkUtil.ImmortalType.Unowned);

		if (unowned.Count > 0)
		{
			UnownedGrid.IdleText.SetActive(false);
			DkUtil.PopulateGrid<string, ImmortalGridButton>(UnownedGrid.Grid.transform, ButtonPrefab, DkUtil.GetImmortals(DkUtil.ImmortalType.Unowned), InitializeButton);
			UnownedGrid.Grid.Reposition();
			NGUITools.MarkParentAsChanged(UnownedGrid.Grid.gameObject);
		}
		else 
		{
			// With no unowned immortals, any buttons left in the unowned grid are destroyed by
			// hand and the idle text is shown instead.
			foreach (ImmortalGridButton button in UnownedGrid.Grid.GetComponentsInChildren<ImmortalGridButton>())
			{
				Destroy(button.gameObject);
			}
			UnownedGrid.IdleText.SetActive(true); 
		}
		
		// Invoke with a zero delay runs UpdateTableBounds on a later update instead of
		// immediately.
		Invoke("UpdateTableBounds", 0f);

		if (!string.IsNullOrEmpty(immortalWhenUpdateWasCalled))
		{
			// If the remembered immortal has no button after the rebuild, GetButtonByName returns
			// null and the selection is cleared.
			SelectButton(GetButtonByName(immortalWhenUpdateWasCalled));
		}
	}

	private void UpdateTableBounds()
	{
		OwnedGrid.Table.MarkAsChanged(CollapsibleTable.ResetType.RESET_POSITION);
		UnownedGrid.Table.MarkAsChanged(CollapsibleTable.ResetType.RESET_POSITION);
	}

	/// <summary>
	/// Called by PopulateGrid for each name; the index is not used. Cost and requirements come from
	/// tier 0 data, while the displayed tier is the player's own tier.
	/// </summary>
	private void InitializeButton(ImmortalGridButton button, string immortal, int index)
	{
		if (immortal == null || button == null) { return; }

		// Basic Data
		uint tier = GameManager.CurrentPlayer.GetCreatureTier(immortal);
		TieredCreatureData tieredCreatureData = GameManager.CoreData.GetTieredCreatureData(immortal);
		CreatureData tierData = tieredCreatureData.GetTier(0); // Initially display tier 0.
		Currency purchaseCost = tierData.GetCost();

		// OwnedImmortal
		ArmyData.OwnedImmortal ownedImmortal = GameManager.CurrentPlayer.army.GetOwnedImmortal(immortal);
		// Owned immortals always get an empty requirement text, so only unowned ones can become
		// Locked below.
		string requirementText = ownedImmortal == null? RequirementsData.GetRequirementString(tierData.requirements) : string.Empty;

		ImmortalWindow.ImmortalStatus status = ImmortalWindow.ImmortalStatus.None;

		// The active immortal must have an owned record, because ownedImmortal is read here
		// without a null check.
		if (immortal == ImmortalWindow.ActiveImmortal)
		{
			// The cooldown covers both the captured and reviving phases: cooldown 0 gives Active;
			// cooldown 5000 with captured 0 gives RevivingActive; both above 0 give
			// CapturedActive.
			if (ownedImmortal.CooldownTimeLeftMS <= 0)
			{
				status = ImmortalWindow.ImmortalStatus.Active;
			}
			else if (ownedImmortal.CapturedTimeLeftMS <= 0)
			{
				status = ImmortalWindow.ImmortalStatus.RevivingActive;
			}
			else
			{
				status = ImmortalWindow.ImmortalStatus.CapturedActive;
			}
		}
		else
		{
			// An empty requirement string means an owned immortal or an unowned one whose
			// requirements are met (Unlocked); any text means Locked.
			if (string.IsNullOrEmpty(requirementText))
			{
				// Owned
				if (ownedImmortal != null)
				{
					if (ownedImmortal.CooldownTimeLeftMS <= 0)
					{
						status = ImmortalWindow.ImmortalStatus.Owned;
					}
					else if (ownedImmortal.CapturedTimeLeftMS <= 0)
					{
						status = ImmortalWindow.ImmortalStatus.Reviving;
					}
					else
					{
						status = ImmortalWindow.ImmortalStatus.Captured;
					}
				}
				else	// Unowned
				{
					status = ImmortalWindow.ImmortalStatus.Unlocked;
				}
			}
			else // Locked
			{
				status = ImmortalWindow.ImmortalStatus.Locked;
			}
		}

		// Initialize the button
		button.Immortal = immortal;
		button.Tier = tier;
		button.PurchaseCost = purchaseCost;
		button.RequirementText = requirementText;
		button.State = status;

		// Bind the buttons events.
		button.Clicked += ImmortalGridButton_Clicked;
		button.InfoClicked += ImmortalGridButton_InfoClicked;
		// Both timer expiry events recompute the button, so a button moves from Captured to
		// Reviving to Owned without a grid rebuild.
		button.CapturedTimeExpired += RefreshButton;
		button.ReviveTimeExpired += RefreshButton;

		button.DragPanelContents.draggablePanel = DragPanel;
		button.OverlayDragPanelContents.draggablePanel = DragPanel;

		m_buttons.Add(button);
	}

	private void RefreshButtons()
	{
		foreach (ImmortalGridButton button in m_buttons)
		{
			RefreshButton(button);
		}
	}

	/// <summary>
	/// Same status rules as InitializeButton, but requirements and cost come from the data of the
	/// tier the player owns, and a tier missing from the data leaves the button untouched.
	/// </summary>
	private void RefreshButton(ImmortalGridButton button)
	{
		// Basic Data
		string immortalId = button.Immortal;

		// Update the tier
		uint tierOwned = GameManager.CurrentPlayer.GetCreatureTier(immortalId);
		TieredCreatureData tieredCreatureData = GameManager.CoreData.GetTieredCreatureData(immortalId);
		CreatureData tierOwnedData = tieredCreatureData.GetTier((int)tierOwned);

		if (tierOwnedData == null) { return; }

		if (tierOwned != button.Tier)
		{
			Currency purchaseCost = tierOwnedData.GetCost();

			// Special case where you don't own the immortal yet. Use the tier from your current visualization.
			if (purchaseCost.amount == 0 && tierOwned == 0) { return; }

			button.Tier = tierOwned;
			button.PurchaseCost = purchaseCost;
		}

		// Update the status
		ImmortalWindow.ImmortalStatus status = ImmortalWindow.ImmortalStatus.None;

		// OwnedImmortal
		ArmyData.OwnedImmortal ownedImmortal = GameManager.CurrentPlayer.army.GetOwnedImmortal(immortalId);
		string requirementText = ownedImmortal == null? RequirementsData.GetRequirementString(tierOwnedData.requirements) : string.Empty;

		if (immortalId == ImmortalWindow.ActiveImmortal)
		{
			if (ownedImmortal.CooldownTimeLeftMS <= 0)
			{
				// Active
				status = ImmortalWindow.ImmortalStatus.Active;

				// Only the plain Active case refreshes the selected panel in ImmortalWindow; the
				// reviving and captured variants do not.
				ImmortalWindow.RefreshSelectedPanel(immortalId);
			}
			else if (ownedImmortal.CapturedTimeLeftMS <= 0)
			{
				// Reviving Active
				status = ImmortalWindow.ImmortalStatus.RevivingActive;
			}
			else // CapturedTimeLeftMS > 0
			{
				// Captured Active
				status = ImmortalWindow.ImmortalStatus.CapturedActive;
			}
		}
		else
		{
			if (string.IsNullOrEmpty(requirementText))
			{
				// Owned
				if (ownedImmortal != null)
				{
					if (ownedImmortal.CooldownTimeLeftMS <= 0)
					{
						status = ImmortalWindow.ImmortalStatus.Owned;
					}
					else if (ownedImmortal.CapturedTimeLeftMS <= 0)
					{
						status = ImmortalWindow.ImmortalStatus.Reviving;
					}
					else
					{
						status = ImmortalWindow.ImmortalStatus.Captured;
					}
				}
				else	// Unowned
				{
					status = ImmortalWindow.ImmortalStatus.Unlocked;
				}
			}
			else // Locked
			{
				status = ImmortalWindow.ImmortalStatus.Locked;
			}
		}

		button.State = status;
	}

	/// <summary>
	/// Clearing when nothing is selected is a no-op. Selecting the already selected button turns
	/// Selected off and then on again, which leaves it selected.
	/// </summary>
	private void SelectButton(GuardPostGridButton newButton)
	{
		if (newButton == null)
		{
			if (m_selected == null) { return; }
			m_selected.Selected = false;
			m_selected = null;
		}
		else
		{
			if (m_selected != null)
			{
				m_selected.Selected = false;
			}

			newButton.Selected = true;
			m_selected = newButton;
		}
	}

	/// <summary>
	/// Unlike SelectButton(null), this also notifies ImmortalDeselected listeners, even when
	/// nothing was selected.
	/// </summary>
	private void Deselect()
	{
		SelectButton(null);

		if (ImmortalDeselected != null)
		{
			ImmortalDeselected();
		}
	}

	/// <summary>
	/// The old button is demoted before the new one is promoted, so passing the same button twice
	/// ends with it in an active state. Both immortals must have owned records, because
	/// GetOwnedImmortal results are read without null checks.
	/// </summary>
	private void SetActive(ImmortalGridButton oldActive, ImmortalGridButton newActive)
	{
		// Set the previously "ACTIVE" Immortal to "OWNED"
		if (oldActive != null)
		{
			if (GameManager.CurrentPlayer.army.GetOwnedImmortal(oldActive.Immortal).CooldownTimeLeftMS <= 0)
			{
				oldActive.State = ImmortalWindow.ImmortalStatus.Owned;
			}
			else if (GameManager.CurrentPlayer.army.GetOwnedImmortal(oldActive.Immortal).CapturedTimeLeftMS <= 0)
			{
				oldActive.State = ImmortalWindow.ImmortalStatus.Reviving;
			}
			else
			{		
				oldActive.State = ImmortalWindow.ImmortalStatus.Captured;
			}
		}

		// Set the new Immortal to "ACTIVE"
		if (newActive != null)
		{
			if (GameManager.CurrentPlayer.army.GetOwnedImmortal(newActive.Immortal).CooldownTimeLeftMS <= 0)
			{
				newActive.State = ImmortalWindow.ImmortalStatus.Active;
			}
			else if (GameManager.CurrentPlayer.army.GetOwnedImmortal(newActive.Immortal).CapturedTimeLeftMS <= 0)
			{
				newActive.State = ImmortalWindow.ImmortalStatus.RevivingActive;
			}
			else
			{		
				newActive.State = ImmortalWindow.ImmortalStatus.CapturedActive;
			}
		}
	}

	private ImmortalGridButton GetButtonByName(string immortal)
	{
		// Returns the first button whose name matches exactly, or null when none does, including
		// for a null name when every button has one.
		return m_buttons.Find(b => b.Immortal == immortal);
	}

	/// <summary>
	/// Adds or removes the same set of handlers, so the teardown in OnDestroy mirrors Initialize.
	/// If ImmortalWindow.Instance is null at registration time, the purchase and set-active
	/// handlers are never attached.
	/// </summary>
	private void RegisterForEvents(bool register)
	{
		if (register)
		{
			if (ImmortalWindow.Instance != null)
			{
				ImmortalWindow.Instance.ImmortalPurchased += ImmortalWindow_ImmortalPurchased;
				ImmortalWindow.Instance.ImmortalSetActive += ImmortalWindow_ImmortalSetActive;
			}

			ClientNet.OnActiveImmortalResponseReceived += UpdateGrids;

			if (OwnedGrid.Table != null) { OwnedGrid.Table.Toggled += DeselectIfOwned; }
			if (UnownedGrid.Table != null) { UnownedGrid.Table.Toggled += DeselectIfUnowned; }
		}
		else
		{
			if (ImmortalWindow.Instance != null)
			{
				ImmortalWindow.Instance.ImmortalPurchased -= ImmortalWindow_ImmortalPurchased;
				ImmortalWindow.Instance.ImmortalSetActive -= ImmortalWindow_ImmortalSetActive;
			}

			ClientNet.OnActiveImmortalResponseReceived -= UpdateGrids;

			if (OwnedGrid.Table != null) { OwnedGrid.Table.Toggled -= DeselectIfOwned; }
			if (UnownedGrid.Table != null) { UnownedGrid.Table.Toggled -= DeselectIfUnowned; }
		}
	}
}
