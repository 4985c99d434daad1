using System.Collections;
using UnityEngine;

/// <summary>
/// HUD meter for one of the player's resources. Resources and MaxResources mirror the current
/// player: they are pulled when the meter is enabled and then follow the player's change events
/// (registered in Start, dropped in OnDestroy, moved to the new player when GameManager swaps it).
/// The label counts from the shown value to the new one while Interpolate is on; Animating is
/// true while it counts.
/// </summary>
public class ResourceMeter : MonoBehaviour
{
    public enum Resource
    {
        None,
        Gold,
        Stone,
        Gems,
        Mana,
        Battle,
        ELORating,
        Dreadstones
    }

    public Resource ResourceType = Resource.None;
    public UILabel ValueLabel;
    public UISprite Icon;
    public GameObject AddResourceButton;
    /// <summary>
    /// Plays the meter's animation, if it has one, whenever the amount rises.
    /// </summary>
    public bool Animate = true;
    public float InterpolateDurationS = 0.5f;

    private bool m_interpolate = true;
    private uint m_displayedValue;
    private bool m_wantsUpdates;
    private PlayerData m_player;

    public uint Resources { get; private set; }
    public uint MaxResources { get; set; }
    public bool Animating { get; private set; }

    protected virtual bool Interpolate
    {
        get { return m_interpolate; }
        set { m_interpolate = value; }
    }

    protected virtual void Awake()
    {
        // The add button sends its click to OnAddResourcesClicked on this meter.
        if (AddResourceButton != null)
        {
            UIButtonMessage message = AddResourceButton.GetComponent<UIButtonMessage>();
            if (message == null)
            {
                message = AddResourceButton.AddComponent<UIButtonMessage>();
            }
            message.target = gameObject;
            message.functionName = "OnAddResourcesClicked";
        }
        // A tap on the icon sends its click to OnIconClicked on this meter.
        if (Icon != null)
        {
            UIButtonMessage message = Icon.gameObject.AddComponent<UIButtonMessage>();
            message.target = gameObject;
            message.functionName = "OnIconClicked";
        }
    }

    protected virtual void Start()
    {
        GameManager.PlayerDataSet += OnPlayerDataSet;
        RegisterForUpdates(true);
    }

    protected virtual void OnEnable()
    {
        PullResources();
        UpdateLabel();
    }

    private void OnDisable()
    {
        // A count cut off by deactivation does not resume; the next change starts a new one.
        Animating = false;
    }

    protected virtual void OnDestroy()
    {
        GameManager.PlayerDataSet -= OnPlayerDataSet;
        RegisterForUpdates(false);
    }

    /// <summary>
    /// Follows (or stops following) the current player's events for ResourceType.
    /// </summary>
    protected virtual void RegisterForUpdates(bool register)
    {
        m_wantsUpdates = register;
        FollowPlayer(register ? GameManager.CurrentPlayer : null);
    }

    private void OnPlayerDataSet()
    {
        if (m_wantsUpdates)
        {
            FollowPlayer(GameManager.CurrentPlayer);
        }
        PullResources();
    }

    private void FollowPlayer(PlayerData player)
    {
        if (m_player != null)
        {
            ChangePlayerEvents(m_player, false);
        }
        m_player = player;
        if (m_player != null)
        {
            ChangePlayerEvents(m_player, true);
        }
    }

    private void ChangePlayerEvents(PlayerData player, bool add)
    {
        switch (ResourceType)
        {
            case Resource.Gold:
                if (add) { player.GoldChanged += SetResources; player.MaxGoldChanged += SetMaxResources; }
                else { player.GoldChanged -= SetResources; player.MaxGoldChanged -= SetMaxResources; }
                break;
            case Resource.Stone:
                if (add) { player.StoneChanged += SetResources; player.MaxStoneChanged += SetMaxResources; }
                else { player.StoneChanged -= SetResources; player.MaxStoneChanged -= SetMaxResources; }
                break;
            case Resource.Mana:
                if (add) { player.ManaChanged += SetResources; player.MaxManaChanged += SetMaxResources; }
                else { player.ManaChanged -= SetResources; player.MaxManaChanged -= SetMaxResources; }
                break;
            case Resource.Gems:
                if (add) player.GemsChanged += SetResources; else player.GemsChanged -= SetResources;
                break;
            case Resource.Battle:
                if (add) player.CombatPointsDeductableChanged += SetResources; else player.CombatPointsDeductableChanged -= SetResources;
                break;
            case Resource.ELORating:
                if (add) player.ELORatingChanged += SetResources; else player.ELORatingChanged -= SetResources;
                break;
            case Resource.Dreadstones:
                if (add) player.DreadstonesChanged += SetResources; else player.DreadstonesChanged -= SetResources;
                break;
        }
    }

    /// <summary>
    /// Reads the current player's amount (and cap, for gold, stone and mana) of ResourceType. A
    /// meter of type None keeps what its subclass set. Only a changed value raises the change
    /// handlers.
    /// </summary>
    protected void PullResources()
    {
        if (GameManager.CurrentPlayer == null || ResourceType == Resource.None)
        {
            return;
        }

        uint max = MaxResources;
        switch (ResourceType)
        {
            case Resource.Gold: max = GameManager.CurrentPlayer.MaxGold; break;
            case Resource.Stone: max = GameManager.CurrentPlayer.MaxStone; break;
            case Resource.Mana: max = GameManager.CurrentPlayer.MaxMana; break;
        }
        if (max != MaxResources)
        {
            SetMaxResources(max);
        }

        uint value = DkUtil.GetResourceQuantity(ResourceType);
        if (value != Resources)
        {
            SetResources(value);
        }
    }

    protected void SetResources(uint value)
    {
        uint previous = Resources;
        Resources = value;
        if (Animate && value > previous)
        {
            Animation anim = GetComponent<Animation>();
            if (anim != null)
            {
                anim.Play();
            }
        }
        OnResourcesChanged();
    }

    private void SetMaxResources(uint value)
    {
        MaxResources = value;
        OnMaxResourcesChanged();
    }

    protected virtual void OnResourcesChanged()
    {
        UpdateLabel();
        UpdateAddButton();
    }

    protected virtual void OnMaxResourcesChanged()
    {
        UpdateAddButton();
    }

    /// <summary>
    /// A meter without a cap can always take more; a capped one only while below the cap.
    /// </summary>
    protected virtual bool CanAddResources()
    {
        return MaxResources == 0 || Resources < MaxResources;
    }

    private void UpdateAddButton()
    {
        if (AddResourceButton != null)
        {
            AddResourceButton.SetActive(CanAddResources());
        }
    }

    /// <summary>
    /// Opens the shop tab that sells this resource: gems in the gem shop, everything else in the
    /// resource shop.
    /// </summary>
    protected virtual void OnAddResourcesClicked()
    {
        if (ResourceType == Resource.Gems)
        {
            TelemetryManager.LogStoreVisit(ResourceType + "Icon", "Gems");
            BuildUIController.OpenGemShopClicked();
        }
        else
        {
            TelemetryManager.LogStoreVisit(ResourceType + "Icon", "Resources");
            BuildUIController.OpenResourceShopClicked();
        }
    }

    /// <summary>
    /// Shows the help bubble of the meter's resource at its icon.
    /// </summary>
    private void OnIconClicked()
    {
        if (ResourceType != Resource.None)
        {
            HelpDialogController.ShowResourceHelpDialog(ResourceType, Icon, Vector2.zero);
        }
    }

    protected virtual void UpdateLabel()
    {
        if (ValueLabel == null)
        {
            return;
        }

        if (Interpolate && gameObject.activeInHierarchy)
        {
            StopCoroutine("InterpolateLabelValue");
            StartCoroutine("InterpolateLabelValue");
        }
        else
        {
            m_displayedValue = Resources;
            ValueLabel.text = FormatValueString(Resources);
        }
    }

    protected virtual string FormatValueString(uint value)
    {
        return DkUtil.FormatAmountText(value);
    }

    /// <summary>
    /// Counts the label from the value it shows to Resources over InterpolateDurationS.
    /// </summary>
    private IEnumerator InterpolateLabelValue()
    {
        Animating = true;
        uint from = m_displayedValue;
        float elapsed = 0f;
        while (elapsed < InterpolateDurationS)
        {
            m_displayedValue = (uint)Mathf.RoundToInt(Mathf.Lerp(from, Resources, elapsed / InterpolateDurationS));
            ValueLabel.text = FormatValueString(m_displayedValue);
            yield return null;
            elapsed += Time.deltaTime;
        }
        m_displayedValue = Resources;
        ValueLabel.text = FormatValueString(Resources);
        Animating = false;
    }
}
