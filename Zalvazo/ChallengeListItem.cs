/*
 * One entry in the challenge list. SetData picks a state (Event, Enabled or Locked) from the
 * challenge data, its completion flag and the player's requirements. It then builds the title, the
 * primary reward display data, the subtitle, the completed checkbox and an order value used for
 * sorting. State changes go through SetState, which tears down the old state only when it differs
 * and then applies the new one's overlay and colours. A click is forwarded to the OnItemClicked
 * subscriber, which ChallengeWindow uses for selection.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChallengeListItem : MonoBehaviour
{
    public enum ItemStates           { None = 0, Event, Enabled, Locked }
    public enum ChallengeRewardTypes { None = 0, Unlock, Reward }

    /// <summary>
    /// These offsets are summed in SetOrderValue; lower totals sort earlier, so locked items drop
    /// down the list and unlock rewards rise up it.
    /// </summary>
    private const int c_LOCKED_ORDER_OFFSET = 500;
    private const int c_EVENT_ORDER_OFFSET  = -1000;
    private const int c_MINION_ORDER_OFFSET = -200;
    private const int c_SPELL_ORDER_OFFSET  = -75;
    private const int c_TRAP_ORDER_OFFSET   = -50;

    public GameObject IconOverlay;
    public UISprite IconBorder;
    public UISprite Background;
    public UISprite Border;
    public UIImage Icon;
    public UILabel Title;
    public UILabel SubTitle;
    public GameObject CompletedCheckBox;
    public GameObject LockedIcon;

    public Color IconDefault;
    public Color EventBG;
    public Color EventBorder;
    public Color EnabledBG;
    public Color EnabledBorder;
    public Color DisabledBG;
    public Color DisabledBorder;
    public Color SelectedBorder;

    /// <summary>
    /// Click sound and callback only happen when this delegate has a subscriber.
    /// </summary>
    public System.Action<ChallengeListItem> OnItemClicked;

    public int OrderValue;
	public ChallengeData Data               { get { return m_data;           } set { m_data = value; } }
	public bool          Locked             { get { return m_state == ItemStates.Locked; } }
    /// <summary>
    /// Complete reads activeInHierarchy, so it is false whenever any parent is inactive, even if
    /// the checkbox itself was set active.
    /// </summary>
    public bool          Complete           { get { return CompletedCheckBox.activeInHierarchy; } }
    public bool          IsEvent            { get { return false; } }

    public ChallengeDisplayData PrimaryRewardData { get { return m_primaryReward;  } }

    private ItemStates m_state;
    private ChallengeData m_data;

    /// <summary>
    /// This single instance is overwritten by each GeneratePrimaryRewardData call, and
    /// PrimaryRewardData hands out this same object.
    /// </summary>
    private ChallengeDisplayData m_primaryReward = new ChallengeDisplayData();

    private AchievementsData.Achievement    m_unlockAchievement;
    /// <summary>
    /// Filled by MeetsRequirements as an out parameter, and read only by SetSubTitle when the item
    /// is Locked.
    /// </summary>
    private RequirementsData.Requirement    m_failedReq;

    /// <summary>
    /// Display-ready description of the item's primary reward, consumed by ChallengeInfoPanel and
    /// by SetOrderValue.
    /// </summary>
    public class ChallengeDisplayData
    {
        public ChallengeRewardTypes rewardType;
        public UnlockWindow.UnlockData unlockData;
        public UpgradeWindowUnlockItem.ItemUnlockType rewardUnlockType = UpgradeWindowUnlockItem.ItemUnlockType.None;
        public string subtitle;
        public string rewardIconName;
        public string rewardName;
    }

    void Start()
    {
    }

    void Update()
    {
    }

    private void OnClicked()
    {
        if(OnItemClicked != null)
        {
            OnItemClicked.Invoke(this);
            AudioController.PostEvent(AudioController.Ui.Clicked);
        }
    }

    public void SetData(ChallengeData data, bool completed)
    {
        // InitComponents runs first, so a reused item does not keep the checkbox or lock icon from
        // its previous data.
        InitComponents();

        Data = data;

        // Event challenges skip the requirement check; a completed challenge counts as Enabled
        // even if its requirements are no longer met.
        if(data.is_event)
        {
            SetState(ItemStates.Event);
        }
        else if(completed || data.requirements.MeetsRequirements(GameManager.CurrentPlayer, out m_failedReq))
        {
            SetState(ItemStates.Enabled);
        }
        else
        {
            SetState(ItemStates.Locked);
        }

        // State is decided before this point because SetTitle and SetSubTitle read Locked and
        // m_failedReq.
        AchievementsData.Achievement a = GameManager.CoreData.Achievements.GetAchievementForChallenge(m_data);
	    // With no achievement for the challenge, title, subtitle, icon and reward data are not
	    // touched and keep their previous values.
	    if(a != null)
	    {
            List<UnlockWindow.UnlockData> unlocks = UnlockWindow.CheckForUnlocks(a.key, 1, UnlockWindow.UnlockFilter.All);

            SetTitle();
            GeneratePrimaryRewardData(unlocks, completed);
	    }
        // The checkbox is set after the reward data, so Complete reflects the completed flag
        // passed in.
        CompletedCheckBox.SetActive(completed);

        // This runs last because it reads both the state and the freshly built primary reward.
        SetOrderValue();
    }

    public void Unselect()
    {
        // Because the state passed in equals the current one, EndState is skipped and BeginState
        // simply restores that state's colours.
        SetState(m_state);
    }

    public void Select()
    {
        // Selection keeps the current background and paints both the icon border and the border
        // with SelectedBorder.
        UpdateColors(SelectedBorder, Background.color, SelectedBorder);
    }

    public void SetState(ItemStates newState)
    {
        // Teardown happens only on a real change. The first call starts from the default None
        // state, for which EndState does nothing.
        if(newState != m_state)
        {
            EndState(m_state);
        }

        BeginState(newState);

        m_state = newState;
    }

    public void BeginState(ItemStates state)
    {
        // None has no case, so BeginState(None) leaves visuals unchanged.
        switch(state)
        {
            case ItemStates.Event:
                IconOverlay.SetActive(false);
                UpdateColors(IconDefault, EventBG, EventBorder);
                break;
            case ItemStates.Enabled:
                IconOverlay.SetActive(false);
                UpdateColors(IconDefault, EnabledBG, EnabledBorder);
                break;
            case ItemStates.Locked:
                IconOverlay.SetActive(true);
                LockedIcon.SetActive(true);
                UpdateColors(IconDefault, DisabledBG, DisabledBorder);
                break;
        }
    }

    public void EndState(ItemStates state)
    {
        switch(state)
        {
            // Locked is the only state with teardown, undoing the overlay and lock icon that
            // BeginState turned on.
            case ItemStates.Locked:
                IconOverlay.SetActive(false);
                LockedIcon.SetActive(false);
                break;
        }
    }

    public void UpdateColors(Color icon, Color background, Color border)
    {
        IconBorder.color = icon;
        Background.color = background;
        Border.color = border;
    }

    private void InitComponents()
    {
        CompletedCheckBox.SetActive(false);
        LockedIcon.SetActive(false);
    }

    private void SetTitle()
    {
        if(Locked)
        {
            // Locked items show a generic locked title instead of the challenge name.
            Title.text = StringTables.Challenges["CHAL_LOCKED_02"];
        }
        else
        {
            // An empty title falls back to a display name derived from challenge_name.
            Title.text = string.IsNullOrEmpty(m_data.title) ? DkUtil.GetChallengeDisplayName(m_data.challenge_name) : m_data.title;
        }
    }

    private void SetSubTitle(bool completed, string subtitle)
    {
        // For locked items, the subtitle explains the failed requirement using its achievement
        // type. Three types are handled, and any other type leaves the subtitle text unchanged.
        if(Locked)
        {
            RequirementsData.Requirement failedReq = m_failedReq;
            // The failed requirement's key doubles as the achievement key.
            AchievementsData.Achievement achievement = GameManager.CoreData.Achievements.GetAchievement(failedReq.key);
            if(achievement == null)
            {
                SubTitle.text = string.Empty;
                return;
            }

            if(achievement.type == AchievementEvent.AE_CHALLENGE_COMPLETE)
            {
                ChallengeData challengeData = GameManager.CoreData.Challenges.GetChallenge(achievement.param1);
                // If the referenced challenge is not found, the subtitle keeps its previous text.
                if (challengeData != null)
                {
                    SubTitle.text = StringTables.Challenges["CHAL_REQUIREMENT_01", DkUtil.GetChallengeDisplayName(challengeData.challenge_name)];
                }
            }
            else if(achievement.type == AchievementEvent.AE_BUILDING_BUILD_BY_BUILDING)
            {
                // The building type is the key minus "_built", e.g. "forge_built" gives "forge"
                // and the string key "BUILDING_FORGE".
                string buildingType = failedReq.key.Replace("_built", string.Empty);
                SubTitle.text = StringTables.Challenges["CHAL_LOCKED_BUILD", StringTables.Building["BUILDING_" + buildingType.ToUpper()]];
            }
            else if(achievement.type == AchievementEvent.AE_BUILDING_UPGRADE_BY_BUILDING)
            {
                string buildingType = failedReq.key.Replace("_tier", string.Empty);
                // The level is taken from NumericTier, using the achievement's param1 and the rank
                // value at the failed requirement's rank index.
                uint level = (uint)DkUtil.NumericTier(achievement.param1, (int)achievement.ranks[(int)failedReq.rank].value);
                SubTitle.text = StringTables.Challenges["CHAL_LOCKED_LEVEL", StringTables.Building["BUILDING_" + buildingType.ToUpper()], level];
            }
        }
        else if(completed)
        {
            // Completed items show no subtitle.
            SubTitle.text = string.Empty;
        }
        else
        {
            SubTitle.text = subtitle;
        }
    }

    private void GeneratePrimaryRewardData(List<UnlockWindow.UnlockData> unlocks, bool completed)
    {
        UnlockWindow.UnlockData unlock;
        UpgradeWindowUnlockItem.ItemUnlockType unlockType = UpgradeWindowUnlockItem.ItemUnlockType.None;
        ChallengeRewardTypes reward = ChallengeRewardTypes.Reward;

        string subTitleKey = string.Empty, displayName = string.Empty, iconName = string.Empty;

        // Any unlock makes the primary reward the first unlock. Otherwise it is a resource or
        // boost from m_data.reward.
        if(unlocks != null && unlocks.Count > 0)
        {
            reward = ChallengeRewardTypes.Unlock;
        }

        switch(reward)
        {
            case ChallengeRewardTypes.Unlock:
                unlock = unlocks[0];
                // Data of any other type leaves the icon and name empty while the reward type
                // stays Unlock.
                if(unlock.data is TieredCreatureData)
                {
                    TieredCreatureData data = (TieredCreatureData)unlock.data;
                    iconName = DkUtil.GetCreatureSpriteName(data.unit_name, DkUtil.CreatureSpriteType.Default);
                    displayName = DkUtil.GetCreatureDisplayName(data.unit_name);
                    unlockType = UpgradeWindowUnlockItem.ItemUnlockType.Creature;
                }
                else if(unlock.data is TieredBuildingData)
                {
                    TieredBuildingData data = (TieredBuildingData)unlock.data;
                    iconName = DkUtil.GetBuildingSpriteName(data.building_name);
                    displayName = DkUtil.GetBuildingDisplayName(data.building_name);
                    // Other unlock types leave unlockType at None, which SetOrderValue treats as
                    // no offset.
                    switch(unlock.type)
                    {
                        case UnlockWindow.UnlockType.Purchasable:   unlockType = UpgradeWindowUnlockItem.ItemUnlockType.Building;          break;
                        case UnlockWindow.UnlockType.Upgraded:      unlockType = UpgradeWindowUnlockItem.ItemUnlockType.BuildingUpgrade;   break;
                    }
                }
                else if(unlock.data is TieredSpellData)
                {
                    TieredSpellData data = (TieredSpellData)unlock.data;
                    iconName = DkUtil.GetSpellSpriteName(data.spell_name, DkUtil.SpellSpriteType.Default);
                    displayName = DkUtil.GetSpellDisplayName(data.spell_name);
                    unlockType = UpgradeWindowUnlockItem.ItemUnlockType.Spell;
                }

                subTitleKey = "CHAL_SUBTITLE_UNLOCK_DEFAULT";
                break;
            case ChallengeRewardTypes.Reward:

                Currency reward_currency = GetPrimaryResource(m_data.reward);
                // These early returns skip the rest of the method, so the reward data, subtitle
                // and icon keep their previous values.
                if(reward_currency == null)
                    return;

                // GetPrimaryResource reports boost rewards as Resource.None with amount 0, so this
                // branch asks for the boost itself.
                if(reward_currency.currencyType == ResourceMeter.Resource.None)
                {
                    Boost boost = DkUtil.GetPrimaryBoostReward(m_data.reward);
                    if(boost == null)
                        return;

                    displayName = DkUtil.GetBoostDisplayName(boost);
                    iconName = DkUtil.GetBoostSpriteName(boost.Type);
                }
                else
                {
                    iconName = DkUtil.GetResourceSpriteName(reward_currency.currencyType);
                    // The name is the resource name followed by the amount through a format
                    // string, e.g. a gold reward of 100 shows the gold name plus the formatted
                    // 100.
                    displayName = StringTables.Ui[DkUtil.GetResourceKey(reward_currency.currencyType)] + " " + StringTables.Ui["GENERIC_MULTIPLE_FORMAT", reward_currency.amount];
                }

                subTitleKey = "CHAL_SUBTITLE_EARN_DEFAULT";
                break;
        }

        m_primaryReward.rewardName = displayName;
        m_primaryReward.rewardType = reward;
        m_primaryReward.rewardUnlockType = unlockType;
        // Unlock data is kept only for Unlock rewards, so SetOrderValue can reach creature display
        // order.
        m_primaryReward.unlockData = reward == ChallengeRewardTypes.Unlock ? unlocks[0] : null;
        // Non-empty icon and subtitle fields in the challenge data override the derived values.
        m_primaryReward.rewardIconName = string.IsNullOrEmpty(m_data.reward_icon_name) ? iconName : m_data.reward_icon_name;
        m_primaryReward.subtitle = string.IsNullOrEmpty(m_data.subtitle) ? StringTables.Challenges[subTitleKey, m_primaryReward.rewardName] : m_data.subtitle;
        SetSubTitle(completed, m_primaryReward.subtitle);
        Icon.ImageName = m_data.icon_name;
    }

    /// <summary>
    /// The first positive reward wins, in the order dreadstones, boosts, gems, combat points,
    /// stone, gold; e.g. gems 50 with gold 100 returns gems. Null is returned when none are
    /// positive.
    /// </summary>
    public Currency GetPrimaryResource(RewardData reward)
    {
        if(reward.dreadstones > 0)
        {
            return new Currency(reward.dreadstones, ResourceMeter.Resource.Dreadstones);
        }
        if(reward.boosts != null && reward.boosts.Count > 0)
        {
            return new Currency(0, ResourceMeter.Resource.None);
        }
        if(reward.gems > 0)
        {
            return new Currency(reward.gems, ResourceMeter.Resource.Gems);
        }
        if(reward.combat_points > 0)
        {
            return new Currency(reward.combat_points, ResourceMeter.Resource.Battle);
        }
        if(reward.stone > 0)
        {
            return new Currency(reward.stone, ResourceMeter.Resource.Stone);
        }
        if(reward.gold > 0)
        {
            return new Currency(reward.gold, ResourceMeter.Resource.Gold);
        }
        return null;
    }

    private void SetOrderValue()
    {
        // Example: a locked item whose reward unlocks a creature with display_order 3 gets 500 −
        // 200 + 3 = 303. An unlocked spell gets −75, a building −50, and anything else 0.
        OrderValue = 0;

        if(Locked)
        {
            OrderValue = c_LOCKED_ORDER_OFFSET;
        }

        if(IsEvent)
        {
            OrderValue += c_EVENT_ORDER_OFFSET;
        }

        switch(m_primaryReward.rewardUnlockType)
        {
            default:                                                                    break;
            case UpgradeWindowUnlockItem.ItemUnlockType.Spell:
                OrderValue += c_SPELL_ORDER_OFFSET;
                break;
            case UpgradeWindowUnlockItem.ItemUnlockType.Creature:
                OrderValue += c_MINION_ORDER_OFFSET;
                // Creatures are further spread by their store display_order, so they keep store
                // order among themselves.
                if(m_primaryReward.unlockData != null && m_primaryReward.unlockData.data is TieredCreatureData)
                {
                    TieredCreatureData data = (TieredCreatureData)m_primaryReward.unlockData.data;
                    OrderValue += data.store_layout.display_order;
                }
                break;
            case UpgradeWindowUnlockItem.ItemUnlockType.Building:
            case UpgradeWindowUnlockItem.ItemUnlockType.BuildingUpgrade:
                OrderValue += c_TRAP_ORDER_OFFSET;
                break;
        }
    }
}
