/*
 * Mana meter that hides itself in replays and when the player has no mana cap, and offers a timed
 * gem purchase that refills mana. OnEnable chooses visibility from the game state.
 * OnResourcesChanged redraws the value, icon and refill cost and decides whether the add button
 * shows. The add button reveals the purchase button, which hides after PurchaseButtonTimeoutS
 * seconds or on any resource change. Buying sends a ClientNet message and updates mana and gems
 * locally.
 */
using UnityEngine;

public class ManaMeter : ResourceMeter
{
    public enum ValueFormat
    {
        Generic,
        Mana
    }

	public GameObject PurchaseButton;
    public UITweenGroup PurchaseButtonReveal;
	public float PurchaseButtonTimeoutS;
	public UIResourceDisplay ResourceDisplay;
	public Color EmptyIconTint;
    public ValueFormat Format;

    /// <summary>
    /// Set after a purchase and never cleared here; from then on the add button stays hidden in
    /// PVP_SELF combats.
    /// </summary>
    private bool m_previouslyPurchased = false;

	protected override void OnEnable()
	{
		base.OnEnable();

        if (GameManager.CurrentPlayer == null)
        {
            return;
        }

        if (DkUtil.IsCurrentGameState<PvpReplayState>())
        {
            // Replays hide the parent object, but the checks below still run.
            transform.parent.gameObject.SetActive(false);
        }

        // In a PVE challenge the meter hides when the mana override is 0 or less; otherwise only
        // the purchase button hides.
        if (DkUtil.IsCurrentGameState<PvpRaidState>() && GameManager.CombatType == dkprotocol.CombatType.PVE_CHALLENGE)
        {
            if (GameManager.CurrentPlayer.challenge_overrides.mana <= 0)
            {
                gameObject.SetActive(false);
            }
            else
            {
                PurchaseButton.gameObject.SetActive(false);
            }
        }
        else if (GameManager.CurrentPlayer.MaxMana <= 0)
        {
            // The handler is removed in OnLibraryBuilt once the cap becomes positive, or in
            // OnDestroy. Until then it stays attached while the meter is inactive.
            GameManager.CurrentPlayer.MaxManaChanged += OnLibraryBuilt;
            gameObject.SetActive(false);
        }
	}

    void OnLibraryBuilt( uint maxMana )
    {
        // Waits for a positive cap, then shows the meter and unsubscribes.
        if ( maxMana > 0 )
        {
            gameObject.SetActive( true );

            GameManager.CurrentPlayer.MaxManaChanged -= OnLibraryBuilt;
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (GameManager.CurrentPlayer != null)
        {
            GameManager.CurrentPlayer.MaxManaChanged -= OnLibraryBuilt;
        }
    }

	protected override void OnAddResourcesClicked()
	{
		if (DkUtil.InMainTutorial)
		{
			return;
		}
		ShowPurchaseResourcesButton();
	}

	protected override void OnResourcesChanged()
	{
		base.OnResourcesChanged();
		if (gameObject.activeInHierarchy && Interpolate)
		{
			// Stopped first, so only one interpolation runs at a time.
			StopCoroutine("InterpolateLabelValue");
			StartCoroutine("InterpolateLabelValue");
		}
		else
		{
			ValueLabel.text = FormatValueString(Resources);
		}
        
        UpdateResourceDisplay(GameManager.CurrentPlayer.GetRefillManaCost());

		// An empty meter greys the icon and applies EmptyIconTint.
		bool outOfMana = Resources == 0;
		Icon.grayscale = outOfMana;
		Icon.color = outOfMana ? EmptyIconTint : Color.white;

		// hide on any resource change because they've either hit max amount, so there's no need to continue offering the chance to refill
		// or, they added resources with the refill action, so either they're still not full, and they should click again or click out, or they are full, and and adding the button now would do nothing
		HidePurchaseResourcesButton();
		// The add button shows only below max, outside PVE challenges and, in PVP_SELF, only
		// before a purchase.
		AddResourceButton.gameObject.SetActive(Resources < MaxResources && (GameManager.CombatType != dkprotocol.CombatType.PVP_SELF || !m_previouslyPurchased) && GameManager.CombatType != dkprotocol.CombatType.PVE_CHALLENGE);
	}

    protected override string FormatValueString(uint value)
    {
        switch (Format)
        {
            case ValueFormat.Mana:
                // The Generic format falls through to the base formatting.
                return StringTables.Ui["MANA_METER_VALUE", value];
        }
        return base.FormatValueString(value);
    }

    protected override void OnMaxResourcesChanged()
    {
        base.OnMaxResourcesChanged();

        OnResourcesChanged();
    }

    private void ShowPurchaseResourcesButton()
    {
        if (PurchaseButtonReveal != null)
        {
            PurchaseButtonReveal.Play();
        }
        PurchaseButton.gameObject.SetActive(true);
        // Cancelling first restarts the timeout, so each click gives the full
        // PurchaseButtonTimeoutS again.
        CancelInvoke("HidePurchaseResourcesButton");
        Invoke("HidePurchaseResourcesButton", PurchaseButtonTimeoutS);
    }

	private void HidePurchaseResourcesButton()
	{
		CancelInvoke("HidePurchaseResourcesButton");
		PurchaseButton.SetActive(false);
	}

	private void OnPurchaseResourcesClicked()
	{
		uint refillMana = GameManager.CurrentPlayer.GetRefillManaCost();

        // In a raid, a cost above the player's gems shows a message and stops. Elsewhere
        // NotifyPurchaseMoreGems returning true stops the purchase.
        if (DkUtil.IsCurrentGameState<PvpRaidState>() && refillMana > GameManager.CurrentPlayer.gems)
        {
            CenterScreenMessage.QueueCenterMessage(StringTables.Ui.GetValue("CANT_BUY_GEMS_IN_RAID"));
            return;
        }

        if (DkUtil.NotifyPurchaseMoreGems(refillMana))
        {
            return;
        }
        
		if (GameManager.CombatManager != null)
		{
			if (!DkUtil.InMainTutorial && !GameManager.IsCombatTypeTest())
			{
				ClientNet.SendEmptyMessageToUEP(dkprotocol.MessageType.MsgType_CombatManaPurchase);
                // Logs MaxMana minus current mana; for example, 500 and 120 log 380, with the
                // cost.
                TelemetryManager.LogPurchaseMana((uint)(GameManager.CurrentPlayer.MaxMana - GameManager.CurrentPlayer.mana), refillMana, true);
            }
		}
		else
		{
			dkprotocol.PurchaseMana purchaseMana = new dkprotocol.PurchaseMana();
			ClientNet.SendMessageToUEP(dkprotocol.MessageType.MsgType_PurchaseMana, purchaseMana);
            TelemetryManager.LogPurchaseMana((uint)(GameManager.CurrentPlayer.MaxMana - GameManager.CurrentPlayer.mana), refillMana, false);
		}
		
        // Applied in every branch that gets here, including tutorial and test combats where no
        // message is sent.
        GameManager.CurrentPlayer.AddResource(ResourceMeter.Resource.Mana, GameManager.CurrentPlayer.MaxMana, "mana");
        GameManager.CurrentPlayer.DeductResource(ResourceMeter.Resource.Gems, refillMana, "mana");

        HidePurchaseResourcesButton();
        m_previouslyPurchased = true;
    }

    private void UpdateResourceDisplay(uint refillCost)
    {
        ResourceDisplay.SetResource(ResourceMeter.Resource.Gems, (int)refillCost);

        // The cost text colour shows whether the player's gems cover the refill.
        ResourceDisplay.SetResourceTextColor(Resource.Gems, (GameManager.CurrentPlayer.gems < refillCost) ? UIResourceDisplay.UnaffordableColor : UIResourceDisplay.AffordableColor);
    }
}
