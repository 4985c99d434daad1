/*
 * Tracks a player's troops and immortals: creature counts in a personal list and a guild list, the
 * owned immortals with their knockdown timers, the chosen active immortal, and at most one
 * captured immortal. Counting and lookup methods take an ArmyType that selects the personal list,
 * the guild list or both, while Add, Remove and RemoveAll write to the personal list only for
 * ARMY_USER and to the guild list otherwise. Troop availability combines the counts with immortal
 * state, so a player with no creatures can still have troops through an undazed active immortal or
 * a captured one. Properties marked JsonIgnore are derived and kept out of Newtonsoft.Json
 * serialization.
 */
using System.Collections.Generic;

public class ArmyData
{
    #region Nested Types

	/// <summary>
	/// One owned immortal; its knockdown timer drives both the dazed and the captured state, with
	/// capture covering only the early part of the knockdown.
	/// </summary>
	public class OwnedImmortal
	{
		public string immortal_type;
        public ulong captured_by_id;
		public AdjustableTimer knockdown_timer = new AdjustableTimer();

        [Newtonsoft.Json.JsonIgnore]
        public long CooldownTimeLeftMS
        {
            get { return knockdown_timer.TimeRemainingMS; }
        }

        [Newtonsoft.Json.JsonIgnore]
        public long TotalCooldownTimeMS
        {
            get
            {
                // Builds a throwaway timer from the stored base duration and the player's current
                // recovery speed, so the result ignores any speed changes already banked in
                // knockdown_timer.
                AdjustableTimer timer = new AdjustableTimer();
                timer.Start(knockdown_timer.duration_ms, GameManager.CurrentPlayer.CalcTimerSpeed(AdjustableTimer.TimerType.ImmortalRecovery));
                return timer.DurationMS;
            }
        }

        [Newtonsoft.Json.JsonIgnore]
        public bool IsDazed
        {
            get { return !knockdown_timer.HasElapsed; }
        }

        [Newtonsoft.Json.JsonIgnore]
        public bool IsCaptured
        {
            get { return CapturedTimeLeftMS > 0L; }
        }

        [Newtonsoft.Json.JsonIgnore]
        public long CapturedTimeLeftMS
        {
            get 
            {
                if (GameManager.CurrentPlayer != null)
                {
                    TieredCreatureData tieredData = GameManager.CoreData.GetTieredCreatureData(this.immortal_type);
                    if (tieredData != null)
                    {
                        CreatureData creatureData = tieredData.GetTier((int)GameManager.CurrentPlayer.GetCreatureTier(this.immortal_type));
                        // Captured time is the knockdown time left minus the tier's
                        // knock_down_time_m converted to milliseconds; with 20 minutes left and 15
                        // configured, 5 minutes of capture remain, and once that reaches 0 only
                        // the dazed state is left.
                        return System.Math.Max(0, knockdown_timer.TimeRemainingMS - (creatureData.knock_down_time_m * 60*1000));
                    }
                }
                // With no current player or no tiered data for this type, the immortal counts as
                // not captured.
                return 0L;
            }
        }
	}

    public class CapturedImmortal
	{
        public string player_name = string.Empty;
        public ulong player_id;
		public string immortal_type;
		public uint tier;
	}

	public class ArmyCreature
	{
		public ArmyCreature() 
		{
		}

        public ArmyCreature(ArmyCreature armyCreature)
        {
            creature = armyCreature.creature;
            count = armyCreature.count;
        }

		public string creature;
		public uint count;
	}

    #endregion

    #region Members

	public string active_immortal;
	public List<OwnedImmortal> owned_immortals = new List<OwnedImmortal>();
	public CapturedImmortal captured_immortal;
	public List<ArmyCreature> army_list = new List<ArmyCreature>();
    public List<ArmyCreature> guild_army_list = new List<ArmyCreature>();

    #endregion

    #region Property

    [Newtonsoft.Json.JsonIgnore]
    public string CapturedImmortalType
    {
        get 
        {
            if(captured_immortal==null)
            {
                return null;
            }
            return captured_immortal.immortal_type; 
        }
    }

    #endregion

    #region Functions

    public bool OwnsImmortal(string immortal)
    {
        return owned_immortals.Exists(delegate(OwnedImmortal owned)
        {
            return owned.immortal_type == immortal;
        });
    }

    public OwnedImmortal GetOwnedImmortal(string immortal)
    {
        return owned_immortals.Find(delegate(OwnedImmortal owned)
        {
            return owned.immortal_type == immortal;
        });
    }

    public OwnedImmortal GetActiveOwnedImmortal()
    {
        // Searches directly, without the empty-list and empty-key checks that GetActiveImmortal
        // makes first.
        return GetOwnedImmortal(active_immortal);
    }

    /// <summary>
    /// Gets the count of troops of the specified type for this player.
    /// </summary>
	public uint GetCount(ArmyType armyType)
	{
        uint count = 0;

        // ARMY_BOTH passes both checks and sums the two lists; 3 personal plus 2 guild creatures
        // gives 5.
        if (armyType == ArmyType.ARMY_USER || armyType == ArmyType.ARMY_BOTH)
        {
            foreach (ArmyCreature creature in army_list)
            {
                count += creature.count;
            }
        }

        if (armyType == ArmyType.ARMY_GUILD || armyType == ArmyType.ARMY_BOTH)
        {
            foreach (ArmyCreature creature in guild_army_list)
            {
                count += creature.count;
            }
        }

		return count;
	}

	public uint GetCount(string creature, ArmyType armyType)
	{
		uint count = 0;

        if (armyType == ArmyType.ARMY_USER || armyType == ArmyType.ARMY_BOTH)
        {
            // Takes only the first entry with this name in each list; Add merges by name, so each
            // list holds one entry per name when filled through it.
            ArmyCreature armyCreature = army_list.Find(delegate(ArmyCreature x)
            {
                return x.creature == creature;
            });

            if (armyCreature != null)
            {
                count += armyCreature.count;
            }
        }

        if (armyType == ArmyType.ARMY_GUILD || armyType == ArmyType.ARMY_BOTH)
        {
            ArmyCreature armyCreature = guild_army_list.Find(delegate(ArmyCreature x)
            {
                return x.creature == creature;
            });

            if (armyCreature != null)
            {
                count += armyCreature.count;
            }
        }

		return count;
	}

    /// <summary>
    /// returns true if there are any troops of the given type left
    /// </summary>
    public bool HasAvailableTroops(ArmyType armyType = ArmyType.ARMY_BOTH)
	{
        if (GetCount(armyType) > 0)
        {
            return true;
        }

        // Immortals count only for personal or combined requests; a guild-only request with no
        // guild creatures returns false.
        if ((armyType == ArmyType.ARMY_USER || armyType == ArmyType.ARMY_BOTH))
        {
            return HasAvailableActiveImmortal() || HasAvailableCapturedImmortal();
        }

        return false;
	}

	public bool HasAvailableCapturedImmortal()
	{
		return !string.IsNullOrEmpty(CapturedImmortalType);
	}
	
	public bool HasActiveImmortal()
	{
		return GetActiveImmortal() != null;
	}

	public bool HasAvailableActiveImmortal()
	{
        OwnedImmortal immortal = GetActiveImmortal();
        if(immortal == null)
        {
            return false;
        }
		return !immortal.IsDazed;
	}
	
	public OwnedImmortal GetActiveImmortal()
	{
		// Returns null for no owned immortals or an empty active key before searching, so a null
		// or empty key never matches an immortal.
		if(owned_immortals.Count == 0)
		{
			return null;
		}

		if(string.IsNullOrEmpty(active_immortal))
		{
			return null;
		}

		OwnedImmortal activeImmortal = owned_immortals.Find((OwnedImmortal c) => { return c.immortal_type == active_immortal; });
		
		return activeImmortal;
	}

    /// <summary>
    /// Removes the next avaliable guild troop from the list and returns its name.
    /// </summary>
    public string GetNextAvailableGuildTroop()
	{
        string creatureName = string.Empty;

        if (this.HasAvailableTroops(ArmyType.ARMY_GUILD))
        {
            // Takes the first guild entry with a nonzero count and removes one of it through
            // Remove, which drops the entry once nothing is left; string.Empty is returned when no
            // entry is found.
            ArmyCreature guildCreature = guild_army_list.Find((ArmyCreature c) => { return c.count != 0; });
        
            if (guildCreature != null)
            {
                creatureName = guildCreature.creature;
                Remove(guildCreature.creature, ArmyType.ARMY_GUILD);
            }
        }

		return creatureName;
	}

    /// <summary>
    /// Gets a copy of the guild list.
    /// </summary>
    public List<ArmyCreature> GetGuildListCopy()
    {
        // Each entry is copied through the copy constructor, so callers can change counts in the
        // result without touching guild_army_list.
        List<ArmyCreature> list = new List<ArmyCreature>(guild_army_list.Count);

        foreach (ArmyCreature creature in guild_army_list)
        {
            list.Add(new ArmyCreature(creature));
        }

        return list;
    }

    /// <summary>
    /// Add the given creature to the army.
    /// </summary>
	public void Add(string creature, ArmyType armyType = ArmyType.ARMY_USER)
	{
		Add(creature, 1u, armyType);
	}
	
    public void Add(string creature, uint count, ArmyType armyType = ArmyType.ARMY_USER)
	{
        // Only ARMY_USER selects the personal list; ARMY_GUILD and ARMY_BOTH both write to the
        // guild list.
        List<ArmyCreature> army = (armyType == ArmyType.ARMY_USER) ? this.army_list : guild_army_list;

        ArmyCreature armyCreature = army.Find(delegate(ArmyCreature x)
        {
            return x.creature == creature;
        });

		// An existing entry grows by count; otherwise a new entry is appended, keeping one entry
		// per creature name.
		if(armyCreature != null)
		{
			armyCreature.count += count;
		}
		else
		{
			armyCreature = new ArmyCreature();
			armyCreature.creature = creature;
			armyCreature.count = count;
            army.Add(armyCreature);
		}
	}

    /// <summary>
    /// Remove one of the given creature from the army.
    /// </summary>
    public void Remove(string creature, ArmyType armyType = ArmyType.ARMY_USER)
    {
        this.Remove(creature, 1, armyType);
    }

    public void Remove(string creature, int count, ArmyType armyType = ArmyType.ARMY_USER)
    {
        List<ArmyCreature> army = (armyType == ArmyType.ARMY_USER) ? this.army_list : this.guild_army_list;

        ArmyCreature armyCreature = army.Find(delegate(ArmyCreature x)
        {
            return x.creature == creature;
        });

		if(armyCreature != null)
        {
            // Removing as many as held or more deletes the entry; with 3 held, removing 5 drops it
            // and removing 2 leaves 1.
            if (armyCreature.count <= count)
            {
                army.Remove(armyCreature);
            }
            else
            {
                armyCreature.count -= (uint)count;
            }
		}
	}

    /// <summary>
    /// Remove all creatures from the army.
    /// </summary>
    public void RemoveAll(ArmyType armyType = ArmyType.ARMY_USER)
    {
        List<ArmyCreature> army = (armyType == ArmyType.ARMY_USER) ? this.army_list : this.guild_army_list;
        // Clears only the selected list; ARMY_BOTH clears the guild list, as Add and Remove also
        // choose.
        army.Clear();
    }

    public void RemoveAll(string creature, ArmyType armyType = ArmyType.ARMY_USER)
    {
        List<ArmyCreature> army = (armyType == ArmyType.ARMY_USER) ? this.army_list : this.guild_army_list;
        // Drops every entry with this creature name from the selected list, whatever its count.
        army.RemoveAll(delegate(ArmyCreature x)
        {
            return x.creature == creature;
        });
    }
    #endregion
}
