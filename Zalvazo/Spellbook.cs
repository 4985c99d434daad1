/*
 * Keeps at most one active spell for the current player. CastSpell checks eligibility through
 * CanCastSpell, builds a Spell from tiered core data with team-boosted behavior clones, and then
 * OnSpellCast starts it, raises SpellCast and enables the active-spell UI. Mana is not taken at
 * cast time: ConsumeManaForActiveSpell deducts it later, informs any server session and telemetry,
 * and zeroes ManaToConsume. When the spell raises its own SpellFinished, the handler plays finish
 * audio, disables the UI, clears the active spell and forwards the event, which frees the book for
 * the next cast.
 */
using UnityEngine;

public class Spellbook
{
	/// <summary>
	/// The spell in progress, or null when there is none; CastSpell refuses a new cast until
	/// OnSpellFinished resets this.
	/// </summary>
	private Spell m_activeSpell;

	public Spellbook()
	{
	}

	//////////////////////////////////////////////////
	// Spell
	//////////////////////////////////////////////////

	public void ConsumeManaForActiveSpell()
	{
		// The method ends by zeroing ManaToConsume, so a second call for the same spell returns
		// here and the spell is charged only once. A zero-cost spell also skips the server
		// message, UI change and telemetry.
		if (m_activeSpell == null || m_activeSpell.ManaToConsume == 0)
			return;

		GameManager.CurrentPlayer.DeductResource(ResourceMeter.Resource.Mana, m_activeSpell.ManaToConsume, "cast_" + m_activeSpell.Type);

		// The cast is reported to the server only when a session exists; the local mana deduction
		// happens either way.
		if (GameManager.CombatManager.HaveServerSession)
		{
			dkprotocol.SpellCast spellCast = new dkprotocol.SpellCast();
			spellCast.name = m_activeSpell.Type;
			spellCast.tier = m_activeSpell.Tier;

			ClientNet.SendMessageToUEP<dkprotocol.SpellCast>(dkprotocol.MessageType.MsgType_SpellCast, spellCast, ClientNet.Compression.None);
		}

		if (MonoSingleton<ActiveSpellUI>.Instance != null)
		{
			if (MonoSingleton<ActiveSpellUI>.Instance.CancelLabel != null)
			{
				MonoSingleton<ActiveSpellUI>.Instance.CancelLabel.text = StringTables.Ui["SPELL_END"];
			}

			if (MonoSingleton<ActiveSpellUI>.Instance.ManaCostLabel != null && MonoSingleton<ActiveSpellUI>.Instance.ManaIcon != null)
			{
				MonoSingleton<ActiveSpellUI>.Instance.ManaCostLabel.gameObject.SetActive(false);
				MonoSingleton<ActiveSpellUI>.Instance.ManaIcon.gameObject.SetActive(false);
			}
		}

		GameManager.CombatManager.AddSpellUsed(m_activeSpell);
		// The team is Defensive whenever a defense raid exists and Offensive otherwise, the same
		// rule CastSpell uses for boosts.
		TelemetryManager.LogCastSpell(m_activeSpell.Type, (GameManager.DefenseRaid == null ? Creature.TeamType.Offensive : Creature.TeamType.Defensive).ToString(), m_activeSpell.Tier);
		m_activeSpell.ManaToConsume = 0;
	}

	public bool IsActiveSpell(string type)
	{
		// type must be non-null, since Equals is called on it.
		return m_activeSpell != null && type.Equals(m_activeSpell.Type);
	}

	public bool CanCastSpell(string type)
	{
		// In replay state every check is skipped, including the active-spell and mana checks.
		if (DkUtil.IsCurrentGameState<PvpReplayState>()) 
			return true;

		if (m_activeSpell != null)
			return false;

		if (!GameManager.CurrentPlayer.SpellKnown(type))
			return false;

		SpellData spellData = GameManager.CurrentPlayer.GetCurrentSpellData(type);
		// For example, a cost of 30 with 25 mana returns false. EffectiveManaCost is also the
		// value CastSpell stores as ManaToConsume.
		return spellData != null && (spellData.EffectiveManaCost <= GameManager.CurrentPlayer.mana || DkUtil.IsCurrentGameState<PvpReplayState>());
	}

	public bool CastSpell(string type, IntVector2 tile, int tier)
	{
		if (!CanCastSpell(type))
			return false;

		// This still matters in replay state, where CanCastSpell returns true even while a spell
		// is active.
		if (m_activeSpell != null)
			return false;

		TieredSpellData baseSpellData = GameManager.CoreData.GetTieredSpellData(type);
		if (baseSpellData == null)
			return false;

		// A missing tier fails here, before any state has changed.
		SpellData spellData = baseSpellData.GetTier(tier);
		if (spellData == null)
			return false;

		m_activeSpell = new Spell(type);
		m_activeSpell.Tier = (uint)tier;
		m_activeSpell.Duration = (int)spellData.duration;
		m_activeSpell.TimeScale = baseSpellData.time_scale;
		m_activeSpell.ZoomHeight = baseSpellData.camera_zoom_height;
		m_activeSpell.ZoomRate = baseSpellData.camera_zoom_rate;
		m_activeSpell.AmbientColor = baseSpellData.ambient_color;
		m_activeSpell.Tile = tile;
		// This subscription is what lets the spell clear itself from the book when it ends.
		m_activeSpell.SpellFinished += m_activeSpell_SpellFinished;
		m_activeSpell.ManaToConsume = spellData.EffectiveManaCost;

		foreach (BehaviorBase behavior in spellData.behaviors)
		{
			// Behaviors are cloned so that boosts applied for this cast do not alter the core
			// data.
			BehaviorBase clone = behavior.Clone();
			clone.ApplyBoosts(GameManager.DefenseRaid == null ? Creature.TeamType.Offensive : Creature.TeamType.Defensive);
			m_activeSpell.Behaviors.Add(clone);
		}

		PlayerData.SpellTier spellTier = GameManager.CurrentPlayer.GetSpellTierProgress(type);
		if (spellTier != null)
		{
			// Experience is granted at cast time, not when mana is consumed.
			spellTier.experience += spellData.exp_per_use;
		}

		AudioController.PostEvent(baseSpellData.cast_audio, 0f);
		// This must run after m_activeSpell is fully built, because it starts the spell and hands
		// it to listeners.
		OnSpellCast();
		return true;
	}

	public bool CancelActiveSpell()
	{
		if (m_activeSpell == null)
			return false;

		// m_activeSpell is cleared only in OnSpellFinished, not here.
		m_activeSpell.CancelSpell();
		return true;
	}

	public Spell ActiveSpell
	{
		get { return m_activeSpell; }
	}

	public event SpellUpdateHandler SpellCast;
	public event SpellUpdateHandler SpellFinished;

	private void m_activeSpell_SpellFinished(Spell spell)
	{
		TieredSpellData baseSpellData = GameManager.CoreData.GetTieredSpellData(spell.Type);
		// Finish audio is skipped while the PvP scoreboard state is current.
		if (baseSpellData != null && !DkUtil.IsCurrentGameState<PvpScoreboardState>())
		{
			AudioController.PostEvent(baseSpellData.finish_audio, 0f);
		}
		
		OnSpellFinished(spell);
	}

	private void OnSpellCast()
	{
		m_activeSpell.Start();

		if(SpellCast != null)
			SpellCast(m_activeSpell);

		if (MonoSingleton<ActiveSpellUI>.Instance != null)
		{
			MonoSingleton<ActiveSpellUI>.Instance.EnableUIForActiveSpell();
		}
	}

	private void OnSpellFinished(Spell spell)
	{
		if (MonoSingleton<ActiveSpellUI>.Instance != null)
		{
			MonoSingleton<ActiveSpellUI>.Instance.DisableUI();
		}

		// The field is cleared before SpellFinished is raised, so listeners see the book free and
		// may cast again.
		m_activeSpell = null;
		if(SpellFinished != null)
			SpellFinished(spell);
	}
}
