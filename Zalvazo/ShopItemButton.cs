/*
 * Drives one shop entry widget in an NGUI scroll panel. Assigning ItemData triggers Refresh, at
 * once if the object is active or on the next OnEnable if not; Refresh resets every widget and
 * then runs a chain of Refresh* steps that lay out the name, cost, gems, boost, resource, building
 * and badge parts by the runtime type of the ShopItemData. Touch input arrives as OnPress, OnDrag
 * and OnClick messages: a press is held back briefly so a horizontal swipe can scroll the panel,
 * and real clicks are forwarded to the child Button and reported through Clicked. With gem
 * notifications on, a gem purchase starts a rush countdown shown on GemSlider; Update ticks it and
 * fires Clicked when it runs out, unless the cancel button stops it first. A static flag blocks
 * clicks on all buttons while a countdown runs.
 */
using UnityEngine;
using System;

public class ShopItemButton : MonoBehaviour 
{
    /// <summary>
    /// Widget references for the build time, footprint and capacity row; RefreshBuilding fills it
    /// for building items, and SetGrayscale tints its three icons.
    /// </summary>
    [Serializable]
    public class BuildingData
    {
        public GameObject Parent;
        public UILabel BuildTime;
        public UISprite BuildTimeIcon;
        public UILabel Footprint;
        public UISprite FootprintIcon;
        public UILabel Capacity;
        public UISprite CapacityIcon;
    }

    /// <summary>
    /// Colored ribbon behind the price. SetColor tints both end sprites and also makes the ribbon
    /// visible, so callers need no separate SetActive.
    /// </summary>
    [Serializable]
    public class Banner
    {
        public GameObject Parent;
        public UISprite LeftIcon;
        public UISprite RightIcon;

        public void SetColor(Color color)
        {
            Parent.SetActive(true);
            LeftIcon.color = color;
            RightIcon.color = color;
        }
    }

    /// <summary>
    /// Banner that says why an item is locked, with a one-line and a two-line layout; Set picks the
    /// layout from the text and Reset hides both.
    /// </summary>
    [Serializable]
    public class RequirementBanner
    {
        [Serializable]
        public class CenteredRequirement
        {
            public GameObject Parent;
            public UILabel Label;
            public UILabel Level;
            public GameObject IconTransform;

            /// <summary>
            /// Restores the uncentered layout: icon shown, label at the origin with a left pivot.
            /// Set never does this itself, so Reset must run before Set for a positive level to
            /// show its icon again after a centered use.
            /// </summary>
            public void Reset()
            {
                Parent.SetActive(false);
                CenterLabel(false);
            }

            public void Set(string requirement, int level)
            {
                Parent.SetActive(true);

                Label.text = requirement;

                // A positive level prints the number next to its icon; zero or below blanks the
                // number and centers the text on its own.
                if (level > 0)
                {
                    Level.text = level.ToString();
                }
                else
                {
                    Level.text = string.Empty;

                    CenterLabel(true);
                }
            }

            /// <summary>
            /// The pivot is set to Center first and switched back to Left only on the uncentered
            /// branch, so the centered case keeps Center.
            /// </summary>
            private void CenterLabel(bool centered)
            {
                IconTransform.SetActive(!centered);
                Label.pivot = UIWidget.Pivot.Center;

                if (centered)
                {
                    // Moves the label's local x to the negative of Parent's local x and keeps y
                    // and z. For example, Parent at x = 40 puts the label at x = -40.
                    Vector3 pos = Label.transform.localPosition;
                    pos.x = -Parent.transform.localPosition.x;

                    Label.transform.localPosition = pos;
                }
                else
                {
                    Label.transform.localPosition = Vector3.zero;
                    Label.pivot = UIWidget.Pivot.Left;
                }
            }
        }

        [Serializable]
        public class SplitRequirement
        {
            public GameObject Parent;
            public UILabel TopLabel;
            public UILabel BottomLabel;
            public UILabel Level;
            public GameObject IconTransform;

            /// <summary>
            /// Shows the level icon again, because Set hides it when the level is zero.
            /// </summary>
            public void Reset()
            {
                Parent.SetActive(false);
                IconTransform.SetActive(true);
            }

            public void Set(string line1, string line2, int level)
            {
                Parent.SetActive(true);

                TopLabel.text = line1;
                BottomLabel.text = line2;

                // Same rule as the one-line form: only a positive level is printed; otherwise the
                // number is blank and its icon is hidden.
                if (level > 0)
                {
                    Level.text = level.ToString();
                }
                else
                {
                    Level.text = string.Empty;

                    IconTransform.SetActive(false);
                }
            }
        }

        public GameObject Parent;
        public CenteredRequirement OneLiner;
        public SplitRequirement TwoLiner;

        /// <summary>
        /// Does nothing when Parent is unassigned, so buttons without a requirements banner can
        /// still run Refresh.
        /// </summary>
        public void Reset()
        {
            if (Parent != null)
            {
                Parent.SetActive(false);

                OneLiner.Reset();
                TwoLiner.Reset();
            }
        }

        /// <summary>
        /// Splits the text on newline characters. One piece goes to OneLiner; two or more go to
        /// TwoLiner, which shows only the first two. For example, "Needs\nForge" fills the top and
        /// bottom labels, while an empty string gives one empty piece and uses OneLiner. Call Reset
        /// first, because the layout that is not chosen keeps its previous state.
        /// </summary>
        public void Set(string text, int level = 0)
        {
            Parent.SetActive(true);

            string[] lines = text.Split(new char[] { '\n'});
            if (lines.Length == 1)
            {
                OneLiner.Set(lines[0], level);
            }
            else
            {
                TwoLiner.Set(lines[0], lines[1], level);
            }
        }
    }

    [Serializable]
    public class Title
    {
        public GameObject Parent;
        public UILabel Name;
        public UISprite Background;

        /// <summary>
        /// A null or empty name hides the title's Parent, and the label text is still assigned.
        /// Either field may be null and is then skipped.
        /// </summary>
        public void SetName(string name)
        {
            if (Parent != null)
            {
                Parent.SetActive(!string.IsNullOrEmpty(name));
            }

            if (Name != null)
            {
                Name.text = name;
            }
        }
    }

    /// <summary>
    /// Widgets for boost items: up to four perk icons placed into six fixed slot transforms, plus
    /// the countdown label and its stretchable background.
    /// </summary>
    [Serializable]
    public class BoostData
    {
        [Serializable]
        public class Perk
        {
            public GameObject Parent;
            public UISprite Icon;
            public UILabel Text;
        }

        public GameObject Parent;
        public Perk Perk1;
        public Perk Perk2;
        public Perk Perk3;
        public Perk Perk4;
        public UILabel TimerText;
        public UISprite TimerBackground;
        public Transform UpperLeftPerkSlot;
        public Transform UpperCenterPerkSlot;
        public Transform UpperRightPerkSlot;
        public Transform LowerLeftPerkSlot;
        public Transform LowerCenterPerkSlot;
        public Transform LowerRightPerkSlot;
        public Color DurationSliderColor;
        public Color CooldownSliderColor;
    }

    /// <summary>
    /// Inspector references. Many of them are null-checked below because not every button prefab
    /// carries every widget.
    /// </summary>
    public GameObject Button;
    public Title LowerTitle;
    public Title UpperTitle;
    public UISprite NameResourceBackground;
    public UIResourceDisplay NameResourceDisplay;
    public UILabel SubtitleLabel;
    public UIImage Icon;
    public UISprite IconBackground;
    public UISprite Border;
    public UIResourceDisplay ResourceDisplay;
    public GameObject CostBanner;
    public GameObject BackgroundCost;
    public Banner BannerBackground;
    public UISprite ResourceDisplayBackground;
    public UILabel ResourceDisplayLabel;
    /// <summary>
    /// Inspector-set position and scale for ResourceDisplayLabel. RefreshCost picks the one-line or
    /// two-line pair depending on whether the label text has a line break.
    /// </summary>
    public Vector3 DisplayLabelOneLine_Position;
    public Vector3 DisplayLabelOneLine_Scale;
    public Vector3 DisplayLabelTwoLines_Position;
    public Vector3 DisplayLabelTwoLines_Scale;
    public RequirementBanner Requirements;
    public GameObject InfoButton;
    public UISprite InfoButtonBackground;
    public UIDragPanelContents DragPanelContents;
    public UICenterOnChild CenterWithinPanel;
    public BoxCollider Collider;
    public GameObject Badge;
    public TweenScale InfoScaleTween;
    public TweenPosition InfoPosTween;
    public UISprite Overlay;
    public GameObject GemCategorySpecial;
    public BuildingData BuildingWidgets;
    public BoostData BoostWidgets;
    public UISlider GemSlider;
    public GameObject GemSpendCancelButton;
    public Transform DefaultIconSlot;
    public Transform GemResourceIconSlot;
    
    /// <summary>
    /// Host callbacks. Pressed fires on every press or release message, Clicked when a purchase
    /// should go ahead (directly or when the rush ends), InfoClicked from the info button, and
    /// WidgetsChanged after a rush starts or stops.
    /// </summary>
    public Action<ShopItemData> Pressed;
    public Action<ShopItemData> Clicked;
    public Action<ShopItemButton> InfoClicked;
    public Action WidgetsChanged;
	
	/// <summary>
	/// Shared by all buttons. It is set when a button starts a rush countdown and cleared when one
	/// stops or when any button is enabled; while it is set, OnButtonClick ignores clicks on every
	/// button.
	/// </summary>
	public static bool s_isAnyRushTimerShowing = false;
    private static Color AffordableColor = Color.white;
    private static Color NotAffordableColor = Color.red;
    private static Color NoCapacityColor = Color.white;
    private static Color YesCapacityColor = Color.white;
    /// <summary>
    /// Icon background tints for the normal and grayed states, applied by SetGrayscale.
    /// </summary>
    private static Color BackgroundColor = new Color(0.28f, 0.39f, 0.47f);
    private static Color BackgroundGreyColor = new Color(0.47f, 0.47f, 0.47f);
    /// <summary>
    /// Ribbon colors for gem pack flags and for requirement banners.
    /// </summary>
    private static Color BestValueColor = new Color(0.3f, 0.7f, 0.05f);
    private static Color MostPopularColor = new Color(0.0f, 0.75f, 1.0f);
    private static Color DefaultBannerColor = new Color(0.30f, 0.35f, 0.66f);
    private static Color ChallengeBannerColor = new Color(0.30f, 0.70f, 0.05f);

    /// <summary>
    /// Seconds a press is held back on a horizontally scrollable panel, so OnDrag can turn it into
    /// a scroll instead.
    /// </summary>
    private const float PressDelay = 0.1f;
    /// <summary>
    /// Smallest horizontal delta in a single drag event that cancels a press that has already
    /// started; smaller moves keep the press.
    /// </summary>
    private const float ClickDisanceThresholdX = 5f;

    private bool m_isEnabled = true;

    private ShopItemData m_data;
    private bool m_isMaxBuilt;

    /// <summary>
    /// Set when data arrives while the object is inactive, so OnEnable knows to refresh.
    /// </summary>
    private bool m_needsRefresh;
    /// <summary>
    /// Remembers that HideRequirementsIfVisible hid the banner, so ResetRequirementsVisibility only
    /// shows again a banner that was showing before.
    /// </summary>
    private bool m_requirementsWereVisible;
    /// <summary>
    /// Countdown to a delayed press. Above zero means a press is pending; Update starts the press
    /// when it reaches zero, and EndButtonPress clears it.
    /// </summary>
    private float m_pressTimer;
    private bool m_allowDrag;
    /// <summary>
    /// Set once a drag has cancelled the press, so the OnClick that follows is not forwarded to the
    /// child.
    /// </summary>
    private bool m_wasDragged;

    /// <summary>
    /// Seconds left on the rush countdown; any value above zero counts as a rush in progress.
    /// </summary>
    private float m_gemSpendTimer;

    /// <summary>
    /// Label showing the boost countdown. SetTimerLabel may supply one; otherwise UpdateBoostTimer
    /// falls back to BoostWidgets.TimerText.
    /// </summary>
    private UILabel m_timerLabel;
    private bool m_showTimerLabel;

    /// <summary>
    /// Side margin used for the title width when no info button is shown.
    /// </summary>
    private static float Padding = 5;

    /// <summary>
    /// Setting the data always refreshes, now or on the next enable, even when the same object is
    /// assigned again.
    /// </summary>
    public ShopItemData ItemData
    {
        get { return m_data; }
        set { m_data = value; OnDataChanged(); }
    }

    public bool IsEnabled
    {
        get { return m_isEnabled; }
        set { m_isEnabled = value; }
    }

    public bool IsMaxBuilt
    {
        get { return m_isMaxBuilt; }
        set { m_isMaxBuilt = value; }
    }

    /// <summary>
    /// The collider's 3D size converted to Vector2, which drops the depth.
    /// </summary>
    public Vector2 Size
    {
        get { return Collider.size; }
    }

	void Awake()
	{
		// Kept off so the panel only snaps to this child when CenterOnMe asks for it.
		CenterWithinPanel.enabled = false;
        // The static event holds a reference to this button until the matching removal runs.
        SpenderConversionOfferController.OnChangeEnabled += RefreshGemCategorySpecial;
	}

    void Destroy()
    {
        SpenderConversionOfferController.OnChangeEnabled -= RefreshGemCategorySpecial;
    }

    void OnEnable()
	{
		// Enabling any button clears the shared rush flag.
		s_isAnyRushTimerShowing = false;
        if (m_needsRefresh)
        {
            Refresh();
        }
    }

    void OnDisable()
    {
        // A running countdown is stopped rather than completed when the widget is hidden. Stopping
        // also refreshes the button and notifies the host.
        if (IsRushTimerShowing)
        {
            StopGemSpendTimer();
        }
    }

    void Update()
    {
        // Delayed press: when the countdown set by OnPress reaches zero without a drag, the child
        // button receives its press.
        if (m_pressTimer > 0f)
        {
            m_pressTimer -= Time.deltaTime;
            if (m_pressTimer <= 0f)
            {
                StartButtonPress();
            }
        }

        // Rush countdown. Reaching zero stops it and fires Clicked, which is how a gem purchase
        // finally goes through. Until then the slider shows the fraction left; for example, 1.5 of
        // 3 seconds gives 0.5.
        if (IsRushTimerShowing)
        {
            m_gemSpendTimer -= Time.deltaTime;
            if (m_gemSpendTimer <= 0f)
            {
                StopGemSpendTimer();
                if (Clicked != null)
                {
                    Clicked(m_data);
                }
            }
            else
            {
                GemSlider.sliderValue = m_gemSpendTimer / GameManager.CoreData.rush_timer_s;
            }
        }

        // While the timer label is visible, boost buttons query the player's boost state every
        // frame so the countdown text stays current.
        if (m_data is ShopBoostData && m_timerLabel != null && m_timerLabel.gameObject.activeInHierarchy)
        {
            ShopBoostData boostData = m_data as ShopBoostData;
            Boost boost = boostData.Boost;

            PlayerData.ActiveBoostRecord activeBoost;
            long boostTimerLeft = 0;
            long cooldownTimeLeft = 0;
            bool canPurchase = true;
            GetBoostInfo(boost, out activeBoost, out boostTimerLeft, out cooldownTimeLeft, out canPurchase);
            UpdateBoostTimer(boost, boostTimerLeft, cooldownTimeLeft);
        }
    }

    public void OnButtonClick()
    {
		// The badge is cleared even when the click is then ignored below.
		BadgeController.DisableBadge (m_data.Name);
		
		
		if (IsRushTimerShowing || s_isAnyRushTimerShowing)
		{
			return;
		}

        ShopResourceItemData resourceData = m_data as ShopResourceItemData;
        // A grayscale icon on a resource item marks it as unavailable (see RefreshResource). The
        // click then only queues a storage warning for gold or stone and buys nothing.
        if (resourceData != null && Icon.Grayscale)
        {
            switch (resourceData.ResourceType)
            {
                case DungeonCubeResourceType.DCRT_GOLD:
                    CenterScreenMessage.QueueCenterMessage(StringTables.Ui["ERROR_NOT_ENOUGH_GOLD_CAPACITY"], AudioController.VoiceError.LowGoldStorage);
                    break;
                case DungeonCubeResourceType.DCRT_STONE:
                    CenterScreenMessage.QueueCenterMessage(StringTables.Ui["ERROR_NOT_ENOUGH_STONE_CAPACITY"], AudioController.VoiceError.LowStoneStorage);
                    break;
                default:
                    break;
            }

            return;
        }

        // With gem notifications on, a gem purchase never reports Clicked directly. If
        // NotifyPurchaseMoreGems returns false, boosts ask for confirmation first and other items
        // go straight to the rush countdown, and Update fires Clicked when it ends. If it returns
        // true, nothing more happens here.
        if (m_data.GemCost > 0 && GameSettingsWindow.GemNotifications)
        {
            if (!DkUtil.NotifyPurchaseMoreGems(m_data.GemCost))
            {
                ShopBoostData boostData = m_data as ShopBoostData;
                if (boostData != null)
                {
                    DialogWindow.DialogButtonParams yes = new DialogWindow.DialogButtonParams(StringTables.Ui["DIALOG_YES"], StartGemSpendTimer, DialogWindow.YesButtonColor);
                    DialogWindow.DialogButtonParams no = new DialogWindow.DialogButtonParams(StringTables.Ui["DIALOG_NO"], null, DialogWindow.NoButtonColor);
                    DialogWindow.ShowModal(StringTables.Boost["WISH_TO_PURCHASE_BOOST_TITLE"], StringTables.Boost["WISH_TO_PURCHASE_BOOST"], yes, no, false);
                }
                else
                {
                    StartGemSpendTimer();
                }
            }

            return;
        }

        // Let whoever is hosting this button know that we were clicked
        if (Clicked != null)
        {
            Clicked(m_data);
        }
    }

    private void OnInfoClicked()
    {
        if (InfoClicked != null)
        {
            InfoClicked(this);
        }
    }

    /// <summary>
    /// Pressed is reported before the enabled and rush checks, so the host also hears about presses
    /// on disabled buttons.
    /// </summary>
    private void OnPress(bool pressed)
    {
        if (Pressed != null)
        {
            Pressed(m_data);
        }

        if (!m_isEnabled || IsRushTimerShowing)
        {
            return;
        }

        if (pressed)
        {
            // If we're inside a tutorial, don't allow a drag
            // If we're inside the horizontal drag panel, allow a drag
            // Everything else is pretty rigid in this panel
            if (DkUtil.InAnyTutorial || !DragPanelContents.draggablePanel.shouldMoveHorizontally)
            {
                StartButtonPress();
                m_allowDrag = false;
            }
            else
            {
                // Delay starting the press in case the user drags some distance horizontally to scroll the panel
                m_pressTimer = ShopItemButton.PressDelay;
                m_allowDrag = true;
            }

            // Cleared on every new press, so a drag from an earlier gesture does not block this
            // click.
            m_wasDragged = false;
        }
        else
        {
            // On release the press ends at once. If it was still pending, this also cancels the
            // delayed start, because EndButtonPress zeroes the timer.
            EndButtonPress();
        }
    }

    private void OnClick()
    {
        // Forwarded only when no drag cancelled the press and NGUI's last hit collider is this
        // button's own, so the touch ended over it.
        if (!m_wasDragged && UICamera.lastHit.collider == this.collider)
        {
            // Call the Child's OnClick, rather than its OnPress, because we've "only just let go if the player is over our PanelButton object"
            Button.SendMessage("OnClick");
        }
    }

    private void OnDrag(Vector2 delta)
    {
        if (!m_allowDrag)
        {
            return;
        }
        
        // Example: after the press has started, a drag event with delta.x = 3 keeps it and one
        // with -6 ends it as a swipe. While the press is still pending, any drag ends it.
        bool dragDistanceExceeded = Mathf.Abs(delta.x) >= ShopItemButton.ClickDisanceThresholdX;
        if (m_pressTimer > 0f || dragDistanceExceeded)
        {
            // If enough dragging is done, then it's not a click, it's a swipe to the shop panel
            m_wasDragged = true;
            EndButtonPress();
        }
    }

    /// <summary>
    /// Cancelling only stops the countdown, so Clicked is never fired for it.
    /// </summary>
    private void OnCancelGemSpendClicked()
    {
        AudioController.PostEvent(AudioController.Ui.CancelBuild);
        StopGemSpendTimer();
    }

    public void SetEnabled(bool isEnabled)
    {
        m_isEnabled = isEnabled;
    }

    /// <summary>
    /// Text colors are reset to AffordableColor here whatever the flag. RefreshCost sets the real
    /// colors later, so any SetGrayscale call made after RefreshCost turns the cost text white
    /// again.
    /// </summary>
    public void SetGrayscale(bool isGrayscale)
    {
        Icon.Grayscale = isGrayscale;

        IconBackground.grayscale = isGrayscale;
        IconBackground.color = isGrayscale ? BackgroundGreyColor : BackgroundColor;

        Border.grayscale = isGrayscale;

        ResourceDisplayBackground.grayscale = isGrayscale;
        ResourceDisplayLabel.color = AffordableColor;

        if (InfoButtonBackground != null)
        {
            InfoButtonBackground.grayscale = isGrayscale;
        }

        if (UpperTitle.Background != null)
        {
            UpperTitle.Background.grayscale = isGrayscale;
        }

        if (BuildingWidgets != null)
        {
            if (BuildingWidgets.BuildTimeIcon != null)
            {
                BuildingWidgets.BuildTimeIcon.grayscale = isGrayscale;
            }
            if (BuildingWidgets.FootprintIcon != null)
            {
                BuildingWidgets.FootprintIcon.grayscale = isGrayscale;
            }
            if (BuildingWidgets.CapacityIcon != null)
            {
                BuildingWidgets.CapacityIcon.grayscale = isGrayscale;
            }
        }

        if (ResourceDisplay != null)
        {
            ResourceDisplay.SetResourceTextColor(ResourceMeter.Resource.Gold, AffordableColor);
            ResourceDisplay.SetResourceTextColor(ResourceMeter.Resource.Stone, AffordableColor);
            ResourceDisplay.SetResourceTextColor(ResourceMeter.Resource.Gems, AffordableColor);
            ResourceDisplay.SetResourceTextColor(ResourceMeter.Resource.Dreadstones, AffordableColor);
        }
    }

    public void ShowInfoButton()
    {
        if (InfoButton != null)
        {
            InfoButton.gameObject.SetActive(true);
        }
    }

    public void HideInfoButton()
    {
        if (InfoButton != null)
        {
            InfoButton.gameObject.SetActive(false);
        }
    }

    public void ShowOverlay()
    {
        if (Overlay != null)
        {
            Overlay.gameObject.SetActive(true);
        }
    }

    public void HideOverlay()
     {
        if (Overlay != null)
        {
            Overlay.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Checks activeInHierarchy, so a banner hidden only by an inactive ancestor is not recorded as
    /// visible.
    /// </summary>
    public void HideRequirementsIfVisible()
    {
        if (Requirements != null && Requirements.Parent.gameObject.activeInHierarchy)
        {
            Requirements.Parent.gameObject.SetActive(false);
            m_requirementsWereVisible = true;
        }
    }

    public void ResetRequirementsVisibility()
    {
        if (m_requirementsWereVisible)
        {
            m_requirementsWereVisible = false;
            Requirements.Parent.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Ignores the call when no banner is wired or no requirement is given. Otherwise it hides the
    /// building stats and cost, fills the banner, and tints the ribbon with the color
    /// GetRequirementsDisplay chose.
    /// </summary>
    public void SetUnlockRequirements(RequirementsData.Requirement requirement)
    {
        if (Requirements == null || Requirements.Parent == null || requirement == null)
        {
            return;
        }

        HideObjectsForRequirements();

        string text = string.Empty;
        int tier = 0;
        Color color = DefaultBannerColor;
        GetRequirementsDisplay(requirement, out text, out tier, out color);

        Requirements.Set(text, tier);
        BannerBackground.SetColor(color);
    }

    /// <summary>
    /// Builds the message about raising a building cap. Nothing happens unless quarries or mines
    /// are needed, or a named building with a positive level is given.
    /// </summary>
    public void SetCapacityRequirements(bool quarries, bool mines, string building, int buildingLevel)
    {
        if (Requirements == null || Requirements.Parent == null)
        {
            return;
        }

        if (quarries || mines || (!string.IsNullOrEmpty(building) && buildingLevel > 0))
        {
            HideObjectsForRequirements();

            string text = string.Empty;
            string quarriesText = StringTables.Building["STONE_QUARRY_PLURAL_SHORT"];
            string minesText = StringTables.Building["GOLD_MINE_PLURAL_SHORT"];

            // With a building level, the text offers claiming and/or upgrading. For example,
            // quarries true, mines false and a building at level 3 use the claim-or-upgrade text
            // with the quarry name, and the banner shows 3.
            if (buildingLevel > 0)
            {
                if (quarries && mines)
                {
                    text = StringTables.Store["STORE_BANNER_CLAIM_EITHER_OR_UPGRADE", quarriesText, minesText, building];
                }
                else if (quarries)
                {
                    text = StringTables.Store["STORE_BANNER_CLAIM_OR_UPGRADE",quarriesText, building];
                }
                else if (mines)
                {
                    text = StringTables.Store["STORE_BANNER_CLAIM_OR_UPGRADE", minesText, building];
                }
                else
                {
                    text = StringTables.Store["STORE_BANNER_UPGRADE", building];
                }
                
                Requirements.Set(text, buildingLevel);
            }
            else
            {
                // Reached only when quarries or mines is true, so one of the three claim texts
                // always applies. No level is shown.
                if (quarries && mines)
                {
                    text = StringTables.Store["STORE_BANNER_CLAIM_EITHER", quarriesText, minesText];
                }
                else if (quarries)
                {
                    text = StringTables.Store["STORE_BANNER_CLAIM_ONE", quarriesText];
                }
                else if (mines)
                {
                    text = StringTables.Store["STORE_BANNER_CLAIM_ONE", minesText];
                }

                Requirements.Set(text, 0);
            }
        }
    }

    /// <summary>
    /// Releases any held press on the child. It then switches the centering component on and
    /// straight off, so its enable handling runs once on this child and it stays off as Awake left
    /// it.
    /// </summary>
    public void CenterOnMe()
    {
        Button.SendMessage("OnPress", false);
        CenterWithinPanel.enabled = true;
        CenterWithinPanel.enabled = false;
    }

    /// <summary>
    /// Expects BuildingWidgets.Parent to be assigned; the cost banner is optional.
    /// </summary>
    private void HideObjectsForRequirements()
    {
            BuildingWidgets.Parent.SetActive(false);
        if (CostBanner != null)
        {
            CostBanner.SetActive(false);
        }
    }

    /// <summary>
    /// Rebuilds the whole button. First every optional widget is reset to a neutral state, then the
    /// Refresh* steps below apply layout by item type. Later steps can override earlier ones; for
    /// example, RefreshBuilding or RefreshResource may gray out an item that was just reset to
    /// color.
    /// </summary>
    public virtual void Refresh()
    {
        SetEnabled(true);
        SetGrayscale(false);

        Requirements.Reset();

        if (CostBanner != null) 
        {
            CostBanner.SetActive(true);
        }

        if (ResourceDisplay != null)
        {
            ResourceDisplayLabel.gameObject.SetActive(false);
        }

        if (NameResourceDisplay != null)
        {
            NameResourceDisplay.gameObject.SetActive(false);
        }

        if (ResourceDisplayLabel != null)
        {
            ResourceDisplayLabel.gameObject.SetActive(false);
        }

        if (InfoButton != null)
        {
            InfoButton.gameObject.SetActive(false);
        }

        if (BuildingWidgets != null && BuildingWidgets.Parent != null)
        {
            BuildingWidgets.Parent.SetActive(false);
        }

        if (BoostWidgets != null && BoostWidgets.Parent != null)
        {
            BoostWidgets.Parent.SetActive(false);
        }

        if (Button != null)
        {
            UIButtonAudioEvent rootAudioEvent = Button.GetComponent<UIButtonAudioEvent>();
            if (rootAudioEvent != null)
            {
                rootAudioEvent.ClickedEvent = string.Empty;
            }
        }

        // Order matters. RefreshName clears SubtitleLabel before RefreshGems fills it, and the
        // cost colors from RefreshCost survive only if no later step calls SetGrayscale.
        RefreshIcon(m_data);
        RefreshName(m_data);
        RefreshCost(m_data);
        RefreshGems(m_data);
        RefreshBoost(m_data);
        RefreshResource(m_data);
        RefreshBuilding(m_data);
        RefreshBadge(m_data);
        RefreshGemCategorySpecial();

        // Resize the title to take up as much space as the button as it's allowed to
        // Not necessary for UIResourceDisplay objects
        if (InfoButtonBackground != null)
        {
            // The title width is the icon background width minus either two info-button widths or
            // two paddings. For example, a background of 200 and an info button of 30 give 140;
            // without the info button the result is 200 - 10 = 190. InfoButton is read whenever
            // InfoButtonBackground exists.
            float width = IconBackground.transform.localScale.x;
            if (InfoButton.gameObject.activeSelf)
            {
                width -= InfoButtonBackground.transform.localScale.x * 2;
            }
            else
            {
                width -= ShopItemButton.Padding * 2;
            }
            
            LowerTitle.Name.lineWidth = Mathf.FloorToInt(width);
        }

        ShopCategoryData categoryData = m_data as ShopCategoryData;
        // When purchasing is switched off, the Gems category only changes its look. m_isEnabled
        // stays as the earlier steps set it.
        if (categoryData != null && categoryData.Category == ShopData.Category.Gems 
			&& !DkUtil.IsSystemEnabled(ManifestData.SystemSwitchType.PURCHASING))
        {
            SetGrayscale(true);
        }
    }

    /// <summary>
    /// For boost submenu entries, the badge is disabled while a boost is running or cooling down
    /// and BoostWidgets exists; in every other case it is enabled.
    /// </summary>
    private void SetBadgeStatus()
    {
        if (m_data is ShopBoostData && m_data.IsSubMenu)
        {
            ShopBoostData boostData = m_data as ShopBoostData;
            Boost boost = boostData.Boost;

            PlayerData.ActiveBoostRecord activeBoost;
            long boostTimerLeft = 0;
            long cooldownTimeLeft = 0;
            bool canPurchase = true;
            GetBoostInfo(boost, out activeBoost, out boostTimerLeft, out cooldownTimeLeft, out canPurchase);

            bool isShown = boostTimerLeft > 0 || cooldownTimeLeft > 0;
            if (BoostWidgets != null && isShown)
            {
                BadgeController.DisableBadge(m_data.Name);
            }
            else
            {
                BadgeController.EnableBadge(m_data.Name);
            }
        }
    }

    /// <summary>
    /// Inactive objects are not refreshed now; the flag makes OnEnable do it later.
    /// </summary>
    private void OnDataChanged()
    {
        if (gameObject.activeInHierarchy)
        {
            Refresh();
        }
        else
        {
            m_needsRefresh = true;
        }
    }

    /// <summary>
    /// Disabling the drag contents stops the panel from scrolling while the press is held;
    /// EndButtonPress turns it back on.
    /// </summary>
    private void StartButtonPress()
    {
        Button.SendMessage("OnPress", true);
        DragPanelContents.enabled = false;
    }

    private void CancelButtonPress()
    {
        OnPress(false);
    }

    private void EndButtonPress()
    {
        Button.SendMessage("OnPress", false);
        DragPanelContents.enabled = true;
        m_pressTimer = 0f;
    }

    private void RefreshIcon(ShopItemData data)
    {
        // Reads m_data rather than the parameter; every call in Refresh passes m_data, so both are
        // the same object.
        Icon.ImageName = m_data.Icon;

        if (DefaultIconSlot != null)
        {
            Icon.transform.position = DefaultIconSlot.transform.position;

            // Fits the icon into the slot's scale while keeping its aspect ratio.
            DkUtil.FitKeepingRatio(Icon.transform, DefaultIconSlot.transform.localScale);
        }
    }

    /// <summary>
    /// Chooses where the name goes. Categories and submenus put it in ResourceDisplayLabel; gem
    /// packs show an amount and no title; gold and stone packs use the upper title with an amount;
    /// everything else uses the lower title.
    /// </summary>
    private void RefreshName(ShopItemData data)
    {
        string name = data.DisplayName;
        bool isNormalPriceDisplay = true;

        if (UseResourceLabelForTitle(data))
        {
            if (ResourceDisplayLabel != null)
            {
                ResourceDisplayLabel.gameObject.SetActive(true);
                ResourceDisplayLabel.text = name;
            }

            LowerTitle.SetName(string.Empty);
            UpperTitle.SetName(string.Empty);
        }
        else if (data is ShopGemsItemData)
        {
            if (NameResourceDisplay != null)
            {
                NameResourceDisplay.gameObject.SetActive(true);
                NameResourceDisplay.Elements[0].Resource = ResourceMeter.Resource.Gems;
                NameResourceDisplay.Elements[0].Icon.spriteName = DkUtil.GetResourceSpriteName(ResourceMeter.Resource.Gems);
                NameResourceDisplay.SetResource(ResourceMeter.Resource.Gems, ((ShopGemsItemData)data).Quantity, 0);
            }

            LowerTitle.SetName(string.Empty);
            UpperTitle.SetName(string.Empty);

            // Check for banners
            if (((ShopGemsItemData)data).bestValue)
            {
                // Only one ribbon color applies, in the order best value, most popular, then sale.
                // Any of them replaces BackgroundCost with the ribbon.
                BannerBackground.SetColor(BestValueColor);
                isNormalPriceDisplay = false;
            }
            else if (((ShopGemsItemData)data).mostPopular)
            {
                BannerBackground.SetColor(MostPopularColor);
                isNormalPriceDisplay = false;
            }
            else if (((ShopGemsItemData)data).OnSale)
            {
                BannerBackground.SetColor(DefaultBannerColor);
                isNormalPriceDisplay = false;
            }
        }
        else if (data is ShopResourceItemData && ((ShopResourceItemData)data).ResourceType != DungeonCubeResourceType.DCRT_GEMS)
        {
            LowerTitle.SetName(string.Empty);
            UpperTitle.SetName(name);

            if (NameResourceDisplay != null)
            {
                NameResourceDisplay.gameObject.SetActive(true);
                switch (((ShopResourceItemData)data).ResourceType)
                {
                    case DungeonCubeResourceType.DCRT_GOLD:
                        NameResourceDisplay.Elements[0].Resource = ResourceMeter.Resource.Gold;
                        NameResourceDisplay.Elements[0].Icon.spriteName = DkUtil.GetResourceSpriteName(ResourceMeter.Resource.Gold);
                        NameResourceDisplay.SetResource(ResourceMeter.Resource.Gold, (int)((ShopResourceItemData)data).Amount, 0);
                        break;
                    case DungeonCubeResourceType.DCRT_STONE:
                        NameResourceDisplay.Elements[0].Resource = ResourceMeter.Resource.Stone;
                        NameResourceDisplay.Elements[0].Icon.spriteName = DkUtil.GetResourceSpriteName(ResourceMeter.Resource.Stone);
                        NameResourceDisplay.SetResource(ResourceMeter.Resource.Stone, (int)((ShopResourceItemData)data).Amount, 0);
                        break;
                    default:
                        NameResourceDisplay.gameObject.SetActive(false);
                        break;
                }
            }
        }
        else
        {
            LowerTitle.SetName(name);
            UpperTitle.SetName(string.Empty);
        }
        
        // BackgroundCost must be assigned; it shows whenever no ribbon applies.
        BackgroundCost.gameObject.SetActive(isNormalPriceDisplay);
        if (BannerBackground != null && BannerBackground.Parent != null)
        {
            BannerBackground.Parent.SetActive(!isNormalPriceDisplay);
        }

        if (NameResourceBackground != null)
        {
            NameResourceBackground.gameObject.SetActive((data is ShopGemsItemData) || (data is ShopResourceItemData));
        }

        if (SubtitleLabel != null)
        {
            SubtitleLabel.text = string.Empty;
        }
    }

    /// <summary>
    /// During a rush the price is hidden completely. Otherwise categories and submenus show no
    /// price, and other items show costs per resource or, when every cost is zero, a text label.
    /// </summary>
    private void RefreshCost(ShopItemData data)
    {
        if (IsRushTimerShowing)
        {
            if (ResourceDisplay != null)
            {
                ResourceDisplay.gameObject.SetActive(false);
            }
            if (ResourceDisplayLabel != null)
            {
                ResourceDisplayLabel.gameObject.SetActive(false);
            }

            return;
        }

        if (ResourceDisplay != null)
        {
            if (UseResourceLabelForTitle(data))
            {
                ResourceDisplay.gameObject.SetActive(false);
                return;
            }

            // Each resource is colored on its own: a cost at or below the player's amount uses
            // AffordableColor, and a higher cost uses NotAffordableColor.
            if (ResourceDisplay != null)
            {
                // Cost colors
                ResourceDisplay.SetResourceTextColor(ResourceMeter.Resource.Gold, data.GoldCost <= GameManager.CurrentPlayer.gold ? AffordableColor : NotAffordableColor);
                ResourceDisplay.SetResourceTextColor(ResourceMeter.Resource.Stone, data.StoneCost <= GameManager.CurrentPlayer.stone ? AffordableColor : NotAffordableColor);
                ResourceDisplay.SetResourceTextColor(ResourceMeter.Resource.Gems, data.GemCost <= GameManager.CurrentPlayer.gems ? AffordableColor : NotAffordableColor);
                ResourceDisplay.SetResourceTextColor(ResourceMeter.Resource.Dreadstones, data.DreadstoneCost <= GameManager.CurrentPlayer.dreadstones ? AffordableColor : NotAffordableColor);
                ResourceDisplay.SetResourceTextColor(ResourceMeter.Resource.Battle, data.CombatPointsDeductibleCost <= GameManager.CurrentPlayer.combat_points_deductable ? AffordableColor : NotAffordableColor);

            }

            // The single label turns red when any one cost exceeds what the player holds. For
            // example, a gold cost of 500 with 400 gold makes it red even if every other cost is
            // covered.
            if (ResourceDisplayLabel != null)
            {
                ResourceDisplayLabel.color = (data.GoldCost <= GameManager.CurrentPlayer.gold 
                    && data.StoneCost <= GameManager.CurrentPlayer.stone
                    && data.GemCost <= GameManager.CurrentPlayer.gems
                    && data.DreadstoneCost <= GameManager.CurrentPlayer.dreadstones
                    && data.CombatPointsDeductibleCost <= GameManager.CurrentPlayer.combat_points_deductable) ? AffordableColor : NotAffordableColor;
            }
            
            // Cost label
            if (data.GoldCost > 0 || data.StoneCost > 0 || data.GemCost > 0 || data.DreadstoneCost > 0 || data.CombatPointsDeductibleCost > 0)
            {
                // Costs are cast to int for display.
                ResourceDisplay.gameObject.SetActive(true);
                ResourceDisplay.SetResource(ResourceMeter.Resource.Gold, (int)data.GoldCost);
                ResourceDisplay.SetResource(ResourceMeter.Resource.Stone, (int)data.StoneCost);
                ResourceDisplay.SetResource(ResourceMeter.Resource.Gems, (int)data.GemCost);
                ResourceDisplay.SetResource(ResourceMeter.Resource.Dreadstones, (int)data.DreadstoneCost);
                ResourceDisplay.SetResource(ResourceMeter.Resource.Battle, (int)data.CombatPointsDeductibleCost);
            }
            else
            {
                ResourceDisplay.gameObject.SetActive(false);

                if (ResourceDisplayLabel != null)
                {
                    ResourceDisplayLabel.gameObject.SetActive(true);

                    ShopGemsItemData gemData = data as ShopGemsItemData;
                    if (gemData != null)
                    {
                        // Gem packs show their localized store price, decorated in the order best
                        // value, most popular, then sale; the sale variants add SaleTag. A missing
                        // localized price shows the free text instead.
                        if (!string.IsNullOrEmpty(gemData.m_localizedPrice))
                        {
                            string newText = gemData.m_localizedPrice;
                            string salePercentageText = gemData.SaleTag;

                            // Check for sale, best value, or most popular
                            if (gemData.bestValue)
                            {
                                if (gemData.OnSale)
                                {
                                    newText = StringTables.Store.GetValue("STORE_COST_PERCENT_OFF_VALUE", gemData.m_localizedPrice, salePercentageText);
                                }
                                else
                                {
                                    newText = StringTables.Store.GetValue("STORE_COST_BEST_VALUE", gemData.m_localizedPrice);
                                }
                            }
                            else if (gemData.mostPopular)
                            {
                                if (gemData.OnSale)
                                {
                                    newText = StringTables.Store.GetValue("STORE_COST_PERCENT_OFF_POPULAR", gemData.m_localizedPrice, salePercentageText);
                                }
                                else
                                {
                                    newText = StringTables.Store.GetValue("STORE_COST_MOST_POPULAR", gemData.m_localizedPrice);
                                }
                            }
                            else if (gemData.OnSale)
                            {
                                newText = StringTables.Store.GetValue("STORE_COST_PERCENT_OFF", gemData.m_localizedPrice, salePercentageText);
                            }

                            ResourceDisplayLabel.text = newText;
                        }
                        else
                        {
                            ResourceDisplayLabel.text = StringTables.Store["STORE_RESOURCE_COST_FREE"];
                        }
                    }
                    else if (data is ShopBuildingItemData)
                    {
                        ResourceDisplayLabel.text = StringTables.Store["STORE_RESOURCE_COST_FREE"];
                    }
                    else
                    {
                        ResourceDisplayLabel.text = string.Empty;
                    }

                    // Position and scale come from the inspector values, chosen by whether the
                    // text has a line break; z is kept from the current position.
                    if (ResourceDisplayLabel.text.Contains("\n"))
                    {
                        ResourceDisplayLabel.transform.localPosition = new Vector3(DisplayLabelTwoLines_Position.x, DisplayLabelTwoLines_Position.y, ResourceDisplayLabel.transform.localPosition.z);
                        ResourceDisplayLabel.transform.localScale = DisplayLabelTwoLines_Scale;
                    }
                    else
                    {
                        ResourceDisplayLabel.transform.localPosition = new Vector3(DisplayLabelOneLine_Position.x, DisplayLabelOneLine_Position.y, ResourceDisplayLabel.transform.localPosition.z);
                        ResourceDisplayLabel.transform.localScale = DisplayLabelOneLine_Scale;
                    }
                }
            }
        }
    }

    private bool UseResourceLabelForTitle(ShopItemData data)
    {
        // Show "x Stone" as a label with no icon for these item types
        return data is ShopCategoryData || data.IsSubMenu;
    }

    /// <summary>
    /// Runs only for building items. Fills the stat row, then grays and disables the button when
    /// the placed count reaches the current cap, or grays it and shows an unlock banner when the
    /// tier's requirements are not met.
    /// </summary>
    private void RefreshBuilding(ShopItemData data)
    {
        ShopBuildingItemData buildingData = data as ShopBuildingItemData;
        if (buildingData == null)
        {
            return;
        }

        if (InfoButton != null)
        {
            InfoButton.gameObject.SetActive(true);
        }

        TieredBuildingData tieredBuildingData = buildingData.Data;
        global::BuildingData building = tieredBuildingData.GetTier((int)buildingData.Tier);

        uint cap = GameManager.DungeonData.GetBuildingCap(tieredBuildingData.building_name);
        uint count = (uint)GameManager.DungeonData.GetBuildingCount(tieredBuildingData.building_name);

        if (BuildingWidgets != null && BuildingWidgets.Parent != null)
        {
            BuildingWidgets.Parent.SetActive(true);

            if (BuildingWidgets.BuildTime != null)
            {
                // build_time_m is in minutes; for example, 5 becomes 300 seconds for the
                // formatter.
                BuildingWidgets.BuildTime.text = DkUtil.FormatTimerTextS(building.build_time_m * 60.0f, true);
            }

            if (BuildingWidgets.Footprint != null)
            {
                BuildingWidgets.Footprint.text = StringTables.Building["FORMAT_FOOTPRINT", tieredBuildingData.size_x, tieredBuildingData.size_y];
            }

            if (BuildingWidgets.Capacity != null)
            {
                BuildingWidgets.Capacity.text = StringTables.Building["FORMAT_CAPACITY", count, cap];
                BuildingWidgets.Capacity.color = (count < cap) ? YesCapacityColor : NoCapacityColor;
            }

            if (tieredBuildingData.UnlimitedCapacity)
            {
                BuildingWidgets.CapacityIcon.enabled = false;
                BuildingWidgets.Capacity.enabled = false;
            }
        }

        IsMaxBuilt = false;
        // A cap of zero, or an unlimited building, never counts as full. IsMaxBuilt is computed
        // again on every refresh of a building item.
        if (cap > 0 && count >= cap && !tieredBuildingData.UnlimitedCapacity)
        {
            SetGrayscale(true);
            SetEnabled(false);

            // At the absolute maximum, the price is replaced by a max-built label. Below it, the
            // banner tells the player what raises the cap.
            if (count >= DkUtil.GetMaxBuildingCap(tieredBuildingData.building_name))
            {
                ResourceDisplay.gameObject.SetActive(false);
                ResourceDisplayLabel.gameObject.SetActive(true);
                ResourceDisplayLabel.text = StringTables.Store["STORE_MAX_BUILT"];

                IsMaxBuilt = true;
            }
            else
            {
                bool hasQuarry = false;
                bool hasMine = false;
                string capacityBuilding = string.Empty;
                int buildingLevel = 0;

                // Gold mines and stone quarries are recognized by comparing display names with the
                // localized names. The first other building that has tier data supplies the name
                // and level, with its tier clamped to MaxTier before conversion. The scan stops
                // once all three are found.
                foreach (var pair in DkUtil.BuildingsToIncreaseCapacityOf(tieredBuildingData.building_name))
                {
                    string name = DkUtil.GetBuildingDisplayName(pair.Key);
                    if (name == StringTables.Building["BUILDING_GOLD_MINE"])
                    {
                        hasMine = true;
                    }
                    else if (name == StringTables.Building["BUILDING_STONE_QUARRY"])
                    {
                        hasQuarry = true;
                    }
                    else if (string.IsNullOrEmpty(capacityBuilding))
                    {
                        TieredBuildingData buildingCapacityData = GameManager.CoreData.GetTieredBuildingData(pair.Key);
                        if (buildingCapacityData != null)
                        {
                            capacityBuilding = name;
                            int tier1 = Mathf.Min(pair.Value, buildingCapacityData.MaxTier);
                            buildingLevel = DkUtil.NumericTier(pair.Key, tier1);
                        }
                    }

                    if (hasQuarry && hasMine && !string.IsNullOrEmpty(capacityBuilding))
                    {
                        break;
                    }
                }

                SetCapacityRequirements(hasQuarry, hasMine, capacityBuilding, buildingLevel);

                if (BannerBackground != null && BannerBackground.Parent != null)
                {
                    BannerBackground.Parent.SetActive(true);
                }
            }
        }
        else if (!building.requirements.MeetsRequirements(GameManager.CurrentPlayer))
        {
            // The second call fetches the first unmet requirement for the banner. The button stays
            // enabled and is only grayed.
            RequirementsData.Requirement requirement;
            building.requirements.MeetsRequirements(GameManager.CurrentPlayer, out requirement);
            SetUnlockRequirements(requirement);
            SetGrayscale(true);
        }
    }

    /// <summary>
    /// Runs only for boost items that have boost widgets. Sets the duration title, then builds
    /// either a compact submenu entry with timer and badge, or a full entry with perks and purchase
    /// state.
    /// </summary>
    private void RefreshBoost(ShopItemData data)
    {
        ShopBoostData boostData = data as ShopBoostData;
        if (boostData == null)
        {
            return;
        }

        if (BoostWidgets == null)
        {
            return;
        }

        Boost boost = boostData.Boost;

        if (InfoButton != null)
        {
            InfoButton.gameObject.SetActive(true);
        }

        if (BoostWidgets.Parent != null)
        {
            BoostWidgets.Parent.SetActive(!IsRushTimerShowing);
        }

        // Set the time in shop title to the dureation time
        string title = "+" + DkUtil.FormatTimerTextS(boost.duration_hours * 3600, false);
        // duration_hours times 3600 gives seconds; for example, 24 hours becomes 86400.
        LowerTitle.SetName(title);

        // If we're showing a rush timer, we don't want to do anything with the timer text or other useless widgets
        if (IsRushTimerShowing && !data.IsSubMenu)
        {
            return;
        }

        PlayerData.ActiveBoostRecord activeBoost;
        long boostTimerLeft = 0;
        long cooldownTimeLeft = 0;
        bool canPurchase = true;
        GetBoostInfo(boost, out activeBoost, out boostTimerLeft, out cooldownTimeLeft, out canPurchase);

        UpdateBoostTimer(boost, boostTimerLeft, cooldownTimeLeft);

        // If it's a submenu, we only want to show a timer
        if (data.IsSubMenu)
        {
            // Badge handles boosts that are currently running already
            bool isShown = boostTimerLeft > 0 || cooldownTimeLeft > 0;

            BoostWidgets.Perk1.Parent.SetActive(false);
            BoostWidgets.Perk2.Parent.SetActive(false);
            BoostWidgets.Perk3.Parent.SetActive(false);
            BoostWidgets.Perk4.Parent.SetActive(false);

            LowerTitle.Parent.SetActive(false);

            if (isShown)
            {
                BadgeController.DisableBadge(data.Name);
            }
            else
            {
                BadgeController.EnableBadge(data.Name);
            }

            return;
        }
        
        // Grays and disables the button while the boost is on cooldown.
        SetGrayscale(!canPurchase);
        SetEnabled(canPurchase);

        var perkIconData = DkUtil.GetBoostPerkIconData(boost);

        // Set the perks on the boost button
        System.Action<BoostData.Perk, string, int, Transform> setPerk = (BoostData.Perk perk, string sprite, int bonus, Transform trans) => 
        {
            // An empty sprite hides the perk. Only a shown perk reads trans, so null is passed
            // when clearing.
            bool isShown = sprite != string.Empty;
            perk.Parent.SetActive(isShown);
            if (isShown)
            {
                perk.Icon.spriteName = sprite;
                perk.Icon.MakePixelPerfect();
                perk.Text.text = DkUtil.FormatAmountPercentText(DkUtil.GetBoostDisplayValue(bonus));

                perk.Parent.transform.localPosition = trans.localPosition;
            }
        };

        // Set them to nothing so that we don't have to deal with any leftover boosts if we change their
        // boost perk layout
        setPerk(BoostWidgets.Perk1, string.Empty, 0, null);
        setPerk(BoostWidgets.Perk2, string.Empty, 0, null);
        setPerk(BoostWidgets.Perk3, string.Empty, 0, null);
        setPerk(BoostWidgets.Perk4, string.Empty, 0, null);

        // Layout by perk count: four fill the corners; three use both upper corners plus lower
        // center; two use the lower corners; one sits lower center. Entries beyond four are not
        // shown.
        if (perkIconData.Count >= 4)
        {
            setPerk(BoostWidgets.Perk1, perkIconData[0].First, perkIconData[0].Second, BoostWidgets.UpperLeftPerkSlot);
            setPerk(BoostWidgets.Perk2, perkIconData[1].First, perkIconData[1].Second, BoostWidgets.UpperRightPerkSlot);
            setPerk(BoostWidgets.Perk3, perkIconData[2].First, perkIconData[2].Second, BoostWidgets.LowerLeftPerkSlot);
            setPerk(BoostWidgets.Perk4, perkIconData[3].First, perkIconData[3].Second, BoostWidgets.LowerRightPerkSlot);
        }
        else if (perkIconData.Count >= 3)
        {
            setPerk(BoostWidgets.Perk1, perkIconData[0].First, perkIconData[0].Second, BoostWidgets.UpperLeftPerkSlot);
            setPerk(BoostWidgets.Perk2, perkIconData[1].First, perkIconData[1].Second, BoostWidgets.UpperRightPerkSlot);
            setPerk(BoostWidgets.Perk3, perkIconData[2].First, perkIconData[2].Second, BoostWidgets.LowerCenterPerkSlot);
        }
        else if (perkIconData.Count >= 2)
        {
            setPerk(BoostWidgets.Perk1, perkIconData[0].First, perkIconData[0].Second, BoostWidgets.LowerLeftPerkSlot);
            setPerk(BoostWidgets.Perk2, perkIconData[1].First, perkIconData[1].Second, BoostWidgets.LowerRightPerkSlot);
        }
        else if (perkIconData.Count == 1)
        {
            setPerk(BoostWidgets.Perk1, perkIconData[0].First, perkIconData[0].Second, BoostWidgets.LowerCenterPerkSlot);
        }
    }

    /// <summary>
    /// Times are differences from SyncClock.Current in its units. Bundles match the player's active
    /// record by the bundle type and other boosts by their own type; cooldown records match by
    /// boost id.
    /// </summary>
    private void GetBoostInfo(Boost boost, out PlayerData.ActiveBoostRecord activeBoost, out long boostTimeLeft, out long cooldownTimeLeft, out bool canPurchase)
    {
        boostTimeLeft = 0;
        cooldownTimeLeft = 0;
        canPurchase = true;

        if (boost.IsBundle)
        {
            activeBoost = GameManager.CurrentPlayer.active_boosts.Find((b) => b.type == (uint)BoostType.BT_BUNDLE);
        }
        else
        {
            activeBoost = GameManager.CurrentPlayer.active_boosts.Find((b) => b.type == boost.type);
        }

        if (activeBoost != null && activeBoost.expires > SyncClock.Current)
        {
            // We have an active boost running
            boostTimeLeft = (long)(activeBoost.expires - SyncClock.Current);
        }

        // Is this boost on cooldown?
        PlayerData.BoostCooldown boostCooldown = GameManager.CurrentPlayer.boost_cooldowns.Find((b) => b.id == boost.id);
        // A cooldown still in the future blocks purchase, but its remaining time is reported only
        // once the record's expiry has passed. For example, with expires 100 and cooldown 200: at
        // 150 purchase is blocked and 50 is left; at 80 purchase is blocked and cooldownTimeLeft
        // stays 0.
        if (boostCooldown != null && boostCooldown.cooldown > SyncClock.Current)
        {
            canPurchase = false;
            if (boostCooldown.expires < SyncClock.Current)
            {
                cooldownTimeLeft = (long)(boostCooldown.cooldown - SyncClock.Current);
            }
        }
    }

    /// <summary>
    /// Lets the host supply the countdown label. It is activated the first time UpdateBoostTimer
    /// has text for it.
    /// </summary>
    public void SetTimerLabel(UILabel timerText)
    {
        m_timerLabel = timerText;
        m_showTimerLabel = true; // Hack because setting default to BoostWidgets.TimerText causes it to show up too quickly on the screen
    }

    /// <summary>
    /// Writes the countdown text and sets the cost area for a boost from the times GetBoostInfo
    /// produced.
    /// </summary>
    private void UpdateBoostTimer(Boost boost, long boostTimeLeft, long cooldownTimeLeft)
    {
        if (m_timerLabel == null)
        {
            m_timerLabel = BoostWidgets.TimerText;
        }

        bool isShown = boostTimeLeft > 0 || cooldownTimeLeft > 0;

        // Timer is only shown on the submenu button while the boost is active or cooling down
        BoostWidgets.TimerText.gameObject.SetActive(isShown && m_data.IsSubMenu);
        BoostWidgets.TimerBackground.gameObject.SetActive(isShown && m_data.IsSubMenu);
        if (isShown)
        {
            bool isOnCooldown = cooldownTimeLeft > 0;
            bool isActive = boostTimeLeft > 0;
            // Active time wins over cooldown time when both are set.
            string timeText = DkUtil.FormatShortTimerTextMS(isActive ? boostTimeLeft : cooldownTimeLeft, 2);
            m_timerLabel.text = StringTables.Store[isActive ? "STORE_EXPIRES" : "STORE_COOLDOWN", timeText];

            if (m_showTimerLabel)
            {
                m_timerLabel.gameObject.SetActive(true);
                m_showTimerLabel = false;
            }

            // The background width follows the label: scaled text width plus the label's offset on
            // both sides. For example, a width of 80 at scale 0.5 with offset 6 gives 40 + 12 =
            // 52.
            Bounds labelBounds = NGUIMath.CalculateRelativeWidgetBounds(m_timerLabel.transform);
            float labelOffset = m_timerLabel.transform.localPosition.x - BoostWidgets.TimerBackground.transform.localPosition.x;
            float backgroundWidth = labelBounds.size.x * m_timerLabel.transform.localScale.x + 2f * labelOffset;

            Vector3 localScale = BoostWidgets.TimerBackground.transform.localScale;
            localScale.x = backgroundWidth;
            BoostWidgets.TimerBackground.transform.localScale = localScale;

            // On cooldown the cost area shows a status text instead of the price.
            if (isOnCooldown)
            {
                ResourceDisplayLabel.gameObject.SetActive(true);
                ResourceDisplay.gameObject.SetActive(false);
                ResourceDisplayLabel.text = StringTables.Store[isActive ? "STORE_BOOST_ACTIVE" : "STORE_BOOST_COOLDOWN"];
            }
        }
        else if (!m_data.IsSubMenu)
        {
            // With no timer running and not a submenu, the gem price is shown again.
            ResourceDisplayLabel.gameObject.SetActive(false);
            ResourceDisplay.gameObject.SetActive(true);
            ResourceDisplay.ResetValues();
            ResourceDisplay.SetResource(ResourceMeter.Resource.Gems, (int)boost.gem_cost, 0);
        }
    }

	/// <summary>
	/// Runs only for resource packs. Grays out and disables packs with no gem cost, and gold or
	/// stone packs whose storage is already full. The storage-full text is set either way but is
	/// only visible when the pack is grayed.
	/// </summary>
	private void RefreshResource(ShopItemData data)
    {
        ShopResourceItemData resourceData = data as ShopResourceItemData;
        if (resourceData == null)
        {
            return;
        }

        bool grayout = resourceData.GemCost == 0;

        // Get the player better materials than these
        if (!grayout && GameManager.CurrentPlayer != null)
        {
		    // For example, 10000 gold with MaxGold 10000 grays the gold pack.
		    grayout |= (data is ShopGoldItemData && GameManager.CurrentPlayer.gold >= GameManager.CurrentPlayer.MaxGold)
                || (data is ShopStoneItemData && GameManager.CurrentPlayer.stone >= GameManager.CurrentPlayer.MaxStone);
        }
        SetGrayscale(grayout);
        SetEnabled(!grayout);

        ResourceDisplay.gameObject.SetActive(!grayout);
        ResourceDisplayLabel.gameObject.SetActive(grayout);

        if (NameResourceBackground != null)
        {
            NameResourceBackground.gameObject.SetActive(!grayout);
        }

        if (data is ShopGoldItemData)
        {
            ResourceDisplayLabel.text = StringTables.Store["STORE_GOLD_FULL"];
        }
        else if (data is ShopStoneItemData)
        {
            ResourceDisplayLabel.text = StringTables.Store["STORE_STONE_FULL"];
        }

        if (GemResourceIconSlot != null)
        {
            Icon.transform.position = GemResourceIconSlot.transform.position;
        }

        if (grayout)
        {
            GemSpendCancelButton.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Gem packs show their quantity as the subtitle; this runs after RefreshName has cleared it.
    /// </summary>
    private void RefreshGems(ShopItemData data)
    {
        ShopGemsItemData gemData = data as ShopGemsItemData;
        if (gemData == null)
        {
            return;
        }

        if (SubtitleLabel != null)
        {
            SubtitleLabel.text = DkUtil.FormatAmountText(gemData.Quantity);
        }

        if (GemResourceIconSlot != null)
        {
            Icon.transform.position = GemResourceIconSlot.transform.position;
        }
    }

    /// <summary>
    /// Badge visibility comes from BadgeController by item name. Items whose exact type is
    /// ShopCategoryData are not added to the disable cache; subclasses of it are.
    /// </summary>
    private void RefreshBadge(ShopItemData data)
    {
        Badge.SetActive(BadgeController.IsBadgeEnabled(data.Name));

        if (data.GetType() != typeof(ShopCategoryData))
        {
            BadgeController.AddToDisableCache(data.Name);
        }
    }

    /// <summary>
    /// Also the handler for SpenderConversionOfferController.OnChangeEnabled. Shows the special
    /// widget only on the Gems category entry.
    /// </summary>
    private void RefreshGemCategorySpecial()
    {
        if (GemCategorySpecial == null)
        {
            return;
        }

        GemCategorySpecial.SetActive(m_data is ShopCategoryData && ((ShopCategoryData)m_data).Category == ShopData.Category.Gems);
    }

    /// <summary>
    /// The timer is set before Refresh so that Refresh sees the rush and hides the price and boost
    /// widgets. The host is told afterwards because the layout changed.
    /// </summary>
    private void StartGemSpendTimer()
    {
		s_isAnyRushTimerShowing = true;
		
        m_gemSpendTimer = GameManager.CoreData.rush_timer_s;

        GemSlider.gameObject.SetActive(true);
        GemSlider.sliderValue = 1f;

        GemSpendCancelButton.gameObject.SetActive(true);

        AudioController.PostEvent(AudioController.Ui.SpendGems);

        Refresh();
        if (WidgetsChanged != null)
        {
            WidgetsChanged();
        }
    }

    /// <summary>
    /// Clears the shared flag and zeroes the timer before Refresh, so the price and boost widgets
    /// come back.
    /// </summary>
    private void StopGemSpendTimer()
    {
		s_isAnyRushTimerShowing = false;
		
        m_gemSpendTimer = 0f;

        GemSlider.gameObject.SetActive(false);
        GemSpendCancelButton.gameObject.SetActive(false);

        Refresh();
        if (WidgetsChanged != null)
        {
            WidgetsChanged();
        }
    }

    private bool IsRushTimerShowing
    {
        get { return m_gemSpendTimer > 0f; }
    }

    /// <summary>
    /// Turns an unmet requirement into banner text, level and color. An unknown achievement leaves
    /// empty text, tier 0 and the default color.
    /// </summary>
    private static void GetRequirementsDisplay(RequirementsData.Requirement requirement, out string text, out int tier, out Color color)
    {
        text = string.Empty;
        tier = 0;
        color = DefaultBannerColor;

        AchievementsData.Achievement achievement = GameManager.CoreData.Achievements.GetAchievement(requirement.key);
        if (achievement == null)
        {
            return;
        }
        switch (achievement.type)
        {
            case AchievementEvent.AE_BUILDING_UPGRADE_BY_BUILDING:
            case AchievementEvent.AE_BUILDING_BUILD_BY_BUILDING:
            // For building achievements, the level is the rank's value converted by NumericTier
            // (requirement.rank indexes ranks), and the text names the building.
            case AchievementEvent.AE_CLAIM_RESOURCE_BY_BUILDING: tier = DkUtil.NumericTier(achievement.param1, (int)achievement.ranks[(int)requirement.rank].value);
                text = StringTables.Store["STORE_BANNER_UNLOCK_REQUIREMENT", DkUtil.GetBuildingDisplayName(achievement.param1)];
                break;
            case AchievementEvent.AE_CHALLENGE_COMPLETE:
                ChallengeData challenge = GameManager.CoreData.Challenges.GetChallenge(achievement.param1);
                RequirementsData.Requirement missingRequirement;
                // If the challenge itself is available, the banner asks for it in the challenge
                // color. Otherwise the method recurses on what blocks the challenge, so a chain of
                // challenges resolves to its first missing step.
                if (challenge.requirements.MeetsRequirements(GameManager.CurrentPlayer, out missingRequirement))
                {
                    text = StringTables.Ui["REQUIREMENT_CHALLENGE"];
                    color = ChallengeBannerColor;
                }
                else
                {
                    GetRequirementsDisplay(missingRequirement, out text, out tier, out color);
                }
                break;
            default: text = StringTables.Store["STORE_BANNER_GENERIC_REQUIREMENT"];
                break;
        }
    }
}
