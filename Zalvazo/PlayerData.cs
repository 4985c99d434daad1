/*
 * Holds one player's game state and applies both server updates and local player actions to it;
 * Newtonsoft.Json serializes the public fields, while [JsonIgnore] members and private fields stay
 * out. Resource changes made through AddResource and DeductResource reach private setters that
 * store a value and raise its change event only when it differs, with gold, stone and mana clamped
 * to caps built by CacheMaxResources or SetMaxResourcesToCurrent. Spell research and creature
 * training each go through start, update, cancel and finish steps. Each step changes local state,
 * sends a message through ClientNet, schedules or cancels a notification and raises an event, and
 * finishing recomputes the power rating. Perk and bolster bonuses feed CalcPerkInt64 and
 * CalcTimerSpeed, which scale durations and timer speeds, and GetSummonQueueFinishTime replays the
 * summon queue on copies of the portals.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using dkprotocol;
using System.Linq;

public class PlayerData
{
	public delegate void PowerRatingUpdatedHandler( uint powerRating );
	public delegate void PlayerLevelUpdatedHandler( uint newlevel );
	public delegate void ImpSlapTimeUpdatedHandler( long lastSlapTimeMS );
	public delegate void AchievementUnlockedHandler( string key, uint rank );
	public delegate void AchievementClaimedHandler( string key, uint rank );
	public delegate void BoostGrantedHandler( uint boostId, ulong endTime, long cooldown );
	public delegate void DigResourceUpdatedHandler( IntVector2 position, uint gold, uint stone, uint gems );

	/// <summary>
	/// One summoning slot: the creature now being summoned and its timer. Entries in portals may be
	/// null, and GetSummonQueueFinishTime and GetCreatureCount treat a null entry as an empty slot.
	/// </summary>
	public class Portal
	{
		public string creature_type;
		public AdjustableTimer summon_timer;
	}
	
	/// <summary>
	/// A group of identical queued creatures waiting for a free portal; the summon simulation takes
	/// them from the front of summon_queue one at a time by lowering count.
	/// </summary>
	public class SummonStack
	{
		public string creature_type;
		public uint count;
	}

	public class CreatureTier
	{
		public string creature_type;
		public uint tier;
	}
	
	public class ImmortalTier
	{
		public string immortal_type;
		public uint tier;
		public uint experience;
	}
	
	public class SpellTier
	{
		public string spell_type;
		public uint tier;
		public uint experience;
	}

	public class CompletedPVERaidRecord
	{
		public uint gold_plundered;
		public uint stone_plundered;
		public bool victory;
		public bool immortal_captured;
	}

	public class CompletedScheduledRaidData
	{
		public uint id;
		public bool achieved_victory;
	}

	public class AchievementRecord
	{
		public string key;
		public uint rank;
		public uint value;
		/// <summary>
		/// Number of ranks already claimed, and so the index of the next rank to claim;
		/// ClaimAchievement moves it up toward rank and never past rank or past the count of rank
		/// data entries.
		/// </summary>
		public uint rank_to_be_claimed = 0;
		public bool unlock_processed = true;
	}

	public class ChallengeCompletionTime
	{
		public string name;
		public long time;
	}

	public class ActiveBoostRecord
	{
		public uint type;
		public long start;
		public long expires;
		
		public override string ToString()
		{
			return string.Format("t: {0}, s: {1}, e: {2}", type, start, expires);
		}
		
		/// <summary>
		/// Casts the stored number to BoostType by way of int; a number with no enum member gives
		/// an unnamed enum value rather than an error.
		/// </summary>
		public BoostType Type { get {return (BoostType)(int)type;} }
	}
	
	public class BoostCooldown
	{
		public uint id;
		public uint types;
		public long start;
		public long expires;
		public long cooldown;

		public override string ToString()
		{
			return string.Format("i: {0}, t: {1}, s: {2}, e: {3}, c: {4}", id, types, start, expires, cooldown);
		}

		/// <summary>
		/// Treats types as a bit mask; for example types 6 and a BoostType whose value is 2 give 6
		/// &amp; 2 = 2, so the result is true.
		/// </summary>
		public bool HasType(BoostType type)
		{
			return (types & (uint)type) != 0;
		}
	}

	public class ActivePerkData
	{
		public int id;
		public int level;
	}

	public class LeagueInfo
	{
		public uint league_id;
		public uint rank;
		public bool was_promoted;
		public bool was_demoted;
	}
	
	public class QuestInfo
	{
		public enum Status
		{
			None,
			New,
			Complete
		}
		
		public string quest_key;
		public uint rank;
		public uint progress;
		public uint repeat_count;
		public Status status;
		public long expiry;
	}

	public class ChallengeOverrides
	{
		public uint mana;
		public string immortal_type;
		public uint immortal_tier;
		public bool guild_banner;
		public bool allow_immortal_revive;
	}

	public event AchievementUnlockedHandler AchievementUnlocked;
	public event AchievementClaimedHandler AchievementClaimed;
	public event ImpSlapTimeUpdatedHandler ImpSlapTimeUpdated;
	public event BoostGrantedHandler BoostGranted;
	public event PowerRatingUpdatedHandler PowerRatingUpdated;
	public event PlayerLevelUpdatedHandler PlayerLevelUpdated;
	public event DigResourceUpdatedHandler DigResourceUpdated;

	[JsonIgnore]
	public uint MaxGold { get { return m_maxGold; } }
	[JsonIgnore]
	public uint MaxStone { get { return m_maxStone; } }
	[JsonIgnore]
	public uint MaxMana { get { return m_maxMana; } }
	[JsonIgnore]
	public uint CombatPointsLifetime { get { return combat_points_lifetime; } }
	[JsonIgnore]
	public uint CombatPointsDeductable { get { return combat_points_deductable; } }
	[JsonIgnore]
	public uint Gold { get { return gold + m_raidedGold; } }
	[JsonIgnore]
	public uint Stone { get { return stone + m_raidedStone; } }
	[JsonIgnore]
	public uint CombatPoints { get { return combat_points_deductable + m_raidedCombatPoints; } }
	[JsonIgnore]
	public uint Dreadstones { get { return dreadstones; } }
	/// <summary>
	/// Derived from power_rating on every read instead of being stored, so it follows whatever
	/// power_rating holds at that moment.
	/// </summary>
	[JsonIgnore]
	public uint Level { get { return GameManager.CoreData.CalculateLevel( power_rating ); } }

	public event System.Action ResourceUpdate;
	public event System.Action<uint> GemsChanged;
	public event System.Action<uint> ManaChanged;
	public event System.Action<uint> MaxManaChanged;
	public event System.Action<uint> ELORatingChanged;
	public event System.Action<uint> GoldChanged;
	public event System.Action<uint> MaxGoldChanged;
	public event System.Action<uint> StoneChanged;
	public event System.Action<uint> MaxStoneChanged;
	public event System.Action<uint> CombatPointsDeductableChanged;
	public event System.Action<uint> CombatPointsLifetimeChanged;
	public event System.Action<uint> DreadstonesChanged;
	public event System.Action ResearchSpellEnded;
	public event System.Action<string> TrainCreatureEnded;
	public event System.Action ResearchSpellStarted;
	public event System.Action<string> TrainCreatureStarted;

	public string dungeon_name;
	public long creation_time;
	public uint gems_to_add;
	[JsonIgnore]
	public uint gems;
	public uint cached_total_spent_dpm;
	public uint mana;
	public uint gold;
	public uint stone;
	public uint dreadstones;
	public string research_spell;
	public long research_spell_start_time;
	public uint attack_score;
	public uint defend_score;
	public uint combat_points_deductable;
	public uint combat_points_lifetime;
	public long resources_plundered;
	public long dungeon_hearts_destroyed;
	public uint elo_rating;
	public uint power_rating;
	public uint win_streak;
	public uint loss_streak;
	public uint daily_raid_bonus_gems_remaining;
	public long daily_raid_bonus_gems_time;
	
	public TutorialSequenceID saved_tutorial_sequence;

	public bool completed_tutorial_attack_raid;
	public bool completed_tutorial_defense_raid;

	public long time_of_last_save;
	public int num_imps;
	public long imp_slap_time;
	public uint imp_slap_duration_ms;
	public bool granted_social_incentive;
	public bool acknowledged_spender_conversion_offer;
	public long spender_conversion_offer_start_time;
    public long spender_conversion_offer_duration_ms;

	public AdjustableTimer guild_minion_donation_cooldown_timer;
	public AdjustableTimer guild_minion_withdrawl_cooldown_timer;
	public long guild_minion_donation_cooldown_expiration_ms;
	public long guild_minion_withdrawal_cooldown_expiration_ms;
	public string train_creature;
	public AdjustableTimer train_creature_timer;
	public CompletedScheduledRaidData completed_scheduled_raid;
	public string guild_name;
	public uint guild_icon;
	public LeagueInfo league;
	public string abandoned_quest_composite_key;
	public long daily_quest_given_timestamp_ms;
	public long quest_abandoned_timestamp_ms;

	public bool m_playerIsSeekingRevenge;
	
	/// <summary>
	/// Storage caps set by CacheMaxResources, SetMaxResourcesToCurrent or LoadChallengeOverrides;
	/// AddResource and DoResupply clamp to them. They start at zero, so until one of those methods
	/// runs, AddResource leaves gold, stone and mana at zero.
	/// </summary>
	private uint m_maxGold = 0;
	private uint m_maxStone = 0;
	private uint m_maxMana = 0;
	
	/// <summary>
	/// Loot taken during a raid, kept apart from the stored amounts and added on top by the Gold,
	/// Stone and CombatPoints properties; being private, they are skipped under Newtonsoft.Json's
	/// default settings.
	/// </summary>
	private uint m_raidedGold = 0;
	private uint m_raidedStone = 0;
	private uint m_raidedCombatPoints = 0;

	[JsonIgnore]
	private bool m_isScoutingTutorialDungeon;
	
	[JsonIgnore]
	public bool IsScoutingTutorialDungeon { get { return m_isScoutingTutorialDungeon; } set { m_isScoutingTutorialDungeon = value; } }
		
	[JsonIgnore]
	private bool m_isPVEAttackRaidPlayer = false;

	[JsonIgnore]
	public bool IsPVEAttackRaidPlayer { get { return m_isPVEAttackRaidPlayer; } set { m_isPVEAttackRaidPlayer = value; } }

	[JsonIgnore]
	private TutorialSequenceID m_transitionTutorialSequence;

	[JsonIgnore]
	public TutorialSequenceID TransitionTutorialSequence  { get { return m_transitionTutorialSequence; } set { m_transitionTutorialSequence = value; } }

	/// <summary>
	/// Filled on the first call to CollectAllNotificationMessages and returned as is afterwards;
	/// nothing in this class resets it.
	/// </summary>
	[JsonIgnore]
	private List<NotificationData.Message> m_collectedNotificationMessages;

	public NotificationData notifications;
	public List<string> notifications_read;
	
	#region Arrays

	public List<SpellTier> spell_tiers = new List<SpellTier>();

	public List<Portal> portals = new List<Portal>();
	public List<SummonStack> summon_queue = new List<SummonStack>();

	public List<CreatureTier> creature_tiers = new List<CreatureTier>();

	public ArmyData army = new ArmyData();

	public List<CombatSummary> combat_summaries = new List<CombatSummary>();
	public List<CombatSummary> outgoing_combat_summaries = new List<CombatSummary>();
	public List<DungeonData> dungeons = new List<DungeonData>();

	public Dictionary<string, CompletedPVERaidRecord> completed_attack_raids = new Dictionary<string, CompletedPVERaidRecord>();
	public Dictionary<string, CompletedPVERaidRecord> completed_defense_raids = new Dictionary<string, CompletedPVERaidRecord>();

	public List<ActiveBoostRecord> active_boosts = new List<ActiveBoostRecord>();
	public List<BoostCooldown> boost_cooldowns = new List<BoostCooldown>();

	public List<AchievementRecord> achievements = new List<AchievementRecord>();

	public List<ChallengeCompletionTime> challenge_completion_times = new List<ChallengeCompletionTime>();

	public List<TutorialSequenceID> shown_hints = new List<TutorialSequenceID>();

	public List<ActivePerkData> active_perks = new List<ActivePerkData>();
	
	public List<QuestInfo> active_quests = new List<QuestInfo>();
	public List<QuestInfo> completed_quests = new List<QuestInfo>();

	public ChallengeOverrides challenge_overrides = new ChallengeOverrides();

	/// <summary>
	/// Unlocks recorded by AchievementUpdated while no BuildUIController instance exists;
	/// AddCachedAchievement skips a record already held, compared by reference.
	/// </summary>
	private readonly List<AchievementRecord> m_cachedAchievements = new List<AchievementRecord>();
	#endregion

	[JsonIgnore]
	public ArmyData.OwnedImmortal ActiveImmortal
	{
		get
		{
		  	  // Yields null when no owned immortal has the type named in army.active_immortal.
		  	  return army.owned_immortals.Find( c => c.immortal_type == army.active_immortal );
		}
	}

	[JsonIgnore]
	public ArmyData.OwnedImmortal LastCapturedImmortal
	{
		get
		{
			// Keeps the captured immortal with the latest knockdown start; because the comparison
			// is strict, a start time of zero is never picked, and on a tie the first one in the
			// list wins.
			long lastCaptured = 0;
			ArmyData.OwnedImmortal recentImmortal = null;
			foreach( var o in army.owned_immortals ) 
			{
				if( o.IsCaptured && o.knockdown_timer.start_time_ms > lastCaptured ) 
				{
					lastCaptured = o.knockdown_timer.start_time_ms;
					recentImmortal = o;
				}
			}
			return recentImmortal;
		}
	}

	[JsonIgnore]
	public long SpenderConversionOfferTimeRemainingMS
	{
		get
		{
			if( GameManager.CoreData == null || spender_conversion_offer_start_time <= 0 ) return 0;
			// Start plus duration minus now, with no lower bound: an offer started at 1,000 ms and
			// lasting 5,000 ms reads -1,000 at 7,000 ms. Zero is returned when no offer has
			// started or core data is missing.
			return spender_conversion_offer_start_time + spender_conversion_offer_duration_ms - SyncClock.Current;
		}
	}

	/// <summary>
	/// Applies a boost grant; when granted is false nothing happens. Each type the boost covers
	/// gets one ActiveBoostRecord, reused if one of that type exists, and the boost id gets one
	/// BoostCooldown record.
	/// </summary>
	public void BoostDataChanged( bool granted, uint boostId, ulong expires, long cooldown )
	{
		if( granted )
		{
			var boost = GameManager.CoreData.GetBoost( boostId );
			foreach( BoostType boostType in boost.GetTypes() )
			{
				// Records are kept per boost type, so a second boost sharing a type overwrites
				// that type's expiry instead of adding another record.
				var activeBoost = active_boosts.Find( (ActiveBoostRecord a) => { return a.type == (uint)boostType; } );
				if( activeBoost != null )
				{
					activeBoost.expires = (long)expires;
				}
				else
				{
					activeBoost = new ActiveBoostRecord();
					activeBoost.type = (uint)boostType;
					activeBoost.expires = (long)expires;
					active_boosts.Add( activeBoost );
				}

				if( boostType == BoostType.BT_CAVE_IN )
				{
					NotificationController.ScheduleCaveInExpired( activeBoost );
				}
			}
			
			// Cooldowns are kept per boost id; an existing record keeps its original start, and
			// only expires and cooldown are refreshed.
			var boostCooldown = boost_cooldowns.Find( (BoostCooldown a) => { return a.id == boostId; } );
			if( boostCooldown != null )
			{
				boostCooldown.expires = (long)expires;
				boostCooldown.cooldown = cooldown;
			}
			else
			{
				boostCooldown = new BoostCooldown();
				boostCooldown.id = boostId;
				boostCooldown.types = boost.type;
				boostCooldown.start = SyncClock.Current;
				boostCooldown.expires = (long)expires;
				boostCooldown.cooldown = cooldown;
				boost_cooldowns.Add( boostCooldown );
			}
			
			if( BoostGranted != null ) { BoostGranted( boostId, expires, cooldown ); }

			ShopWindow.StaticRefreshActiveView();
		}
	}

	/// <summary>
	/// Ends a cave-in by setting its expiry to now, which makes IsBoostActive report false because
	/// that check needs expires to be later than now; returns false when no cave-in record exists.
	/// </summary>
	public bool EndCaveIn()
	{
		var caveIn = active_boosts.Find( ( ActiveBoostRecord a ) => { return a.type == (uint)BoostType.BT_CAVE_IN; } );
		if( caveIn != null )
		{
			caveIn.expires = SyncClock.Current;
			NotificationController.CancelCaveInExpired();
			return true;
		}
		return false;
	}

	public void PerksUpdated( PerksUpdate perksUpdate )
	{
		// Replaces the perk list wholesale with the update's entries rather than merging, then
		// reapplies spell level-ups, because the spell experience perk lowers the experience a
		// tier needs.
		active_perks.Clear();

		for( int i = 0; i < perksUpdate.perks.Count; i++ )
		{
			PerksUpdate.PerkUpdate p = perksUpdate.perks[i];
			ActivePerkData ap = new ActivePerkData();
			ap.id = p.id;
			ap.level = p.level;
			active_perks.Add( ap );
		}

		// Notice we don't send anything to the server for this.  This is because
		// the server recaulates the spells for every combat calculation.
		UpdateSpellExperience();

		TelemetryManager.LogGuildLoginEvents(GameManager.GuildData);
	}

	public void ResourcesChanged( ResourcesChanged resource )
	{
		// Gem grants are logged as dig rewards when the change carries a cube position and as gem
		// purchases otherwise. The total branch sits inside this gem check, so it runs only when
		// gems are specified, and it then writes each specified amount as it stands.
		if( resource.gemsSpecified )
		{
			switch( resource.change_type )
			{
			case( ResourceChangeType.RESOURCE_CHANGE_GRANT ):
				if( resource.cube_position != null ) AddResource( ResourceMeter.Resource.Gems, resource.gems, "dig_reward" );
				else AddResource( ResourceMeter.Resource.Gems, resource.gems, "purchase_gems" );
				break;
			case( ResourceChangeType.RESOURCE_CHANGE_TOTAL ):
				if( resource.gemsSpecified ) SetGems( resource.gems );
				if( resource.goldSpecified ) SetGold( resource.gold );
				if( resource.stoneSpecified ) SetStone( resource.stone );
				if( resource.dreadstonesSpecified ) SetDreadstones( resource.dreadstones );
				if( resource.combat_points_deductibleSpecified ) SetCombatPointsDeductable( resource.combat_points_deductible );
				break;
			}
		}

		if( resource.magic_imp_grantSpecified && resource.magic_imp_grant )
		{
			// Verify we have not already entered this state of the conversion offer.
			// This processing is async so there is a chance that while the message from server
			// was in flight the player upgraded their imp capcity.
			if( num_imps <= GameManager.CoreData.max_imps )
				SpenderConversionOfferController.GrantReward();
		}

		// Gold and stone are added for every change type except RCT_SET, which has already
		// set them.
		if( resource.goldSpecified && resource.change_type != ResourceChangeType.RESOURCE_CHANGE_TOTAL ) AddResource( ResourceMeter.Resource.Gold, resource.gold, "dig_reward" );
		if( resource.stoneSpecified && resource.change_type != ResourceChangeType.RESOURCE_CHANGE_TOTAL ) AddResource( ResourceMeter.Resource.Stone, resource.stone, "dig_reward" );
			
		// Reports the dug cube's coordinates with the amounts it yielded, passing zero for any
		// amount the message leaves unspecified.
		if( resource.cube_position != null && DigResourceUpdated != null )
			DigResourceUpdated( new IntVector2( resource.cube_position.x, resource.cube_position.y ),
                                                resource.goldSpecified  ? resource.gold  : 0,
                                                resource.stoneSpecified ? resource.stone : 0,
                                                resource.gemsSpecified  ? resource.gems  : 0 );

		// Raised at the end of every call, whether or not any amount changed.
		if( ResourceUpdate != null ) ResourceUpdate();
	}

	public void StealResources( uint gold, uint stone )
	{
		// Sets stored gold and stone to the cap minus the amounts taken, not to the current amount
		// minus them: with MaxGold 5,000 and 1,200 stolen, gold becomes 3,800 whatever it held
		// before.
		SetGold( MaxGold - gold );
		SetStone( MaxStone - stone );
	}

	/// <summary>
	/// Stores the raided amounts and raises a change event only for those that differ. Gold and
	/// stone events carry the combined total capped at the maximum: stored 900, raided 300 and cap
	/// 1,000 report 1,000. Combat points are reported without a cap.
	/// </summary>
	public void SetRaidedResources( uint currentRaidedGold, uint currentRaidedStone, uint currentRaidedCombatPoints )
	{
		if( currentRaidedGold != m_raidedGold )
		{
			m_raidedGold = currentRaidedGold;
			if( GoldChanged != null ) GoldChanged( Math.Min( MaxGold, Gold ) );
		}
		
		if( currentRaidedStone != m_raidedStone )
		{
			m_raidedStone = currentRaidedStone;
			if( StoneChanged != null ) StoneChanged( Math.Min( MaxStone, Stone ) );
		}		
		
		if( currentRaidedCombatPoints != m_raidedCombatPoints )
		{
			m_raidedCombatPoints = currentRaidedCombatPoints;
			if( CombatPointsDeductableChanged != null ) CombatPointsDeductableChanged( CombatPoints );
		}
	}
	
	/// <summary>
	/// Zeroes the raided amounts without raising any change event, so listeners keep the last
	/// totals until something else reports.
	/// </summary>
	public void ResetRaidedResources()
	{
		m_raidedCombatPoints = 0;
		m_raidedGold = 0;
		m_raidedStone = 0;
	}
	
	public void ImmortalsDataChanged( ActiveImmortalResponse immortalsData )
	{
		// Saved before overwriting so the check at the end can tell whether the player had no
		// active immortal before this update.
		string oldActiveImmortal = army.active_immortal;
		army.active_immortal = immortalsData.active_immortal;

		// The owned list is rebuilt from the message rather than merged, and each immortal's
		// revive notification is rescheduled or cancelled from its fresh knockdown timer.
		army.owned_immortals.Clear();
		
		foreach( var i in immortalsData.owned_immortals )
		{
			ArmyData.OwnedImmortal o = new ArmyData.OwnedImmortal();
			o.immortal_type = i.creature_type;
			o.captured_by_id = (ulong)i.captured_by_id;
			o.knockdown_timer.start_time_ms = i.knockdown_start_time_ms;
			o.knockdown_timer.duration_ms = (long)i.knockdown_duration_ms;
			o.knockdown_timer.speed_change_time_ms = i.knockdown_speed_change_timestamp_ms;
			o.knockdown_timer.acceleration_ms = i.knockdown_acceleration_ms;
			o.knockdown_timer.speed_percent = (int)i.knockdown_speed_percent;
			army.owned_immortals.Add( o );

			UpdateImmortalNotification( o );
		}

		// A message without a captured immortal clears any captured immortal held locally.
		if( immortalsData.captured_immortal != null )
		{
			army.captured_immortal = new ArmyData.CapturedImmortal();
            army.captured_immortal.player_id = immortalsData.captured_immortal.player_id;
			army.captured_immortal.player_name = immortalsData.captured_immortal.player_name;
			army.captured_immortal.immortal_type = immortalsData.captured_immortal.creature_type;
			army.captured_immortal.tier = immortalsData.captured_immortal.tier;
		}
		else
		{
			army.captured_immortal = null;
		}

		// If this player didn't previously have an immortal and we received immortals_update
		// then this likely corresponds to resources_and_immortals_update which happens when
		// an FTUE player goes in and finishes FTUE and have ascended.
		// In this situation we need to spawn the ascended immortal see SceneIn:ExecuteProcessSceneInEdit.
		if( string.IsNullOrEmpty(oldActiveImmortal) && !string.IsNullOrEmpty(army.active_immortal) )
		{
			GameManager.CreatureManager.OnImmortalSetActive( immortalsData.active_immortal );
		}
	}

	public void UpdateImmortalsNotifications()
	{
		foreach( var immortal in army.owned_immortals )
		{
			UpdateImmortalNotification( immortal );
		}
	}

	private void UpdateImmortalNotification( ArmyData.OwnedImmortal immortal )
	{
		// An elapsed knockdown timer cancels the revive notice for that immortal type; a running
		// timer schedules it.
		if( immortal.knockdown_timer.HasElapsed )
		{
			NotificationController.CancelImmortalRevived( immortal.immortal_type );
		}
		else
		{
			NotificationController.ScheduleImmortalRevived( immortal );
		}
	}

	public bool CanAttack()
	{
		return army.HasAvailableTroops( ArmyType.ARMY_BOTH );
	}

	/// <summary>
	/// Looks only at whether the raid name has a record; raid types other than attack and defend
	/// give false.
	/// </summary>
	public bool HasCompletedPVERaid( RaidType raidType, string raidName )
	{
		switch( raidType )
		{
		case( RaidType.RAID_ATTACK ):
			return completed_attack_raids.ContainsKey( raidName );

		case( RaidType.RAID_DEFEND ):
			return completed_defense_raids.ContainsKey( raidName );
		}			

        return false;
	}

	/// <summary>
	/// Returns the stored record for the raid name, or null for an unknown name or any other raid
	/// type; the plunder getters below turn that null into zero.
	/// </summary>
	public CompletedPVERaidRecord GetCompletedPveRecord( RaidType raidType, string raidName )
    {
        switch( raidType )
        {
        case( RaidType.RAID_ATTACK ):
            if( completed_attack_raids.ContainsKey( raidName ) ) return completed_attack_raids[raidName];
			break;

        case( RaidType.RAID_DEFEND ):
            if( completed_defense_raids.ContainsKey( raidName ) ) return completed_defense_raids[raidName];
			break;
        }
        return null;
    }
	
	public uint GetPVERaidGoldPlundered( RaidType raidType, string raidName )
	{
		var record = GetCompletedPveRecord( raidType, raidName );
		if( record != null ) return record.gold_plundered;
		return 0;
	}
	
	public uint GetPVERaidStonePlundered( RaidType raidType, string raidName )
	{
		var record = GetCompletedPveRecord( raidType, raidName );
		if( record != null ) return record.stone_plundered;
		return 0;
	}

	public void AchievementUpdated( string key, uint value, uint? rank )
	{
		// Creates a record for an unseen key, then overwrites value with the figure passed in
		// whether or not a rank comes with it.
		var achievement = achievements.Find( x => x.key == key );
		if( achievement == null )
		{
			achievement = new AchievementRecord();
			achievement.key = key;
			achievements.Add( achievement );
		}
		achievement.value = value;
		
		// A non-null rank stores the rank and raises AchievementUnlocked. The record is cached
		// only when that event has listeners and no BuildUIController instance exists.
		if( rank != null )
		{
			achievement.rank = (uint)rank;
			if( AchievementUnlocked != null ) 
			{
				AchievementUnlocked( key, (uint)rank );
				if( MonoSingleton<BuildUIController>.Instance == null )
				{
					AddCachedAchievement( achievement );
				}
			}
			
			if( SocialController.isDeviceAmazon() == false )
			{
				// The rank is shifted down by one to index the rank data, so rank 3 reads index 2.
				uint rank_index = (uint)rank - 1;
				AchievementsData.Rank achRank = GameManager.CoreData.Achievements.GetAchievementRank( key, rank_index );
				if( achRank != null )
				{
					MonoSingleton<SocialController>.Instance.AwardPlatformAchievementByRank( achRank, 100.0f );
				}
			}
		}

		// When isDeviceAmazon is true, raw progress is sent on every update, with or without a
		// rank; other devices get a platform achievement only when a rank arrives.
		if( SocialController.isDeviceAmazon() == true )
		{
			MonoSingleton<SocialController>.Instance.AmazonCalculateProgressAndUpdateAchievement( key, value );
		}
	}
	
	public void ClaimAchievement( string key )
	{
		// Tells the server about the claim first. It then advances rank_to_be_claimed one rank at
		// a time until it reaches a rank that pays gems, credits those gems and stops, so one call
		// pays at most one gem reward.
		AchievementRecord a = achievements.Find( (AchievementRecord x) => { return x.key == key; } );
		AchievementsData.Achievement data = GameManager.CoreData.Achievements.achievements.Find( ( AchievementsData.Achievement x ) => { return x.key == key; } );
		if( a != null ) 
		{
			AchievementRewardClaimed msg = new AchievementRewardClaimed();
			msg.key = key;
			ClientNet.SendMessageToUEP<AchievementRewardClaimed>( MessageType.MsgType_AchievementRewardClaimed, msg, ClientNet.Compression.None );

			// For example rank_to_be_claimed 0, rank 3, and ranks paying 0, 50 and 20 gems: index
			// 0 moves it to 1 with no gems, index 1 moves it to 2 and pays 50, and the loop stops,
			// leaving rank 3 for the next call.
			for( int i = (int)a.rank_to_be_claimed; i < a.rank && i < data.ranks.Count; i++ ) 
			{
				a.rank_to_be_claimed = (uint)(i + 1);
				if( data.ranks[i].gem_reward != 0 ) 
				{
					AddResource( ResourceMeter.Resource.Gems, data.ranks[i].gem_reward, "achievement_reward" );
					break;
				}
			}
			// The event carries the updated count of claimed ranks, not the achievement's rank.
			if( AchievementClaimed != null ) AchievementClaimed( key, a.rank_to_be_claimed );
		}
	}

	public void AddCachedAchievement( AchievementRecord record )
	{
		if( !m_cachedAchievements.Contains( record ) ) 
		{
			m_cachedAchievements.Add( record );
		}
	}

	/// <summary>
	/// Returns the live cached list itself, so a caller that changes it changes the cache;
	/// ClearCachedAchievements empties it.
	/// </summary>
	public List<AchievementRecord> GetCachedAchievements()
	{
		return m_cachedAchievements;
	}

	public void ClearCachedAchievements()
	{
		m_cachedAchievements.Clear();
	}

	/// <summary>
	/// Only informs the server; the local unlock_processed flag is not changed here.
	/// </summary>
	public void SetUnlockProcessed( string key )
	{
		AchievementUnlockProcessed msg = new AchievementUnlockProcessed();
		msg.key = key;
		ClientNet.SendMessageToUEP<AchievementUnlockProcessed>( MessageType.MsgType_AchievementUnlockProcessed, msg, ClientNet.Compression.None );
	}

	public void DungeonNameChanged( ServerErrorType error, string newName )
	{
		// Every result is logged, but the name is stored only when the server reports success.
		TelemetryManager.LogDungeonNameChanged( error.ToString() );
		
		if( error == ServerErrorType.SERROR_SUCCESS )
		{
			dungeon_name = newName;
		}
	}
	
	public void UpdateImpSlapTime( long slapTime )
	{
		// Before the new slap time is stored, the acceleration built up so far is added to the
		// stored acceleration of each building under construction and each dig tag. Buildings with
		// no build start time are skipped; dig tags are not filtered.
		foreach( var d in dungeons )
		{
			foreach( var b in d.buildings )
			{
				if( b.build_start_time > 0 ) b.build_acceleration_ms += JobManager.GetCurrentAccelerationMS( b.build_start_time );
			}
			foreach( var i in d.dig_tags )
			{
				i.dig_acceleration_ms += JobManager.GetCurrentAccelerationMS( i.time_started_digging );
			}
		}

		// After the slap time changes, the slap duration is recomputed from the current imp count,
		// then notifications and listeners are told.
		imp_slap_time = slapTime;
		UpdateSlapDuration();
		NotificationController.ImpSlapUpdated();
		if( ImpSlapTimeUpdated != null ) ImpSlapTimeUpdated( slapTime );
	}

	public void UpdateSlapDuration()
	{
		imp_slap_duration_ms = GetSlapDurationByNumberOfImps( num_imps );
	}
	
	public uint GetSlapDurationByNumberOfImps( int numberOfImps )
	{
		// Converts the configured minutes to milliseconds and applies the imp motivation perk,
		// which lengthens the value because that type is not among CalcPerkInt64's reducing cases:
		// 5 minutes gives 300,000 ms, and a 10 percent perk makes it 330,000.
		return CalcPerkUint32( PerkType.PT_IMP_MOTIVATION, GameManager.CoreData.GetImpSlapDurationM( numberOfImps ) * 60 * 1000 );
	}

	public void UpdateSpellExperience()
	{
		foreach( var spell in spell_tiers )
		{
			// Promotes each spell while its experience covers the perk-adjusted cost of the next
			// tier, carrying the remainder: tier 1 with 250 experience and a cost of 100 becomes
			// tier 2 with 150, and stops there if tier 2 costs 200. A cost of zero ends the loop,
			// since unsigned experience is always at least zero.
			SpellData spellData = GameManager.CoreData.GetSpellData( spell.spell_type, (int)spell.tier );
			uint experienceRequired = CalcPerkUint32( PerkType.PT_SPELL_EXPERIENCE, spellData.exp_to_next_tier );
            // Can level up more than once if perk changed experience requirments
            while( experienceRequired > 0 && spell.experience >= experienceRequired )
            {
				spell.tier++;
				spell.experience -= experienceRequired;
				spellData = GameManager.CoreData.GetSpellData( spell.spell_type, (int)spell.tier );
				experienceRequired = CalcPerkUint32( PerkType.PT_SPELL_EXPERIENCE, spellData.exp_to_next_tier );
            }
		}
	}

	/// <summary>
	/// Drops every subscriber of every event this class declares, so objects that listened are no
	/// longer called.
	/// </summary>
	public void ClearDelegates()
	{
		ResourceUpdate = null;
		GemsChanged = null;
		ManaChanged = null;
		MaxManaChanged = null;
		ELORatingChanged = null;
		GoldChanged = null;
		MaxGoldChanged = null;
		StoneChanged = null;
		MaxStoneChanged = null;
		DreadstonesChanged = null;
		CombatPointsDeductableChanged = null;
		CombatPointsLifetimeChanged = null;
		
		ResearchSpellEnded = null;
		TrainCreatureEnded = null;
		ResearchSpellStarted = null;
		TrainCreatureStarted = null;

		AchievementUnlocked = null;
		AchievementClaimed = null;
		PlayerLevelUpdated = null;
		ImpSlapTimeUpdated = null;
		BoostGranted = null;
		PowerRatingUpdated = null;
		DigResourceUpdated = null;
	}

	public void AddResource( ResourceMeter.Resource type, uint value, string reason )
	{
		// A value of zero does nothing, not even telemetry. Gold, stone and mana are clamped to
		// their caps, while gems, battle points and dreadstones are not; mana gains are not
		// logged.
		if( value > 0 )
		{
			switch( type )
			{
			case ResourceMeter.Resource.Gold:
				// For example MaxGold 1,000, gold 900 and value 300 store 1,000, yet telemetry
				// still logs the full 300.
				SetGold( Math.Min( MaxGold, gold + value ), reason );
				TelemetryManager.LogGoldGained( value, reason );
				break;
			case ResourceMeter.Resource.Stone:
				SetStone( Math.Min( MaxStone, stone + value ), reason );
				TelemetryManager.LogStoneGained( value, reason );
				break;
			case ResourceMeter.Resource.Gems:
				SetGems( gems + value, reason );
				TelemetryManager.LogGemsGained( value, reason );
				break;
			case ResourceMeter.Resource.Mana:
				SetMana( Math.Min( MaxMana, mana + value ), reason );
				break;
			case ResourceMeter.Resource.Battle:
				SetCombatPointsDeductable( combat_points_deductable + value, reason );
				TelemetryManager.LogBattlePointsGained( value, reason );
				break;
			case ResourceMeter.Resource.Dreadstones:
				SetDreadstones( dreadstones + value, reason );
				TelemetryManager.LogDreadstonesGained( value, reason );
				break;
			}
		}
		
		return;
	}
	
	public void DeductResource( ResourceMeter.Resource type, uint value, string reason )
	{
		// Spending floors at zero instead of failing: stone 200 minus 500 stores 0, while
		// telemetry logs 500 used. Callers check affordability themselves, as PurchaseImp does for
		// gems.
		if( value > 0 )
		{
			switch( type )
			{
			case ResourceMeter.Resource.Gold:
				SetGold( gold >= value ? gold - value : 0, reason );
				TelemetryManager.LogGoldUsed( value, reason );
				break;
			case ResourceMeter.Resource.Stone:
				SetStone( stone >= value ? stone - value : 0, reason );
				TelemetryManager.LogStoneUsed( value, reason );
				break;
			case ResourceMeter.Resource.Gems:
				SetGems( gems >= value ? gems - value : 0, reason );
				TelemetryManager.LogGemsUsed( value, reason );
				break;
			case ResourceMeter.Resource.Mana:
				SetMana( mana >= value ? mana - value : 0, reason );
				break;
			case ResourceMeter.Resource.Battle:
				SetCombatPointsDeductable( combat_points_deductable >= value ? combat_points_deductable - value : 0 , reason);
				TelemetryManager.LogBattlePointsUsed( value, reason );
				break;
			case ResourceMeter.Resource.Dreadstones:
				SetDreadstones( dreadstones >= value ? dreadstones - value : 0, reason );
				TelemetryManager.LogDreadstonesUsed( value, reason );
				break;
			}
		}

		return;
	}

	/// <summary>
	/// Each resource setter below stores the value and raises its change event only when the value
	/// actually differs, so repeated equal updates stay silent.
	/// </summary>
	private void SetGems( uint gems , string reason = "")
	{
		if (this.gems != gems)
		{
			this.gems = gems;
			if (GemsChanged != null) { GemsChanged(gems); }
		}
	}
	
	private void SetDreadstones( uint dreadstones, string reason = "")
	{
		if (this.dreadstones != dreadstones)
		{
			this.dreadstones = dreadstones;
			if (DreadstonesChanged != null) { DreadstonesChanged(dreadstones); }
		}
	}

	private void SetMana( uint mana, string reason = "" )
	{
		if( this.mana != mana )
		{
			this.mana = mana;
			if( ManaChanged != null ) ManaChanged( mana );
		}
	}

	private void SetELORating( uint eloRating )
	{
		if( elo_rating != eloRating )
		{
			elo_rating = eloRating;
			if( ELORatingChanged != null ) ELORatingChanged( eloRating );
		}
	}

	private void SetGold( uint gold, string reason = "" )
	{
		if (this.gold != gold)
		{
			this.gold = gold;
			if (GoldChanged != null) { GoldChanged(gold); }
		}
	}

	private void SetStone( uint stone, string reason = "" )
	{
		if (this.stone != stone)
		{
			this.stone = stone;
			if (StoneChanged != null) { StoneChanged(stone); }
		}
	}
	
	private void SetCombatPointsDeductable( uint combatPoints, string reason = "" )
	{
		if( combat_points_deductable != combatPoints )
		{
			combat_points_deductable = combatPoints;
			if( CombatPointsDeductableChanged != null ) CombatPointsDeductableChanged( combatPoints );
		}
	}
	
	private void SetCombatPointsLifetime( uint combatPoints, string reason = "" )
	{
		if( combat_points_lifetime != combatPoints )
		{
			combat_points_lifetime = combatPoints;
		}
		if( CombatPointsLifetimeChanged != null ) CombatPointsLifetimeChanged( combatPoints );
	}

	/// <summary>
	/// The first dungeon in the list; with an empty list the indexer throws
	/// ArgumentOutOfRangeException, and CacheMaxResources reads through this property.
	/// </summary>
	[JsonIgnore]
	public DungeonData Dungeon { get { return dungeons[0]; } }
	
	/// <summary>
	/// Returns the first heart found, checking dungeons in list order, or null when no dungeon has
	/// one.
	/// </summary>
	public DungeonData.Building GetDungeonHeart()
	{
		DungeonData.Building heart = null;
		foreach( var d in dungeons )
		{
			heart = d.GetDungeonHeart();
			if( heart != null ) break;
		}
		
		return heart;
	}
	
	/// <summary>
	/// Highest tier of that building type across all dungeons, or zero when none exists, so a zero
	/// result cannot tell a tier 0 building from no building at all.
	/// </summary>
	public uint GetHighestBuildingTier( string buildingType )
	{
		uint highestTier = 0;
		foreach( var d in dungeons )
		{
			var building = d.buildings.FindAll( ( DungeonData.Building b ) => { return b.type == buildingType; } );
			foreach( var b in building )
			{
				if( b.tier > highestTier ) highestTier = (uint)b.tier;
			}
		}

		return highestTier;
	}

	public uint GetCreatureTier( string creatureType )
	{
		var ct = creature_tiers.Find( ( CreatureTier x ) => { return x.creature_type == creatureType; } );
		if( ct != null )
		{
			return ct.tier;
		}
		return 0;
	}
	
	/// <summary>
	/// Returns -1 for an unknown spell because tier 0 is a real tier: FinishSpellResearch and
	/// AddSpell create spells at tier 0.
	/// </summary>
	public int GetSpellTier( string spellType )
	{
		var st = spell_tiers.Find( ( SpellTier x ) => { return x.spell_type == spellType; } );
		if( st != null )
		{
			return (int)st.tier;
		}
		return -1;
	}
	
	public SpellData GetCurrentSpellData( string spellType )
	{
		// for "*_ftue" spells, tier should always be 0
		if( spellType.Contains( "ftue" ) ) {
			return GameManager.CoreData.GetSpellData( spellType, 0 );
		}
		int tier = GetSpellTier( spellType );
		if( tier < 0 ) {
			return null;
		}
		return GameManager.CoreData.GetSpellData( spellType, tier );
	}

	public SpellTier GetSpellTierProgress( string spellType )
	{
		return spell_tiers.Find( ( SpellTier x ) => { return x.spell_type == spellType; } );
	}
	
	/// <summary>
	/// In a PvP raid with a replay summary, the gold and stone caps come from that summary's
	/// lootable amounts; otherwise they are set to the gold and stone held now. The mana cap is set
	/// to the current mana in both cases, and events fire only for caps that changed.
	/// </summary>
	public void SetMaxResourcesToCurrent( long time = 0 )
	{
		uint prevMaxGold = m_maxGold;
		uint prevMaxStone = m_maxStone;
		uint prevMaxMana = m_maxMana;

		if( GameManager.CombatType == CombatType.PVP_RAID && GameManager.ReplaySummary != null )
		{
			m_maxGold = GameManager.ReplaySummary.max_lootable_gold;
			m_maxStone = GameManager.ReplaySummary.max_lootable_stone;
		}
		else
		{
			m_maxGold = gold;
			m_maxStone = stone;
		}
		m_maxMana = mana;

		if( m_maxGold != prevMaxGold && MaxGoldChanged != null ) MaxGoldChanged( m_maxGold );
		if( m_maxStone != prevMaxStone && MaxStoneChanged != null ) MaxStoneChanged( m_maxStone );
		if( m_maxMana != prevMaxMana && MaxManaChanged != null ) MaxManaChanged( m_maxMana );
	}
	
	/// <summary>
	/// Rebuilds the caps from scratch by summing gold, stone and mana storage over the first
	/// dungeon's buildings: two buildings storing 500 and 1,500 gold give MaxGold 2,000. Buildings
	/// with a negative tier or no building data add nothing.
	/// </summary>
	public void CacheMaxResources()
	{
		uint prevMaxGold = m_maxGold;
		uint prevMaxStone = m_maxStone;
		uint prevMaxMana = m_maxMana;

		m_maxGold = 0;
		m_maxStone = 0;
		m_maxMana = 0;
		
		foreach( var b in Dungeon.buildings)
		{
			if( b.tier < 0 ) continue;
			
			BuildingData bd = GameManager.CoreData.GetBuildingData( b.type, b.tier );
            if( bd != null )
            {
                m_maxGold += bd.gold_storage;
                m_maxStone += bd.stone_storage;
                m_maxMana += bd.mana_storage;
            }
		}
		
		if( m_maxGold != prevMaxGold && MaxGoldChanged != null ) MaxGoldChanged( m_maxGold );
		if( m_maxStone != prevMaxStone && MaxStoneChanged != null ) MaxStoneChanged( m_maxStone );
		if( m_maxMana != prevMaxMana && MaxManaChanged != null ) MaxManaChanged( m_maxMana );
	}
	
	/// <summary>
	/// Resets the damage percent on every building in every dungeon.
	/// </summary>
	public void ClearPvPDamage()
	{
		foreach( var d in dungeons )
		{
			foreach( var b in d.buildings )
			{
				b.pvp_damage_percent = 0;
			}
		}
	}

	/// <summary>
	/// For spells containing ftue, spell_tiers is not consulted; such a spell counts as known only
	/// while scouting the tutorial dungeon, or during the main tutorial with a defense raid set.
	/// </summary>
	public bool SpellKnown( string spell )
	{
		if( spell.Contains( "ftue" ) )
		{
			if( MonoSingleton<TutorialController>.Instance.ScoutingTutorialDungeon || ( DkUtil.InMainTutorial && GameManager.DefenseRaid != null ) ) return true;
			return false;
		}
		SpellTier st = spell_tiers.Find( ( SpellTier x ) => { return x.spell_type == spell; } );
		return st != null;
	}

	public bool ResearchSpell( string spell, long researchStartTime )
	{
		// Refuses outside build mode, while another research is under way, or for a spell already
		// known. On success, the local state is set before the message goes out, the gold and
		// stone costs are taken, and completion is scheduled.
		if( !DkUtil.IsCurrentGameState<BuildModeState>() )
		{
			return false;
		}

		if( !string.IsNullOrEmpty( research_spell ) || research_spell_start_time != 0 )
		{
			// Already researching a spell.
			return false;
		}
		
		if( SpellKnown( spell ) )
		{
			// Already research this spell.
			return false;
		}
	
		research_spell = spell;
		research_spell_start_time = researchStartTime;

		ResearchSpell msg = new ResearchSpell();
		msg.spell_type = spell;
		// The server receives the current clock time, while the local start uses the caller's
		// researchStartTime.
		msg.research_time = SyncClock.Current;
		
		ClientNet.SendMessageToUEP<ResearchSpell>( MessageType.MsgType_ResearchSpell, msg, ClientNet.Compression.None );
		
		// When the spell has no tiered data, no cost is taken.
		TieredSpellData tsd = GameManager.CoreData.GetTieredSpellData( spell );
		if( tsd != null )
		{
			DeductResource( ResourceMeter.Resource.Gold, tsd.research_gold_cost, "research_" + spell );
			DeductResource( ResourceMeter.Resource.Stone, tsd.research_stone_cost, "research_" + spell );
		}
		
		NotificationController.ScheduleResearchComplete( spell );
	
		if( ResearchSpellStarted != null ) ResearchSpellStarted();

		return true;
	}
	
	public void UpdateSpellResearch()
	{
		if( string.IsNullOrEmpty( research_spell ) || research_spell_start_time == 0 ) return;
		
		TieredSpellData tsd = GameManager.CoreData.GetTieredSpellData( research_spell );
		if( tsd == null ) return;

		// Research ends research_time_m minutes after it started: a start at 1,000,000 ms with 30
		// minutes finishes at 2,800,000 ms. FinishSpellResearch runs once the clock reaches that
		// time; with no spell data, the research is left running.
		long completeTime = research_spell_start_time + ( tsd.research_time_m * 60 * 1000 );
		if( completeTime <= SyncClock.Current ) FinishSpellResearch();
	}

	/// <summary>
	/// Returns false outside build mode or when nothing is being researched; otherwise it refunds
	/// part of the cost, clears local research state, tells the server and raises
	/// ResearchSpellEnded.
	/// </summary>
	public bool CancelSpellResearch()
	{
		if( !DkUtil.IsCurrentGameState<BuildModeState>() )
		{
			return false;
		}
		
		if( string.IsNullOrEmpty( research_spell ) || research_spell_start_time == 0 ) return false;
		
		NotificationController.CancelResearchComplete( research_spell );
		
		TieredSpellData tsd = GameManager.CoreData.GetTieredSpellData( research_spell );
		if( tsd != null )
		{
			Currency cost = tsd.GetResearchCost();
			// Refunds a percentage of the research cost: 1,000 at a 50 percent refund gives 500,
			// with the float result truncated toward zero by the uint cast.
			cost.amount = (uint)( (float)( cost.amount * GameManager.CoreData.research_spell_refund_percent ) / (float)100 );
			AddResource( cost.currencyType, cost.amount, "refund_" + research_spell );
		}
		
		research_spell = null;
		research_spell_start_time = 0;
		
		CancelResearchSpell msg = new CancelResearchSpell();
		
		ClientNet.SendMessageToUEP<CancelResearchSpell>( MessageType.MsgType_CancelResearchSpell, msg, ClientNet.Compression.None );
		
		if( ResearchSpellEnded != null ) ResearchSpellEnded();
		
		return true;
	}

	public bool FinishSpellResearch( bool accelerated = false )
	{
		// Finishing needs build mode and a UI that is not waiting on a match; otherwise it returns
		// false and the research stays pending.
		if (!DkUtil.IsCurrentGameState<BuildModeState>() || BuildUIController.CurrentState == BuildUIController.State.PendingMatch) {
			return false;
		}

		if( string.IsNullOrEmpty( research_spell ) || research_spell_start_time == 0 ) return false;
		
		// A newly learned spell enters spell_tiers at tier 0; a spell already present keeps its
		// tier.
		if( !SpellKnown( research_spell ) )
		{
			SpellTier t = new SpellTier();
			t.spell_type = research_spell;
			
 			spell_tiers.Add( t );
		}

		NotificationController.CancelResearchComplete( research_spell );

		// A normal finish shows an on-screen notice; an accelerated one instead charges gems
		// computed from the start time and the total research minutes.
		if( !accelerated )
		{
			NotificationController.ShowCenterScreenNotification( NotificationController.NotificationType.RESEARCH_COMPLETE, DkUtil.GetSpellDisplayName( research_spell ) );
		}
		else
		{
			TieredSpellData ts = GameManager.CoreData.GetTieredSpellData( research_spell );
			if( ts != null )
			{
				uint cost = JobManager.RushGemsM( research_spell_start_time, ts.research_time_m );
				DeductResource( ResourceMeter.Resource.Gems, cost, "accelerate_research_" + research_spell );
			}
		}
		
		research_spell = null;
		research_spell_start_time = 0;

		if (DkUtil.IsCurrentGameState<BuildModeState>()) 
		{
			// See HandleFinishResearchSpell() in server which calls SpellResearched() to mark as completed.
			FinishResearchSpell msg = new FinishResearchSpell();
			msg.accelerated = accelerated;
			msg.finish_time = SyncClock.Current;
			ClientNet.SendMessageToUEP<FinishResearchSpell>( MessageType.MsgType_FinishResearchSpell, msg, ClientNet.Compression.None );
		}

		if( ResearchSpellEnded != null ) ResearchSpellEnded();

		// Recomputed after the spell is added, so a newly learned spell can raise the rating and
		// possibly the level.
		UpdatePowerRating();

		return true;
	}
	
	public bool AddSpell( string spell )
	{
		// Refuses a spell already known or the one under research; the spell is added locally at
		// tier 0, and no message is sent.
		if( SpellKnown( spell ) ) return false;
		if( research_spell == spell ) return false;

		SpellTier t = new SpellTier();
		t.spell_type = spell;
		spell_tiers.Add( t );

		return true;
	}
	
	public bool TrainCreature( string creatureType )
	{
		// Only one creature trains at a time; a set name or a running timer blocks a new start.
		if( !string.IsNullOrEmpty( train_creature ) || train_creature_timer.IsActive ) return false;

		train_creature = creatureType;
		
		TrainCreature msg = new TrainCreature();
		msg.creature_type = creatureType;
		msg.train_time = SyncClock.Current;
		
		ClientNet.SendMessageToUEP<TrainCreature>( MessageType.MsgType_TrainCreature, msg, ClientNet.Compression.None );
		
		TieredCreatureData tc = GameManager.CoreData.GetTieredCreatureData( train_creature );
		if( tc != null )
		{
			// Cost and timer belong to the tier above the current one: a creature at tier 2 pays
			// for and trains toward tier 3, with the timer's tier index capped at MaxTier. Without
			// data for that tier, the name is still recorded and the message sent, but nothing is
			// charged and no timer starts.
			CreatureData nextTier = tc.GetTier( (int)GetCreatureTier( train_creature ) + 1 );
			if( nextTier != null )
			{
				Currency cost = nextTier.GetTrainCost();
				DeductResource( cost.currencyType, cost.amount, "train_" + train_creature );
				int nextTierIndex = Math.Min( (int)GameManager.CurrentPlayer.GetCreatureTier( creatureType) + 1, tc.MaxTier );
				// The timer runs at CalcTimerSpeed's training percentage, so perk and bolster
				// bonuses apply from the start.
				train_creature_timer.Start( tc.GetTier( nextTierIndex ).TrainTimeMS, CalcTimerSpeed( AdjustableTimer.TimerType.Training ) );
				// H1: Quest Creatures Trained
				TelemetryManager.LogTrainCreatureStart( train_creature, GetCreatureTier( train_creature ), cost.amount, cost.currencyType.ToString() );
			}
		}

		NotificationController.ScheduleTrainingComplete( creatureType );

		if( TrainCreatureStarted != null ) TrainCreatureStarted( train_creature );

		return true;
	}
	
	public void UpdateTrainingCreature()
	{
		if( string.IsNullOrEmpty( train_creature ) || !train_creature_timer.IsActive ) return;
		
		uint curTier = GetCreatureTier( train_creature );
		TieredCreatureData tcd = GameManager.CoreData.GetTieredCreatureData( train_creature );
		// Nothing completes once the creature is at its last tier, which is tiers.Count - 1: with
		// five tiers, tier 4 is the top.
		if( curTier == tcd.tiers.Count - 1 ) return;

		if( train_creature_timer.HasElapsed ) FinishTrainCreature();
	}

	public bool CancelTrainCreature()
	{
		// Returns false when no training is running; otherwise it refunds part of the next tier's
		// cost, clears the name and timer, tells the server and raises TrainCreatureEnded.
		if( string.IsNullOrEmpty( train_creature ) || !train_creature_timer.IsActive ) return false;

		TieredCreatureData tcd = GameManager.CoreData.GetTieredCreatureData( train_creature );
		if( tcd != null )
		{
			CreatureData nextTier = tcd.GetTier( (int)GetCreatureTier( train_creature ) + 1 );
			if( nextTier != null )
			{
				Currency cost = nextTier.GetTrainCost();
				// Refunds train_creature_refund_percent of the next tier's cost, truncated to a
				// whole number; the telemetry reports that next tier number.
				cost.amount = (uint)( (float)( cost.amount * GameManager.CoreData.train_creature_refund_percent ) / (float)100 );
				AddResource( cost.currencyType, cost.amount, "refund_" + train_creature );
				TelemetryManager.LogTrainCreatureCancel( train_creature, GetCreatureTier( train_creature ) + 1, cost.amount, cost.currencyType.ToString() );
			}
		}

		// The name is kept before it is cleared so the notification cancel and the end event can
		// still name the creature.
		string oldCreature = train_creature;

		train_creature = null;
		train_creature_timer.Clear();
		
		CancelTrainCreature msg = new CancelTrainCreature();

		ClientNet.SendMessageToUEP<CancelTrainCreature>( MessageType.MsgType_CancelTrainCreature, msg, ClientNet.Compression.None );

		NotificationController.CancelTrainingComplete( oldCreature );
		
		if( TrainCreatureEnded != null ) TrainCreatureEnded( oldCreature );
		
		return true;
	}
	
	public bool FinishTrainCreature( bool accelerated = false )
	{
		if( string.IsNullOrEmpty( train_creature ) || !train_creature_timer.IsActive ) return false;

		// A creature with no record is created at tier 1 on its first completed training;
		// otherwise its tier rises by one.
		PlayerData.CreatureTier ct = creature_tiers.Find( ( CreatureTier x ) => { return x.creature_type == train_creature; } );
		if( ct == null )
		{
			ct = new PlayerData.CreatureTier();
			ct.creature_type = train_creature;
			ct.tier = 1;
			
			creature_tiers.Add( ct );
		}
		else
		{
			ct.tier++;
		}

		NotificationController.CancelTrainingComplete( train_creature );
		if( accelerated )
		{
			CreatureData cd = GameManager.CoreData.GetCreatureData( train_creature, (int)ct.tier );
			if( cd != null )
			{
				// Rush gems are priced from the timer's remaining time, which is read here before
				// the timer is cleared below.
				uint cost = GameManager.CoreData.GetRushGems( train_creature_timer.TimeRemainingMS );
				DeductResource( ResourceMeter.Resource.Gems, cost, "accelerate_train_" + train_creature );
				TelemetryManager.LogRushTraining( train_creature, ct.tier, cost );
			}
		}
		// H1: Quest Creatures Trained
		TelemetryManager.LogTrainCreatureComplete( train_creature, ct.tier );
		
		string oldCreature = train_creature;
		
		// The timer has probably already finished, but not the complete command.
		// If so, remove the timer and wait for the server to send the true state of the player.
		// This Timer is mostly for client-side visual rep anyway, so not really needed.
		train_creature = null;
		train_creature_timer.Clear();
	
		// Local tier and timer changes happen regardless, but the server is told only in build
		// mode with no pending match.
		if( DkUtil.IsCurrentGameState<BuildModeState>() && BuildUIController.CurrentState != BuildUIController.State.PendingMatch ) 
		{
			FinishTrainCreature msg = new FinishTrainCreature();
			msg.accelerated = accelerated;
			msg.finish_time = SyncClock.Current;
			ClientNet.SendMessageToUEP<FinishTrainCreature>( MessageType.MsgType_FinishTrainCreature, msg, ClientNet.Compression.None );
		}
		
		if( TrainCreatureEnded != null ) TrainCreatureEnded( oldCreature );

		UpdatePowerRating();

		return true;
	}

	public void SaveTutorialSequence( TutorialSequenceID sequenceId, TutorialSaveType saveType )
	{
		// Don't save anything once the tutorial is complete.
		if( saved_tutorial_sequence == TutorialSequenceID.TUTORIAL_COMPLETE )
			return;

		// Only NOTIFY_SERVER sends the sequence; other save types update the local value alone.
		if ( saveType == TutorialSaveType.NOTIFY_SERVER ) {
			SaveTutorialSequence msg = new SaveTutorialSequence();
			msg.sequence_id = (uint) sequenceId;
			ClientNet.SendMessageToUEP<SaveTutorialSequence>( MessageType.MsgType_SaveTutorialSequence, msg, ClientNet.Compression.None );
		}

		saved_tutorial_sequence = sequenceId;
	}

	public void IncrementAchievement( string key )
	{
		AchievementRecord a = achievements.Find( ( AchievementRecord x ) => { return x.key == key; } );
		// These three helpers change only records that already exist; an unknown key is ignored,
		// unlike AchievementUpdated, which creates a record.
		if( a != null ) a.value++;
	}
	
	public void UpdateAchievement( string key, uint value )
	{
		AchievementRecord a = achievements.Find( ( AchievementRecord x ) => { return x.key == key; } );
		if( a != null ) a.value = value;
	}
	
	public void SetAchievementRank( string key, uint rank )
	{
		AchievementRecord a = achievements.Find( ( AchievementRecord x ) => { return x.key == key; } );
		if( a != null ) a.rank = rank;
	}

	public uint GetRefillManaCost()
	{
		// Free in test combat and when mana is at or above its cap; otherwise the gem cost covers
		// the missing amount, so a cap of 500 with 320 mana prices 180 mana.
		if( GameManager.IsCombatTypeTest() ) return 0;
		
		if( mana >= m_maxMana ) return 0;
		uint diffMana = m_maxMana - mana;
		return GameManager.CoreData.GetRefillManaGemCost( diffMana );
	}

	public bool IsBoostActive( BoostType type )
	{
		// A boost counts as active only while a record of that type has an expiry later than now;
		// expired records remain in the list.
		return active_boosts.Find( ( ActiveBoostRecord b ) => { return b.type == (uint)type && b.expires > SyncClock.Current; } ) != null;
	}
	
	private uint GetActivePerkBonus( PerkType perkType )
	{
		// Takes the single strongest matching perk rather than a sum: active perks giving 10 and
		// 25 for the same type yield 25. Zero means no bonus, and CalcPerkInt64 then returns its
		// input unchanged.
		if( active_perks == null || GameManager.CoreData.GuildPerks == null ) 
		{
			return 0;
		}
		
		uint bonus = 0;
		for( int i = 0; i < active_perks.Count; i++ )
		{
			PerkData guildPerk = GameManager.CoreData.GuildPerks.GetPerk( active_perks[i].id );
			if( guildPerk != null && guildPerk.HasType( perkType ) && guildPerk.GetParam1( active_perks[i].level ) > bonus ) 
			{
				bonus = guildPerk.GetParam1( active_perks[i].level );
			}
		}
		
		return bonus;
	}
	
	// Public for testing only
	public int GetBolsterBonus( BolsterType type )
	{
		// Adds the bolster percentages of every building with imps assigned whose primary or
		// secondary bolster type matches; a building matching both contributes twice.
		int totalBonus = 0;
		foreach( DungeonData dungeon in dungeons ) 
		{
			foreach( DungeonData.Building b in dungeon.buildings ) 
			{
				if( b != null && b.num_bolstering_imps != 0 )
				{
					TieredBuildingData tbd = GameManager.CoreData.GetTieredBuildingData( b.type );
					if( tbd != null && tbd.primary_imp_bolster_type == type ) 
					{
						// The percent tables are indexed by imp count minus one, so two imps read
						// entry 1.
						totalBonus += tbd.primary_imp_bolster_percents[b.num_bolstering_imps - 1];
					}
					if( tbd != null && tbd.secondary_imp_bolster_type == type ) 
					{
						totalBonus += tbd.secondary_imp_bolster_percents[b.num_bolstering_imps - 1];
					}
				}
			}
		}
		return totalBonus;
	}
	
	public uint CalcPerkUint32( PerkType perkType, uint value )
	{
		// Narrows the 64-bit result back to 32 bits after applying the perk.
		return (uint)CalcPerkInt64( perkType, value );
	}
	
	/// <summary>
	/// Calculates a value (typically a time duration) modified by any active perks.
	/// </summary>
	public long CalcPerkInt64( PerkType perkType, long value )
	{
		// Reducing perk types cut the value by the bonus percent, and all other types raise it,
		// using integer division.
		uint activePerkBonus = GetActivePerkBonus( perkType );
		if( activePerkBonus == 0 ) {
			return value;
		}

		switch( perkType )
		{
  		case( PerkType.PT_IMP_DIG ):
		case( PerkType.PT_MINION_TRAINING ):
		case( PerkType.PT_SPELL_EXPERIENCE ):
		case( PerkType.PT_MINION_DONATION_WITHDRAW_COOLDOWN ):
		case( PerkType.PT_MINION_SUMMON ):
		case( PerkType.PT_IMMORTAL_INCAPACITY ):
			// For example 600,000 ms with a 20 percent training perk gives 600,000 - 120,000 =
			// 480,000 ms.
			return value - ( ( value * activePerkBonus ) / 100 );

		default:
			// For example 300,000 with a 10 percent bonus of any other type gives 330,000.
			return value + ( ( value * activePerkBonus ) / 100 );
		}
	}

	public int CalcTimerSpeed( AdjustableTimer.TimerType type )
	{
		// Timer speed as a percentage, starting from 100 and adding the matching perk and bolster
		// bonuses: a 10 percent perk and a 15 percent bolster give 125. Timer types without a case
		// stay at 100.
		int bonus = 100;
		switch( type ) 
		{
		case( AdjustableTimer.TimerType.Training ):
			bonus += (int)GetActivePerkBonus( PerkType.PT_MINION_TRAINING );
			
			bonus += (int)GetBolsterBonus( BolsterType.BOLSTER_MINION_TRAINING );
			break;
		case( AdjustableTimer.TimerType.Summoning ):
			bonus += (int)GetActivePerkBonus( PerkType.PT_MINION_SUMMON );
			
			bonus += GetBolsterBonus( BolsterType.BOLSTER_MINION_SUMMONING );
			break;
		case( AdjustableTimer.TimerType.ImmortalRecovery ):
			bonus += (int)GetActivePerkBonus( PerkType.PT_IMMORTAL_INCAPACITY );
			
			bonus += GetBolsterBonus( BolsterType.BOLSTER_IMMORTAL_RECOVERY );
			break;
		case( AdjustableTimer.TimerType.GuildDonations ):
			bonus += (int)GetActivePerkBonus( PerkType.PT_MINION_DONATION_WITHDRAW_COOLDOWN );
			
			bonus += GetBolsterBonus( BolsterType.BOLSTER_MINION_DONATION_WITHDRAW_COOLDOWN );
			break;
		}

		return bonus;
	}
	
	public uint GetSummonQueueCreatureCount( string creature )
	{
		// Returns the count of the first stack of that creature only; later stacks of the same
		// creature are not added.
		foreach( SummonStack stack in summon_queue ) {
			if( stack.creature_type.Equals( creature ) ) {
				return stack.count;
			}
		}
		return 0;
	}

	public long GetSummonQueueDurationMS()
	{
		// Time left until the whole queue drains, or zero when nothing is queued or the finish
		// time has passed.
		long finishTime = GetSummonQueueFinishTime();
		if( finishTime > 0 && finishTime > SyncClock.Current )
		{
			long durationMS = finishTime - SyncClock.Current;
			return durationMS;
		}
		else return 0;
	}

	public long GetSummonQueueFinishTime()
	{
		// Make clones of both portals and summon stack so we don't change real data
		List<Portal> clones = new List<Portal>( portals.Count );
		// Each portal's timer is cloned so the simulation below can rewrite start and duration
		// without touching the real portals; null slots stay null so indexes keep matching.
		for( int i = 0; i < portals.Count; i++ ) {
			if( portals[i] != null ) {
				Portal p = new Portal();
				p.creature_type = portals[i].creature_type;
				p.summon_timer = portals[i].summon_timer.Clone();
				clones.Add( p );
			}
			else {
				clones.Add( null );
			}
		}
		List<SummonStack> summonStack = new List<SummonStack>( summon_queue.Count );
		for( int i = 0; i < summon_queue.Count; i++ ) {
			SummonStack s = new SummonStack();
			s.creature_type = summon_queue[i].creature_type;
			s.count = summon_queue[i].count;
			summonStack.Add( s );
		}

		// Repeatedly takes the portal whose timer ends first and either loads the next queued
		// creature into it from that moment or closes it when the queue is empty. The loop ends
		// once every portal is closed, leaving latestSummonTime at the end time of the last portal
		// to close.
		int earliestIndex = -1;
		long latestSummonTime = 0;
		do {
			earliestIndex = -1;
			for( int index = 0; index < clones.Count; index++ ) {
				if( clones[index] != null ) {
					TieredCreatureData tcd = GameManager.CoreData.GetTieredCreatureData( clones[index].creature_type );
					if( tcd != null ) {
						long endTimeMS = clones[index].summon_timer.EndTimeMS;
						// For example portal A ends at 100 and B at 150, with one creature queued.
						// A is picked and reloaded from 100; B is picked at 150 and closed because
						// the queue is empty. A is then picked at its new end and closed, and the
						// next pass finds no portal and returns A's new end.
						if( earliestIndex == -1 || endTimeMS < latestSummonTime ) {
							earliestIndex = index;
							latestSummonTime = endTimeMS;
						}
					}
					else {
						// Any open portal whose creature has no tiered data abandons the estimate
						// and returns zero.
						return 0;
					}
				}
			}
			// if there is a portal, we process it
			if( earliestIndex >= 0 ) {
				// if we have something to queue, put it into the portal
				if( summonStack.Count > 0 ) {
					TieredCreatureData tcd = GameManager.CoreData.GetTieredCreatureData( summonStack[0].creature_type );
					// create new Adjustable timer at end of existing timer
					clones[earliestIndex].summon_timer.start_time_ms = latestSummonTime;
					clones[earliestIndex].summon_timer.speed_change_time_ms = latestSummonTime;
					clones[earliestIndex].summon_timer.duration_ms = tcd.SummonTimeMS;
					clones[earliestIndex].summon_timer.acceleration_ms = 0;
					// The reloaded timer uses the summoning speed as computed now, not the speed
					// of the real timer it follows.
					clones[earliestIndex].summon_timer.speed_percent = CalcTimerSpeed( AdjustableTimer.TimerType.Summoning ); // current perks applied
					clones[earliestIndex].creature_type = summonStack[0].creature_type;
					summonStack[0].count--;
					if( summonStack[0].count == 0 ) {
						summonStack.RemoveAt( 0 );
					}
				}
				// if no more to queue, close the portal
				else {
					clones[earliestIndex] = null;
				}
			}
		} while( earliestIndex >= 0 );
		
		// With no portals, the loop runs once and returns zero.
		return latestSummonTime;
	}
	
	public bool PurchaseImp()
	{
		// Stops at the imp limit. The gem price is looked up from the number of imps already
		// owned, and gems are checked here because DeductResource itself floors at zero.
		if( num_imps == GameManager.CoreData.max_imps ) return false; // Already purchased all imps

		uint cost = GameManager.CoreData.GetImpGemCost( num_imps );
		if( gems < cost ) return false; // Insufficient funds
		
		DeductResource( ResourceMeter.Resource.Gems, cost, "item.imp" );		

		// The imp is spawned locally and the server is told only after the local gems and imp
		// count have changed.
		num_imps++;

		GameManager.CreatureManager.SpawnCreature( "imp", SpawnType.ST_INIT, Creature.TeamType.Defensive, -1, MinionType.MT_MINION ); 
		
		SpenderConversionOfferController.TryEnableOfferUI();

		PurchaseCreature msg = new PurchaseCreature();
		msg.unit_name = "imp";
		msg.purchase_time = SyncClock.Current;
		ClientNet.SendMessageToUEP<PurchaseCreature>( MessageType.MsgType_PurchaseCreature, msg, ClientNet.Compression.None );
		
		return true;
	}
	
	public uint GetCreatureCount( string creatureType )
	{
		uint count = 0;
		// Counts one creature type across the army list and every queued stack, plus one for each
		// open portal summoning it.
		foreach( var c in army.army_list )
		{
			if( c.creature.Equals( creatureType ) ) count += c.count;
		}

		foreach( var s in summon_queue )
		{
			if( s.creature_type.Equals( creatureType ) ) count += s.count;
		}

		foreach( var p in portals )
		{
			if( p != null )
			{
				if( p.creature_type.Equals( creatureType ) ) count++;
			}
		}
		
		return count;
	}

	private static int SortByLowestStartTime( Portal portalA, Portal portalB )
	{
		if( portalA == null ) return -1;
		if( portalB == null ) return 1;
		return portalA.summon_timer.start_time_ms.CompareTo( portalB.summon_timer.start_time_ms );
	}

	public void UpdatePowerRating()
	{
		// Sums the power ratings of every spell tier, creature tier and building, skipping entries
		// without data. The result is stored only when it is higher, so the stored rating never
		// drops here.
		uint prevRating = power_rating;
		uint newRating = 0;
		
		foreach( var s in spell_tiers )
		{
			if( s != null )
			{
				SpellData sd = GameManager.CoreData.GetSpellData( s.spell_type, (int)s.tier );
				if( sd != null ) newRating += sd.power_rating;
			}
		}

		foreach( var c in creature_tiers )
		{
			if( c != null )
			{
				CreatureData cd = GameManager.CoreData.GetCreatureData( c.creature_type, (int)c.tier );
				if( cd != null ) newRating += cd.power_rating;
			}
		}

		foreach( var d in dungeons )
		{
			foreach( var b in d.buildings )
			{
				if( b != null )
				{
					BuildingData bd = GameManager.CoreData.GetBuildingData( b.type, b.tier );
					if( bd != null ) newRating += bd.power_rating;
				}
			}
		}
		
		if( newRating > prevRating )
		{
			power_rating = newRating;
			if( PowerRatingUpdated != null )
			{
				PowerRatingUpdated( power_rating );
			}
			
			// The level event fires only when the rise crosses a level boundary, and it carries
			// the new level.
			var prevLevel = GameManager.CoreData.CalculateLevel( prevRating );
			var newLevel = GameManager.CoreData.CalculateLevel( newRating );
			if( prevLevel != newLevel )
			{
				if( PlayerLevelUpdated != null )
				{
					PlayerLevelUpdated( newLevel );
				}
			}
		}
	}

	public bool CanSeekRevenge( ulong playerId )
	{
		// True when any stored combat summary from that player still allows revenge.
		for( int i = 0; i < combat_summaries.Count; i++ ) {
			CombatSummary s = combat_summaries[i];
			if( s.player_id == playerId && s.allow_revenge ) {				
				return true;
			}
		}
		return false;
	}
	
	public void DoResupply( ResupplyData resupplyData )
	{
		// Mana is refilled up to the cap: 300 plus 400 with MaxMana 500 stores 500.
		uint mana = (uint)Math.Min( this.mana + (uint)resupplyData.mana, MaxMana );
		SetMana( mana, "resupply" );
		
		foreach( KeyValuePair<string, uint> ac in resupplyData.army_creatures )
		{
			army.Add( ac.Key, ac.Value, ArmyType.ARMY_USER );
		}
		
		foreach( KeyValuePair<string, uint> gc in resupplyData.guild_creatures )
		{
			army.Add( gc.Key, gc.Value, ArmyType.ARMY_GUILD );
		}
		
		// Heal active immortal
		if( !string.IsNullOrEmpty( resupplyData.active_immortal ) ) {
			ArmyData.OwnedImmortal immortal = army.GetOwnedImmortal( resupplyData.active_immortal );
			if( immortal != null ) {
				// Resupply heals the named active immortal by clearing its knockdown timer; a name
				// the army does not own is ignored.
				immortal.knockdown_timer.Clear();
			}
		}

		// The captured immortal is replaced only when the resupply carries one; otherwise any
		// existing capture stays.
		ArmyData.CapturedImmortal capturedImmortal = resupplyData.captured_immortal;
		if( capturedImmortal != null )
		{
			army.captured_immortal = capturedImmortal;
		}
	}

	// Used to update certain features of local player data when another player
	// raids them.
	public void PostRaidUpdate( CombatSummary summary )
	{
		// The captured immortal and spell tiers are written on GameManager.CurrentPlayer, while
		// the league and win streak below are written on this instance.
		if( !string.IsNullOrEmpty( summary.captured_target_immortal ) )
		{
			ArmyData.CapturedImmortal capturedImmortal = new ArmyData.CapturedImmortal();
			capturedImmortal.player_id = summary.player_id;
			capturedImmortal.player_name = summary.player_name;
			capturedImmortal.immortal_type = summary.captured_target_immortal;
	        capturedImmortal.tier = summary.captured_target_immortal_tier;
			
			GameManager.CurrentPlayer.army.captured_immortal = capturedImmortal;
		}

		// Spell level-ups use the same loop as UpdateSpellExperience but read the tiers through
		// the tiered spell data.
		foreach( var spell in GameManager.CurrentPlayer.spell_tiers )
		{
			TieredSpellData tsd = GameManager.CoreData.GetTieredSpellData( spell.spell_type );
			SpellData spellData = tsd.GetTier( (int)spell.tier );
			uint experienceRequired = GameManager.CurrentPlayer.CalcPerkUint32( PerkType.PT_SPELL_EXPERIENCE, spellData.exp_to_next_tier );
			// Can level up more than once if perk changed experience requirments
			while( experienceRequired > 0 && spell.experience >= experienceRequired )
			{
				spell.tier++;
				spell.experience -= experienceRequired;
				spellData = tsd.GetTier( (int)spell.tier );
				experienceRequired = GameManager.CurrentPlayer.CalcPerkUint32( PerkType.PT_SPELL_EXPERIENCE, spellData.exp_to_next_tier );
			}
		}
		
		// Update league
		league.league_id = summary.attacker_league_id;
		league.rank = summary.attacker_rank_id;

		// Update win streak
		if( summary.victory )
		{
			// A victory adds one to win_streak, and any other result resets it to zero;
			// loss_streak is left as is.
			win_streak = win_streak + 1;
		}
		else
		{
			win_streak = 0;
		}
	}

	public void LoadChallengeOverrides()
	{
		if( challenge_overrides != null )
		{
			// Sets both the mana cap and mana to the override amount, so a challenge starts with
			// full mana.
			m_maxMana = challenge_overrides.mana;
			mana = m_maxMana;

			// The active immortal is replaced even with an empty type. Only a non-empty type makes
			// sure the immortal is owned and healed and that its creature tier entry is set to the
			// override tier.
			army.active_immortal = challenge_overrides.immortal_type;

			if( !string.IsNullOrEmpty( challenge_overrides.immortal_type ))
			{
				ArmyData.OwnedImmortal immortal = army.owned_immortals.Find( ( ArmyData.OwnedImmortal o ) => { return o.immortal_type == challenge_overrides.immortal_type; } );
				if(immortal == null )
				{
					immortal = new ArmyData.OwnedImmortal();
					immortal.immortal_type = challenge_overrides.immortal_type;
					army.owned_immortals.Add( immortal );
				}
				
				immortal.knockdown_timer.Clear();
				
				PlayerData.CreatureTier tier = creature_tiers.Find( ( PlayerData.CreatureTier c ) => { return c.creature_type == challenge_overrides.immortal_type; } );
				if( tier == null )
				{
					tier = new PlayerData.CreatureTier();
					tier.creature_type = challenge_overrides.immortal_type;
					creature_tiers.Add( tier );
				}
				tier.tier = challenge_overrides.immortal_tier;
			}

			// Without a guild banner, the guild army is emptied for the challenge.
			if( !challenge_overrides.guild_banner )
			{
				army.guild_army_list.Clear();
			}
		}
	}

	public List<NotificationData.Message> CollectAllNotificationMessages()
	{
		// Built once from the player's, CsNotifications' and the login manifest's marketing lists.
		// A message is kept only if it has started and has no end or a future end, and unread
		// messages get a badge. The result is sorted newest first and cut to 15.
		if ( m_collectedNotificationMessages == null )
		{
			List<NotificationData.Message> messages = new List<NotificationData.Message>();

			Action<NotificationData.Message> validateMsg = ( msg ) =>
			{
				if ( msg.GetStartTimeMS() <= SyncClock.Current )
				{
					// An end time of zero means the message never expires.
					if ( ( msg.GetEndTimeMS() == 0 || msg.GetEndTimeMS() > SyncClock.Current ) )
					{
						// Mark for bagde
						if ( !notifications_read.Contains( msg.uuid ) )
							msg.badge = true;

						messages.Add( msg );
					}
				}
			};

			if ( notifications != null && notifications.messages != null )
				foreach ( var msg in GameManager.CurrentPlayer.notifications.messages )
					validateMsg( msg );

			if ( GameManager.CsNotifications != null && GameManager.CsNotifications.messages != null )
				foreach ( var msg in GameManager.CsNotifications.messages )
					validateMsg( msg );

			if ( LoginController.CompletedManifest != null && LoginController.CompletedManifest.marketing != null
				&& LoginController.CompletedManifest.marketing.messages != null )
				foreach ( var msg in LoginController.CompletedManifest.marketing.messages )
					validateMsg( msg );


			// Comparing rhs against lhs gives descending start times, so GetRange keeps the 15
			// newest.
			messages.Sort( ( lhs, rhs ) => { return rhs.GetStartTimeMS().CompareTo( lhs.GetStartTimeMS() ); } );

			// Limit to last N notifications.
			m_collectedNotificationMessages = messages.GetRange(0, Math.Min(15, messages.Count));
		}

		return m_collectedNotificationMessages;
	}

	public void MarkAllNotificationsRead()
	{
		// Clears the badge on every collected message and sends their ids; notifications_read is
		// not updated here, and nothing is sent when the list is empty.
		NotificationsRead notificationRead = new NotificationsRead();

		var allMessages = CollectAllNotificationMessages();
		
		foreach ( var msg in allMessages )
        {
			msg.badge = false;
            notificationRead.uuid.Add( msg.uuid );
        }

		if( notificationRead.uuid.Count > 0 )
			ClientNet.SendMessageToUEP<NotificationsRead>( MessageType.MsgType_NotificationsRead, notificationRead, ClientNet.Compression.None );
	}

	/// <summary>
	/// Milliseconds since creation_time, measured by the synced clock.
	/// </summary>
	[JsonIgnore]
	public long TimeSinceCreationMS { get { return SyncClock.Current - creation_time; } }

	public void SetHintShown( TutorialSequenceID id )
	{
		// A new hint is recorded in shown_hints either way: in build mode the server is told, and
		// otherwise the hint is appended to a semicolon-separated player pref array.
		if( !shown_hints.Contains( id ) ) 
		{
			if( DkUtil.IsCurrentGameState<BuildModeState>() )
			{
				ShownHint msg = new ShownHint();
				msg.hint_id.Add( (uint)id );
				ClientNet.SendMessageToUEP<ShownHint>( MessageType.MsgType_ShownHint, msg, ClientNet.Compression.None );
				
				shown_hints.Add( id );
			}
			else
			{
				var sh = new List<string>( DkUtil.GetPlayerPrefStringArray( DkUtil.GetHintPlayerPrefKey( "seen_hints_array" ) ) );
				sh.Add( id.ToString() ); 			// Add Hint to array
				DkUtil.SetPlayerPrefStringArray( DkUtil.GetHintPlayerPrefKey( "seen_hints_array" ), sh.ToArray(), ";" );	// Save array
				
				shown_hints.Add( id );
			}
		}
	}

	public bool IsHintShown( TutorialSequenceID id )
	{
		return shown_hints.Contains( id );
	}
}
