/*
 * Turns game timers (construction, digs, research, training, summoning, boosts, raids, tournaments
 * and idle reminders) into device notifications, and shows matching in-game center-screen messages
 * when those timers run out during play. Every Schedule method ends in ScheduleNotification, which
 * first cancels any notification with the same type and key and then hands a
 * LocalNotificationAndroid to NotificationServicesAndroid, whose in-memory list is what
 * CancelNotification searches. ReInit wipes everything and rebuilds it from current player state,
 * while UpdateNotifications polls static flags and stored times to show in-game messages and
 * cancel the device copy. While the singleton runs, CatchNotifications cancels notifications that
 * are just about to fire.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NotificationController : MonoSingleton<NotificationController>
{
    // We want to print notifications to the screen a few seconds before they would fire,
    // otherwise they're missed the majority of the time, since they won't fire while we're
    // paused in the background (ie. the user clicks the notication to bring us into the
    // foreground).
    private const float c_LOCAL_NOTIFICATION_DELAY_M = 3.0f;

    /// <summary>
    /// Member names double as string keys: type.ToString() is stored under "type" in userInfo and
    /// is used to look up alert and center-screen text, so renaming a member changes which table
    /// entries and already-scheduled notifications match.
    /// </summary>
    public enum NotificationType
    {
        LONG_TIME_NO_SEE,
        BUILDING_COMPLETE,
        UPGRADE_COMPLETE,
        ARMY_COMPLETE,
        SLAP_IMP_BUFF_EXPIRED,
        CAVE_IN_EXPIRED,
        DAILY_RAID_READY,
        RESEARCH_COMPLETE,
        TRAINING_COMPLETE,
        LONG_DIG_COMPLETE,
        MINE_QUARRY_FULL,
        IMMORTAL_REVIVED,
        NEW_USER_CONVERSION_MESSAGE_01,
        NEW_USER_CONVERSION_MESSAGE_02,
        TOURNAMENT_QUALIFIER_END_WARNING,
        TOURNAMENT_END_WARNING,
        TOURNAMENT_END,
        DAILY_RAID_GEM_INCENTIVE_01,
        DAILY_RAID_GEM_INCENTIVE_02,
        DAILY_RAID_GEM_INCENTIVE_03,
    }

    /// <summary>
    /// Each entry yields one LONG_TIME_NO_SEE alert that many days from the last ReInit, keyed by
    /// the number as text.
    /// </summary>
    public int[] IdleDays = new int[] { 3, 7, 14, 30, 45, 60, 90 };
    public bool EnableLogging = true;
    /// <summary>
    /// Seconds used both as the InvokeRepeating period and as the window in which
    /// CatchNotifications cancels a pending notification.
    /// </summary>
    public float CatchNotificationS = 3.0f; // period of catching job notification firing

    /// <summary>
    /// Clears every pending notification and the static tracking state first, so nothing stale
    /// survives, then rebuilds all schedules from the current player; with no player it stops after
    /// the clearing.
    /// </summary>
    public static void ReInit()
    {
        CancelNotifications();
        s_slapImpBoostActive = false;
        s_caveInBoostActive = false;
        s_nextDailyRaidStartTime = default(long);
        s_quarryFullTimes.Clear();

        if (GameManager.CurrentPlayer == null)
            return;

        ScheduleIdleNotification();
        ImpSlapUpdated();
        ScheduleSummonQueueComplete();
        ScheduleNextDailyRaidReady();
        ScheduleDailyRaidIncentivesNotifications();

        // Cave In
        // -------
        for (int i = 0; i < GameManager.CurrentPlayer.active_boosts.Count; ++i)
        {
            // Only cave-in boosts get an expiry notification here; other boost types are ignored.
            if (GameManager.CurrentPlayer.active_boosts[i].Type == BoostType.BT_CAVE_IN)
                ScheduleCaveInExpired(GameManager.CurrentPlayer.active_boosts[i]);
        }

        // Quarry Full
        // -----------
        for (int i = 0; i < GameManager.Layout.Buildings.Count; ++i)
        {
            // Buildings still under construction are skipped because they are not producing yet;
            // ImpSlapUpdated covers their completion.
            if (!GameManager.Layout.Buildings[i].IsBuilding)
                ScheduleQuarryFull(GameManager.Layout.Buildings[i]);
        }

        // Research Complete
        // ----------------
        if (!string.IsNullOrEmpty(GameManager.CurrentPlayer.research_spell))
            ScheduleResearchComplete(GameManager.CurrentPlayer.research_spell);

        // Training Complete
        // ----------------
        if (!string.IsNullOrEmpty(GameManager.CurrentPlayer.train_creature))
            ScheduleTrainingComplete(GameManager.CurrentPlayer.train_creature);

        // Immortal Revive Complete
        // ----------------
        if (GameManager.CurrentPlayer != null && GameManager.CurrentPlayer.army != null)
        {
            // Only immortals whose knockdown timer is still running get a revive notification.
            foreach (ArmyData.OwnedImmortal immortal in GameManager.CurrentPlayer.army.owned_immortals)
            {
                if (!immortal.knockdown_timer.HasElapsed)
                    ScheduleImmortalRevived(immortal);
            }
        }

    }

    /// <summary>
    /// Polling counterpart to the Schedule methods: each helper checks whether a tracked timer has
    /// run out while the game is open, shows the in-game message and cancels the device
    /// notification.
    /// </summary>
    public static void UpdateNotifications()
    {
        UpdateImpBoostNotification();
        UpdateCaveInBoostNotification();
        UpdateNextDailyRaidNotification();
        UpdateReviveImmortalNotification();
    }

    /// <summary>
    /// Starts each run with nothing pending on the device; because ClearLocalNotifications also
    /// empties the local list, the logging loop below finds nothing to read at this point.
    /// </summary>
    protected override void SingletonAwake()
    {
        NotificationServicesAndroid.ClearLocalNotifications();
		NotificationServicesAndroid.ClearRemoteNotifications();
        
        if (EnableLogging)
        {
            foreach (LocalNotificationAndroid m in NotificationServicesAndroid.scheduledLocalNotifications)
            {
                string notificationType = m.userInfo.Contains("type") ? (string)m.userInfo["type"] : "Unknown";
                string notificationKey = m.userInfo.Contains("key") ? (string)m.userInfo["key"] : null;
            }
        }
            
        // Keeps the controller alive across scene loads so the repeating catch loop and static
        // state stay tied to one object.
        DontDestroyOnLoad(this);
    }

    /// <summary>
    /// Duplicate instances are disabled before InvokeRepeating, so only the primary instance runs
    /// the catch loop and fills the sound table.
    /// </summary>
    private void Start()
    {
        // only want this instance persisting, so deactivate anything else
        if (this != NotificationController.Instance)
        {
            gameObject.SetActive(false);
            return;
        }

        // start firing the catch notification for next job completion
        InvokeRepeating("CatchNotifications", CatchNotificationS, CatchNotificationS);

        // Types missing from this table fall back to the generic UI sound in ScheduleNotification;
        // before Start runs the table is empty, so every type falls back.
        s_enumNotifySounds.Add(NotificationType.LONG_TIME_NO_SEE, "m_VO_horny_comment_buildIdle_03.wav");
        s_enumNotifySounds.Add(NotificationType.BUILDING_COMPLETE, "m_VO_horny_inform_buildingComplete_01.wav");
        s_enumNotifySounds.Add(NotificationType.UPGRADE_COMPLETE, "m_VO_horny_inform_buildUpgraded_01.wav");
        s_enumNotifySounds.Add(NotificationType.ARMY_COMPLETE, "m_VO_horny_inform_minionsComplete_01.wav");
        s_enumNotifySounds.Add(NotificationType.SLAP_IMP_BUFF_EXPIRED, "m_VO_horny_inform_impExpired_01.wav");
        s_enumNotifySounds.Add(NotificationType.RESEARCH_COMPLETE, "m_VO_horny_inform_researchComplete_01.wav");
        s_enumNotifySounds.Add(NotificationType.TRAINING_COMPLETE, "m_VO_horny_inform_trainingComplete_01.wav");
        s_enumNotifySounds.Add(NotificationType.LONG_DIG_COMPLETE, "m_VO_horny_inform_digComplete_01.wav");
        s_enumNotifySounds.Add(NotificationType.MINE_QUARRY_FULL, "m_VO_horny_inform_storageFull_01.wav");
        s_enumNotifySounds.Add(NotificationType.IMMORTAL_REVIVED, "m_VO_horny_notify_immortalRevived_01.wav");
        s_enumNotifySounds.Add(NotificationType.CAVE_IN_EXPIRED, "m_VO_horny_notify_caveinExpired_01.wav");
    }

    /// <summary>
    /// Cancels any pending notification whose stored fire date is less than CatchNotificationS
    /// seconds away or already past. Because stored dates carry the three-minute delay, a timer
    /// nominally ending at T is cancelled around T plus three minutes minus three seconds, leaving
    /// the in-game message to report it.
    /// </summary>
    private void CatchNotifications()
    {
        LocalNotificationAndroid[] scheduledLocalNotifications = NotificationServicesAndroid.scheduledLocalNotifications;
		DateTime t = PlatformNow;
		for(int i=0; i<scheduledLocalNotifications.Length; ++i)
        {
			LocalNotificationAndroid n = scheduledLocalNotifications[i];
            double timeFromJobFinishToNow = (n.fireDate - t).TotalSeconds;
            if (timeFromJobFinishToNow < CatchNotificationS)
            {
				NotificationServicesAndroid.CancelLocalNotification(n);
            } // if job is finished
        } // foreach job
    }

    /// <summary>
    /// Local UTC time; server-derived delays are added to this rather than used as absolute dates,
    /// so device clock offset does not shift them.
    /// </summary>
    public static DateTime PlatformNow
    {
        get { return DateTime.UtcNow; }
    }

    /// <summary>
    /// Unkeyed form: since CancelNotification treats a null key as a wildcard, this replaces every
    /// pending notification of the type.
    /// </summary>
    public static void ScheduleNotification(NotificationType type, DateTime fireDate, params string[] alertBodyParams)
    {
        ScheduleNotification(type, null, fireDate, alertBodyParams);
    }
    
    /// <summary>
    /// Cancel-then-add keeps at most one notification per type and key (or per type when unkeyed),
    /// so rescheduling simply moves the fire date. Example: a fireDate of 10:00 UTC is stored and
    /// delivered as 10:03 UTC.
    /// </summary>
    public static void ScheduleNotification(NotificationType type, string key, DateTime fireDate, params string[] alertBodyParams)
    {
        CancelNotification(type, key);
        Dictionary<string, string> notificationInfo = new Dictionary<string, string>();
        notificationInfo.Add("type", type.ToString());
        
        if (!string.IsNullOrEmpty(key))
            notificationInfo.Add("key", key);
        
        LocalNotificationAndroid notification = new LocalNotificationAndroid();
        notification.userInfo = notificationInfo;
        // alertBodyParams fill placeholders in the table entry named after the type, e.g. the
        // building's display name for BUILDING_COMPLETE.
        notification.alertBody = StringTables.Notification.GetValue(type.ToString(), alertBodyParams);
        notification.fireDate = fireDate.AddMinutes(c_LOCAL_NOTIFICATION_DELAY_M);
        notification.applicationIconBadgeNumber = 1;
        
        // VOICE uses the per-type voice clip when one is registered, SFX always uses the generic
        // claim sound, and any other option sets an empty sound name.
        if (AudioController.AudioNotifyOption == AudioController.NotificationOption.VOICE)
        {
            if (s_enumNotifySounds.ContainsKey(type))
                notification.soundName = s_enumNotifySounds[type];
            else
                notification.soundName = "s_UI_interacts_cube_claim_01.wav";
        }
        else if (AudioController.AudioNotifyOption == AudioController.NotificationOption.SFX)
            notification.soundName = "s_UI_interacts_cube_claim_01.wav";
        else
            notification.soundName = string.Empty;

        NotificationServicesAndroid.ScheduleLocalNotification(notification);

        if (MonoSingleton<NotificationController>.Instance.EnableLogging)
        {
        }
    }

    /// <summary>
    /// Only shows anything in build mode, and only when the center-screen table has text for the
    /// type; the audio event is played with the message.
    /// </summary>
    public static void ShowCenterScreenNotificationWithAudio(NotificationType type, string audioEvent, params string[] messageParams)
    {
        if (!DkUtil.IsCurrentGameState<BuildModeState>())
            return;

        if (StringTables.CenterScreenMessage.HasValue(type.ToString()))
            CenterScreenMessage.QueueCenterMessage(StringTables.CenterScreenMessage.GetValue(type.ToString(), messageParams), audioEvent, false);
    }

    public static void ShowCenterScreenNotification(NotificationType type, params string[] messageParams)
    {
        if (!DkUtil.IsCurrentGameState<BuildModeState>())
            return;

        if (StringTables.CenterScreenMessage.HasValue(type.ToString()))
            CenterScreenMessage.QueueCenterMessage(StringTables.CenterScreenMessage.GetValue(type.ToString(), messageParams), false);
    }

    /// <summary>
    /// A null or empty key matches every notification of the type. Returns the stored fire date
    /// (including the three-minute delay) of the last match cancelled, or DateTime.MinValue when
    /// nothing matched, which callers use to test for presence.
    /// </summary>
    public static DateTime CancelNotification(NotificationType type, string key = null)
    {
        DateTime result = DateTime.MinValue;
        // scheduledLocalNotifications returns a fresh array, so cancelling inside this loop does
        // not disturb the iteration.
        foreach (LocalNotificationAndroid n in NotificationServicesAndroid.scheduledLocalNotifications)
        {
            bool typeFound = n.userInfo.Contains("type") && (string)n.userInfo["type"] == type.ToString();
            bool keyFound = string.IsNullOrEmpty(key) || n.userInfo.Contains("key") && (string)n.userInfo["key"] == key;
            if (typeFound && keyFound)
            {
                result = n.fireDate;
                NotificationServicesAndroid.CancelLocalNotification(n);
                if (MonoSingleton<NotificationController>.Instance.EnableLogging)
                {
                }
            }
        }
        return result;
    }
    
    /// <summary>
    /// Cancels each entry one by one through CancelLocalNotification, unlike
    /// ClearLocalNotifications, which issues a single native cancel-all.
    /// </summary>
    public static void CancelNotifications()
    {
        foreach (LocalNotificationAndroid n in NotificationServicesAndroid.scheduledLocalNotifications)
        {
            NotificationServicesAndroid.CancelLocalNotification(n);
        }
    }
    
    /// <summary>
    /// Besides the imp slap expiry, this reschedules completion alerts for buildings under
    /// construction and hard-rock digs, since acceleration changes their predicted end times.
    /// </summary>
    public static void ImpSlapUpdated()
    {
        // only need to set this notification again if beyond buff time
        if (DkUtil.IsImpSlapBoostActive())
        {
            // Expiry is measured from now using the full slap duration, and the flag lets
            // UpdateImpBoostNotification detect the transition to inactive.
            ScheduleNotification(NotificationType.SLAP_IMP_BUFF_EXPIRED, PlatformNow.AddMilliseconds((double)GameManager.CurrentPlayer.imp_slap_duration_ms));
            s_slapImpBoostActive = true;
        }

        // Building Complete.  The goal is to prevent any permanently building building notifications from existing
        //   until the longest possible time we acknowledge.   This can legitimately happen when 
        //   players switch devices mid-way through a building being built.  This temporary condition
        //   never goes away because it resets it's event trigger on every push, but the building
        //   it contains never does (on the second device it's always going to be negative timed because
        //   it's already completed while being built on the source device).
        foreach (Building building in GameManager.Layout.Buildings)
        {
            if (building.IsBuilding)
                ScheduleBuildingComplete(building);
        }

        // Only dig tags sitting on hard-rock cubes get a notification; other tile types are not
        // scheduled here.
        foreach (DungeonData.DigTag digTag in GameManager.DungeonData.dig_tags)
        {
            if (GameManager.Layout.Cubes[digTag.position.x, digTag.position.y].TileType == DungeonTileType.DTT_HARD_ROCK)
                ScheduleHardRockDigComplete(digTag.position);
        }
    }

    private static void ScheduleIdleNotification() // prompt when player has not played in a while
    {
        // Guards against being called before the singleton exists, since IdleDays lives on the
        // instance.
        if (MonoSingleton<NotificationController>.Instance == null)
            return;

        // One alert per IdleDays entry; each is keyed by its day count, so scheduling one does not
        // cancel the others.
        for (int i = 0; i < MonoSingleton<NotificationController>.Instance.IdleDays.Length; ++i)
            ScheduleNotification(NotificationType.LONG_TIME_NO_SEE, MonoSingleton<NotificationController>.Instance.IdleDays[i].ToString(), PlatformNow.AddDays((double)MonoSingleton<NotificationController>.Instance.IdleDays[i]));
    }
    
    /// <summary>
    /// Computes the remaining time on the server clock and applies it to local UTC. Example:
    /// build_time_m 5 gives 300,000 ms; with 60,000 ms already accelerated and 40,000 ms predicted,
    /// the total is 200,000 ms; a start at server time 1,000,000 ends at 1,200,000, and with the
    /// server clock at 1,150,000 the alert fires 50,000 ms after local now.
    /// </summary>
    public static void ScheduleBuildingComplete(Building building)
    {
        if (!building.IsBuilding)
            return;
        
        // Build time comes from the data for the next tier, i.e. the tier being built toward,
        // converted from minutes to milliseconds.
        uint buildMS = GameManager.CoreData.GetBuildingData(building.Type, building.Tier + 1).build_time_m * 60 * 1000;
        if (buildMS == 0) //to guard the divided 0 in model building
            return;
        
        // modify build time by accleration amount since build start (in ms)...
        buildMS -= building.AcceleratedMS;

        // ...modified by predicted acceleration
        buildMS -= JobManager.GetPredictedAccelerationMS(building.BuildStartTime, buildMS);

        long completeEpochMS = (long)building.BuildStartTime + buildMS;
        uint msFromNow = (uint)(completeEpochMS - SyncClock.Current); // adjust by local-to-server diff
        DateTime fireDate = PlatformNow.AddMilliseconds((double)msFromNow);
        
        ScheduleBuildingComplete(building, fireDate);
    }
    
    /// <summary>
    /// Keyed by the building's tile text, so each building has its own notification and moving it
    /// requires ReKeyBuildingComplete.
    /// </summary>
    private static void ScheduleBuildingComplete(Building building, DateTime fireDate)
    {
        if (!building.IsBuilding)
            return;
        
        string displayName = StringTables.Building.GetValue("Building_" + GameManager.CoreData.GetTieredBuildingData(building.Type).building_name);
        NotificationType type = GetBuildingNotificationType(building);
        ScheduleNotification(type, building.Tile.ToString(), fireDate, displayName);
    }
    
    public static NotificationType GetBuildingNotificationType(Building building)
    {
        // A negative tier marks a building being placed for the first time; any other tier is an
        // upgrade.
        return building.Tier < 0 ? NotificationType.BUILDING_COMPLETE : NotificationType.UPGRADE_COMPLETE;
    }
    
    /// <summary>
    /// Moves the pending notification from the old tile key to the current tile, keeping the
    /// original fire date; nothing happens if no build has started or nothing was pending under the
    /// old key.
    /// </summary>
    public static void ReKeyBuildingComplete(Building building, IntVector2 oldPos) // called when building is rotated
    {
        if (building.BuildingData.build_start_time == 0)
            return;
        
        NotificationType type = GetBuildingNotificationType(building);
        DateTime fireDate = CancelBuildingComplete(oldPos, type);
        if (fireDate > DateTime.MinValue)
            ScheduleBuildingComplete(building, fireDate.AddMinutes(-c_LOCAL_NOTIFICATION_DELAY_M));
    }
    
    /// <summary>
    /// Returns the cancelled fire date or DateTime.MinValue, letting ReKeyBuildingComplete reuse
    /// the time.
    /// </summary>
    public static DateTime CancelBuildingComplete(IntVector2 position, NotificationType type)
    {
        return CancelNotification(type, position.ToString());
    }

    /// <summary>
    /// Same server-to-local conversion as ScheduleBuildingComplete, using the hard-rock mine time;
    /// no notification when no job is registered at the position.
    /// </summary>
    public static void ScheduleHardRockDigComplete(IntVector2 pos)
    {
        Job job = GameManager.JobManager.GetJobAt(pos);
        if (job == null)
            return;

        long jobStart = job.TimeStarted;
        if (jobStart == 0)
            jobStart = SyncClock.Current; // server may not have received job's start time yet, so use local

        //NOTE: this assumes the job node is Job_Dig_Rock, but that's the only way we can have a hard rock job
        uint digMS = GameManager.CoreData.GetRockMineTimeMS(DungeonTileType.DTT_HARD_ROCK);

        // modify build time by acceleration amount since build start (in ms)...
        digMS -= job.AcceleratedData.AcceleratedMS;

        // ...modified by predicted acceleration
        digMS -= JobManager.GetPredictedAccelerationMS((long)jobStart, digMS);

        long completeEpochMS = (long)jobStart + digMS;
        uint msFromNow = (uint)(completeEpochMS - SyncClock.Current); // adjust by local-to-server diff
        DateTime fireDate = PlatformNow.AddMilliseconds((double)msFromNow);

        ScheduleNotification(NotificationType.LONG_DIG_COMPLETE, pos.ToString(), fireDate);
    }
    
    /// <summary>
    /// Identical to the hard-rock variant except it uses DTT_ALT_ROCK mine time; both share
    /// LONG_DIG_COMPLETE keyed by position, so only one dig alert exists per tile.
    /// </summary>
    public static void ScheduleMedRockDigComplete(IntVector2 pos)
    {
        Job job = GameManager.JobManager.GetJobAt(pos);
        if (job == null)
            return;

        long jobStart = job.TimeStarted;
        if (jobStart == 0)
            jobStart = SyncClock.Current; // server may not have received job's start time yet, so use local

        uint digMS = GameManager.CoreData.GetRockMineTimeMS(DungeonTileType.DTT_ALT_ROCK);

        // modify build time by acceleration amount since build start (in ms)...
        digMS -= job.AcceleratedData.AcceleratedMS;

        // ...modified by predicted acceleration
        digMS -= JobManager.GetPredictedAccelerationMS((long)jobStart, digMS);

        long completeEpochMS = (long)jobStart + digMS;
        uint msFromNow = (uint)(completeEpochMS - SyncClock.Current); // adjust by local-to-server diff
        DateTime fireDate = PlatformNow.AddMilliseconds((double)msFromNow);

        ScheduleNotification(NotificationType.LONG_DIG_COMPLETE, pos.ToString(), fireDate);
    }

    /// <summary>
    /// Cancels the dig alert for one tile, whichever rock variant scheduled it.
    /// </summary>
    public static void CancelRockDigComplete(IntVector2 pos)
    {
        CancelNotification(NotificationType.LONG_DIG_COMPLETE, pos.ToString());
    }
    
    /// <summary>
    /// A zero or negative remaining duration means the queue is empty, so any pending army alert is
    /// removed instead.
    /// </summary>
    public static void ScheduleSummonQueueComplete()
    {
        long durationMS = GameManager.CurrentPlayer.GetSummonQueueDurationMS();
        if (durationMS > 0)
        { // repeated call reschedules (because local to server time delta may have changed since last call)
            ScheduleNotification(NotificationType.ARMY_COMPLETE, PlatformNow.AddMilliseconds((double)durationMS));
        }
        else
        {
            CancelNotification(NotificationType.ARMY_COMPLETE, null);
        }
    }

    /// <summary>
    /// Only schedules while the player still reports the cave-in as active; the expiry is converted
    /// from server time to a delay from local now.
    /// </summary>
    public static void ScheduleCaveInExpired(PlayerData.ActiveBoostRecord boost)
    {
        if (GameManager.CurrentPlayer != null && GameManager.CurrentPlayer.IsBoostActive(BoostType.BT_CAVE_IN))
        {
            double msUntilExpire = (double)(boost.expires - SyncClock.Current);
            ScheduleNotification(NotificationType.CAVE_IN_EXPIRED, PlatformNow.AddMilliseconds(msUntilExpire));
            s_caveInBoostActive = true;
        }
    }

    /// <summary>
    /// Clearing the flag stops UpdateCaveInBoostNotification from showing the expiry message again.
    /// </summary>
    public static void CancelCaveInExpired()
    {
        CancelNotification(NotificationType.CAVE_IN_EXPIRED);
        s_caveInBoostActive = false;
    }

    /// <summary>
    /// Uses the spell's full research time counted from now, so it assumes research has just
    /// started; a time of zero schedules nothing.
    /// </summary>
    public static void ScheduleResearchComplete(string spellType)
    {
        uint researchMin = GameManager.CoreData.GetTieredSpellData(spellType).research_time_m;
        if (researchMin == 0)
            return;

        DateTime fireDate = PlatformNow.AddMinutes((double)researchMin);
        string spellName = StringTables.Spell.GetValue("SPELL_" + spellType);
        ScheduleNotification(NotificationType.RESEARCH_COMPLETE, spellType, fireDate, spellName);
    }

    public static DateTime CancelResearchComplete(string spellType)
    {
        return CancelNotification(NotificationType.RESEARCH_COMPLETE, spellType);
    }

    /// <summary>
    /// The creature type serves only as key and display name; timing comes from the player's
    /// training timer, and a zero duration schedules nothing.
    /// </summary>
    public static void ScheduleTrainingComplete(string creatureType)
    {
        long durationMS = GameManager.CurrentPlayer.train_creature_timer.DurationMS;
        if (durationMS == 0)
            return;

        DateTime fireDate = PlatformNow.AddMilliseconds((double)durationMS);
        string creatureName = StringTables.Creature.GetValue("CREATURE_" + creatureType);
        ScheduleNotification(NotificationType.TRAINING_COMPLETE, creatureType, fireDate, creatureName);
    }

    public static DateTime CancelTrainingComplete(string creatureType)
    {
        return CancelNotification(NotificationType.TRAINING_COMPLETE, creatureType);
    }

    /// <summary>
    /// EndTimeMS is treated as Unix milliseconds and converted straight to a UTC date; null input
    /// is ignored.
    /// </summary>
    public static void ScheduleImmortalRevived(ArmyData.OwnedImmortal Immortal)
    {
        if (Immortal != null)
        {
            CancelImmortalRevived(Immortal.immortal_type);
            DateTime fireDate = FromUnixTime(Immortal.knockdown_timer.EndTimeMS);
            string creatureType = Immortal.immortal_type;
            string creatureName = StringTables.Creature.GetValue("CREATURE_" + creatureType);
            ScheduleNotification(NotificationType.IMMORTAL_REVIVED, creatureType, fireDate, creatureName);
        }
    }

    public static DateTime CancelImmortalRevived(string immortalType)
    {
        return CancelNotification(NotificationType.IMMORTAL_REVIVED, immortalType);
    }
    
    /// <summary>
    /// Stores the raid start so UpdateNextDailyRaidNotification can detect when it passes; with no
    /// upcoming raid the stored time is left untouched.
    /// </summary>
    public static void ScheduleNextDailyRaidReady()
    {
        ScheduledRaidData.ScheduledRaid raid = GameManager.DailyRaid.GetNextScheduledRaid();
        if (raid != null)
        {
            ScheduleNotification(NotificationType.DAILY_RAID_READY, PlatformNow.AddMilliseconds((double)(raid.StartTime - SyncClock.Current)));
            s_nextDailyRaidStartTime = raid.StartTime;
        }
    }

    // NotificationController singleton holds the dictionary of building type and trigger time of QUARRY_FULL, which key is the building type

    static readonly Dictionary<string, Tuple<IntVector2, long>> s_quarryFullTimes = new Dictionary<string, Tuple<IntVector2, long>>();

    /// <summary>
    /// Keeps one pending alert per building type, for whichever building of that type fills first;
    /// the notification key is the display name, so same-type buildings share one slot. Example:
    /// max_stored 600 and drip_rate_h 120 give 600 / 2 = 300, a value in minutes despite the
    /// variable's name, which becomes 18,000,000 ms for fullTime and 300 minutes for fireDate.
    /// </summary>
    public static void ScheduleQuarryFull(Building building)
    {
        // find building type from Tier 1
        TieredBuildingData tieredBuilding = GameManager.CoreData.GetTieredBuildingData(building.Type);
        string displayName = DkUtil.GetBuildingDisplayName(tieredBuilding.building_name);

        // find the only ResourceDrip of the building.
        foreach (BehaviorBase b in building.Behaviors)
        {
            ResourceDrip drip = b as ResourceDrip;
            if (drip != null)
            {
                // compute the time when the drip is full
                float hour = (float)drip.max_stored / ((float)drip.drip_rate_h / 60.0f);
                // fullTime is on the server clock, matching what other buildings of the type were
                // stored with, so the comparison below is like for like.
                long fullTime = SyncClock.Current + (long)(hour * 60 * 1000);

                // if another building of the type is contained and its expiration time is before or equal the coming time, we continue to hold the older call
                if (s_quarryFullTimes.ContainsKey(building.BuildingData.type) && s_quarryFullTimes[building.BuildingData.type].Second <= fullTime && s_quarryFullTimes[building.BuildingData.type].First != building.Tile)
                {
                    // Another tile of this type fills at the same time or sooner, so its alert is
                    // kept; the same tile always passes and gets rescheduled.
                    return;
                }

                // make the notification ready.
                DateTime fireDate = PlatformNow.AddMinutes((double)hour);

                // schedule the notification
                ScheduleNotification(NotificationType.MINE_QUARRY_FULL, displayName, fireDate,displayName);

                 // note: will overwrite older call unless expiration time is sooner (or we are having a bug).
                s_quarryFullTimes[building.BuildingData.type] = new Tuple<IntVector2,long>(building.Tile, fullTime);
                // Stops after the first ResourceDrip behavior; any later ones are ignored.
                return;
            }
        }
    }

    /// <summary>
    /// Acts only when this building is the one tracked for its type, then shows the in-game
    /// message, cancels the device alert and drops the entry so the next fill can be tracked.
    /// </summary>
    public static void FireQuarryFullNotification(Building building)
    {
        string building_type = building.BuildingData.type;
        if (s_quarryFullTimes.ContainsKey(building_type) && s_quarryFullTimes[building_type].First == building.Tile)
        {
            ShowCenterScreenNotification(NotificationType.MINE_QUARRY_FULL, DkUtil.GetBuildingDisplayName(building_type));
            CancelNotification(NotificationType.MINE_QUARRY_FULL, DkUtil.GetBuildingDisplayName(GameManager.CoreData.GetTieredBuildingData(building.Type).building_name));
            s_quarryFullTimes.Remove(building_type);
        }
    }

    /// <summary>
    /// Two reminders before the offer ends: one day before and two hours before. Example: with
    /// three days remaining they fire in 48 hours and in 70 hours.
    /// </summary>
    public static void ScheduleSpenderConversionOfferNotifications()
    {
        ScheduleNotification(NotificationType.NEW_USER_CONVERSION_MESSAGE_01, PlatformNow.AddMilliseconds((double)(GameManager.CurrentPlayer.SpenderConversionOfferTimeRemainingMS - DkTime.MS_PER_DAY)));
        ScheduleNotification(NotificationType.NEW_USER_CONVERSION_MESSAGE_02, PlatformNow.AddMilliseconds((double)(GameManager.CurrentPlayer.SpenderConversionOfferTimeRemainingMS - 2 * DkTime.MS_PER_HOUR)));
    }

    public static void CancelSpenderConversionOfferNotifications()
    {
        CancelNotification(NotificationType.NEW_USER_CONVERSION_MESSAGE_01);
        CancelNotification(NotificationType.NEW_USER_CONVERSION_MESSAGE_02);
    }

    /// <summary>
    /// Warns when 90% of the qualifier has elapsed. Example: start 0 and end 1,000,000 ms gives a
    /// fire time of 900,000 ms; if that moment has already passed on the server clock nothing is
    /// scheduled.
    /// </summary>
    public static void ScheduleTournamentQualifierEndNotification(GuildTournamentData.Status data)
    {
        DateTime fireDate = FromUnixTime(data.endTime - (data.endTime - data.startTime) * 0.1);
        DateTime now = FromUnixTime(SyncClock.Current);
        if (fireDate > now)
        {
            ScheduleNotification(NotificationType.TOURNAMENT_QUALIFIER_END_WARNING, fireDate);
        }
    }

    public static void CancelTournamentQualifierEndNotification()
    {
        CancelNotification(NotificationType.TOURNAMENT_QUALIFIER_END_WARNING);
    }

    /// <summary>
    /// The end notification is always scheduled; the 90% warning is added only while its time is
    /// still ahead.
    /// </summary>
    public static void ScheduleTournamentEndNotifications(GuildTournamentData.Status data)
    {
        DateTime tournamentEnd = FromUnixTime(data.endTime);
        ScheduleNotification(NotificationType.TOURNAMENT_END, tournamentEnd);
        DateTime fireDate = FromUnixTime(data.endTime - (data.endTime - data.startTime) * 0.1);
        DateTime now = FromUnixTime(SyncClock.Current);
        if (fireDate > now)
        {
            ScheduleNotification(NotificationType.TOURNAMENT_END_WARNING, fireDate);
        }
    }

    public static void CancelTournamentEndNotifications()
    {
        CancelNotification(NotificationType.TOURNAMENT_END);
        CancelNotification(NotificationType.TOURNAMENT_END_WARNING);
    }

    /// <summary>
    /// Three reminders at one, three and six days from now; each call, including every ReInit,
    /// pushes them all forward.
    /// </summary>
    public static void ScheduleDailyRaidIncentivesNotifications()
    {
        ScheduleNotification(NotificationType.DAILY_RAID_GEM_INCENTIVE_01, PlatformNow.AddMilliseconds(DkTime.MS_PER_HOUR * 24));
        ScheduleNotification(NotificationType.DAILY_RAID_GEM_INCENTIVE_02, PlatformNow.AddMilliseconds(DkTime.MS_PER_HOUR * 24 * 3));
        ScheduleNotification(NotificationType.DAILY_RAID_GEM_INCENTIVE_03, PlatformNow.AddMilliseconds(DkTime.MS_PER_HOUR * 24 * 6));
    }

	/// <summary>
	/// Fires once per active period: the flag set by ImpSlapUpdated is cleared here after the
	/// message and cancellation.
	/// </summary>
	private static void UpdateImpBoostNotification()
	{
		if (s_slapImpBoostActive && !DkUtil.IsImpSlapBoostActive())
		{
            ShowCenterScreenNotificationWithAudio(NotificationType.SLAP_IMP_BUFF_EXPIRED, AudioController.VoiceError.ImpExpired);
			CancelNotification(NotificationType.SLAP_IMP_BUFF_EXPIRED);
			s_slapImpBoostActive = false;
		}
	}

	private static void UpdateCaveInBoostNotification()
    {
        if (s_caveInBoostActive && GameManager.CurrentPlayer != null && !GameManager.CurrentPlayer.IsBoostActive(BoostType.BT_CAVE_IN))
        {
            ShowCenterScreenNotification(NotificationType.CAVE_IN_EXPIRED);
            CancelCaveInExpired();
        }
    }

    /// <summary>
    /// When the tracked raid start has passed, shows the message, clears the stored time and
    /// immediately schedules the following raid, so a chain of raids is followed one at a time.
    /// </summary>
    private static void UpdateNextDailyRaidNotification()
    {
        if (!DkUtil.IsSystemEnabled(ManifestData.SystemSwitchType.EXCLUSIVE_RAIDS))
            return;

        // Zero means no raid is being tracked.
        if (s_nextDailyRaidStartTime != 0 && s_nextDailyRaidStartTime < SyncClock.Current)
        {
            ShowCenterScreenNotification(NotificationType.DAILY_RAID_READY);
            CancelNotification(NotificationType.DAILY_RAID_READY);
            s_nextDailyRaidStartTime = default(long);
            ScheduleNextDailyRaidReady();
        }
    }

    /// <summary>
    /// Clearing the timer after reporting stops the same revive from being shown on every later
    /// poll.
    /// </summary>
    static void UpdateReviveImmortalNotification()
    {
        if (GameManager.CurrentPlayer == null || GameManager.CurrentPlayer.army == null)
            return;

        foreach (ArmyData.OwnedImmortal immortal in GameManager.CurrentPlayer.army.owned_immortals)
        {
            if (immortal.knockdown_timer.IsActive && immortal.knockdown_timer.HasElapsed)
            {
                ShowCenterScreenNotification(NotificationType.IMMORTAL_REVIVED, DkUtil.GetCreatureDisplayName(immortal.immortal_type));
                CancelNotification(NotificationType.IMMORTAL_REVIVED, immortal.immortal_type);
                immortal.knockdown_timer.Clear();
            }
        }
    }

    /// <summary>
    /// Expects milliseconds, not seconds, since the Unix epoch in UTC. Example: 1,000 gives one
    /// second past the epoch.
    /// </summary>
    private static DateTime FromUnixTime(double unixTime)
    {
        DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        return epoch.AddMilliseconds(unixTime);
    }

    //
    // Members
    //
    static bool s_slapImpBoostActive = false;
    /// <summary>
    /// Set when a cave-in expiry is scheduled and cleared on expiry or cancellation; ReInit also
    /// resets it.
    /// </summary>
    static bool s_caveInBoostActive = false;
    /// <summary>
    /// Server-clock start of the tracked daily raid, or 0 when none is tracked.
    /// </summary>
    static long s_nextDailyRaidStartTime;

    // To define what sound should be played, moved the data from function to data
    static readonly Dictionary<NotificationType, string> s_enumNotifySounds = new Dictionary<NotificationType, string>();

}
