/*
 * Keeps the live list of creatures in the dungeon and runs the summoning pipeline. A purchase is
 * charged, then placed in a free portal or in the summon queue of stacked types; summon jobs time
 * each portal, and a finished or expedited portal becomes a spawned creature. Every SpawnCreature
 * overload ends in the IntVector3 one, which resolves the tier, builds stats with boosts and
 * bolsters, and registers the creature with the grid, combat and turn managers; OnCreatureSpawned
 * then adds it to the list and raises CreatureSpawned. Portals, summon_queue and army live on
 * GameManager.CurrentPlayer and are edited here next to matching UEP messages. OnStart hooks
 * player, layout and network events, so it must run once those objects exist.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Creature Manager
/// </summary>
public class CreatureManager
{
    /// <summary>
    /// Creature lifecycle events. CreatureSpawned is raised from OnCreatureSpawned after the
    /// creature is already in m_creatures. CreatureDied is forwarded from each spawned creature's
    /// DungeonObjectDestroyed. CreatureRevived receives both the dazed and the replacement
    /// creature.
    /// </summary>
    public event CreatureSpawnHandler    CreatureSpawned;
    public event CreatureDeathHandler    CreatureDied;
    public event CreatureRevivedHandler  CreatureRevived;
    public event ImmortalSetActiveHandler ImmortalSetActive;

    /// <summary>
    /// Purchase, refund and portal events. They are raised only for a non-empty creature type (or a
    /// non-null creature for PortalSpawned), except PortalCanceled, which fires whenever a portal
    /// refund matches.
    /// </summary>
    public event CreaturePurchasedHandler   CreaturePurchased;
    public event CreatureRefundedHandler    CreatureRefunded;
    public event PortalStartedSpawningHandler PortalStartedSpawning;
    public event PortalSpawnedHandler       PortalSpawned;
    public event PortalCanceledHandler PortalCanceled;

    /// <summary>
    /// Subscribes to training, building-move and active-immortal network events.
    /// GameManager.CurrentPlayer and GameManager.Layout must already be set, or these lines
    /// dereference null.
    /// </summary>
    public void OnStart()
    {
        GameManager.CurrentPlayer.TrainCreatureStarted += OnTrainCreatureStarted;
        GameManager.CurrentPlayer.TrainCreatureEnded   += OnTrainCreatureEnded;

        GameManager.Layout.BuildingMoved += OnBuildingMoved;

        ClientNet.OnActiveImmortalResponseReceived += OnActiveImmortalChanged;
    }


    /// <summary>
    /// Shared state of the manager. The public properties below hand out these same list objects,
    /// so outside code that adds or removes entries changes what this class iterates.
    /// ReviveImmortal, for example, removes jobs through ReviveJobs.
    /// </summary>
    private readonly List<Creature>    m_creatures    = new List<Creature>();
    private readonly List<SummonJob>   m_summonJobs   = new List<SummonJob>();
    private readonly List<ReviveJob>   m_reviveJobs   = new List<ReviveJob>();
    private readonly List<RaidSpawnJob>   m_spawnJobs = new List<RaidSpawnJob>();

    /// <summary>
    /// Used as the WanderDistance for creatures spawned with ST_GUILD_DEFENDER, which also skip the
    /// wander-building update in SpawnCreature.
    /// </summary>
    private const int c_GUILD_DEFEND_WANDER_DIST = 3;


    public List<Creature> Creatures
    {
        get { return m_creatures; }
    }

    public List<SummonJob> SummonJobs
    {
        get { return m_summonJobs; }
    }

    public List<ReviveJob> ReviveJobs
    {
        get { return m_reviveJobs; }
    }

    public List<RaidSpawnJob> SpawnJobs
    {
        get { return m_spawnJobs; }
    }

    public CreatureManager()
    {
    }

    /// <summary>
    /// Empties the creature, summon job and spawn job lists without destroying controllers or
    /// touching grid or turn manager entries.
    /// </summary>
    public void ClearAll()
    {
        m_creatures.Clear();
        m_summonJobs.Clear();
        m_spawnJobs.Clear();
    }

    // This function should look through all currently-cooling armymen and put them in the job manager.
    public void InitPortals()
    {
        // The portal list is indexed by portal number, and a null slot means the portal is idle,
        // so only occupied slots get a job built from their saved timer.
        for( int i = 0; i < GameManager.CurrentPlayer.portals.Count; i++ )
        {
            PlayerData.Portal sp = GameManager.CurrentPlayer.portals[i];
            if( sp != null )
                GameManager.JobManager.AddSummonJob( i, sp.summon_timer );
        }
    }

    /// <summary>
    /// Recreates a revive job for each owned immortal whose TotalCooldownTimeMS is still positive.
    /// Immortals at zero or below get no job.
    /// </summary>
    public void InitReviveJobs()
    {
        foreach( ArmyData.OwnedImmortal immortal in GameManager.CurrentPlayer.army.owned_immortals )
        {
            if( immortal.TotalCooldownTimeMS > 0 )
            {
                GameManager.JobManager.AddReviveJob( immortal.immortal_type );
            }
        }
    }

    /// <summary>
    /// Sets JobLengthMS to 0 on each raid spawn job whose team is Offensive. Returns true if at
    /// least one job matched and false for an empty list or a list of defensive-only jobs.
    /// </summary>
    public bool ExpediteDefenseRaidAttackers()
    {
        bool success = false;
        foreach( RaidSpawnJob j in m_spawnJobs )
        {
            if( j.team == Creature.TeamType.Offensive )
            {
                j.JobLengthMS = 0;
                success = true ;
            }
        }
        return success ;
    }

    public void UpdateSpawnJobs()
    {
        // Walks from the end so that, if an entry is removed from the list during the pass, the
        // indices not yet visited stay valid. Null entries are skipped.
        for( int i = m_spawnJobs.Count - 1; i >= 0; i-- )
        {
            RaidSpawnJob j = m_spawnJobs[i];

            if( j == null )
                continue;

            if( j.IsComplete() )
                j.Finish();
        }
    }

    public void UpdateSummonJobs()
    {
        for( int i = m_summonJobs.Count - 1; i >= 0; i-- )
        {
            SummonJob j = m_summonJobs[i];

            if( j == null )
                continue;

            // When a portal's job completes it is finished, and the same portal index is
            // immediately refilled from the front of summon_queue, if the queue has anything.
            if( j.IsComplete() )
            {
                j.Finish();
                QueueNextSummonJobForPortal( j.PortalIndex );
            }
        }

        // only need to do this if there are more sumon jobs than portals (this would happen when the player unlocks portals).
        if( GameManager.CurrentPlayer.summon_queue.Count > 0 && m_summonJobs.Count < GameManager.CurrentPlayer.portals.Count )
        {
            for( int i = 0; i < GameManager.CurrentPlayer.portals.Count; i++ )
            {
                if( GameManager.CurrentPlayer.portals[i] == null )
                    QueueNextSummonJobForPortal( i );
            }
        }
    }

    /// <summary>
    /// Resolution order: CanPurchase must pass; then cost is deducted and logged; immortals go
    /// straight to the server; otherwise the first free portal starts summoning, or the queue is
    /// grown. Each non-immortal path sends the purchase message and reschedules the queue-complete
    /// notification.
    /// </summary>
    public void PurchaseCreature( string creatureType )
    {
        // Overwritten by CanPurchase through the out parameter, and used only when CanPurchase
        // returns true.
        Currency cost = new Currency();
        if( !CanPurchase( creatureType, out cost ) )
            return;

        GameManager.CurrentPlayer.DeductResource( cost.currencyType, cost.amount, "purchase_" + creatureType );
        TelemetryManager.LogSummonMinion( creatureType, cost.amount, cost.currencyType.ToString() );

        // if the creature is an Immortal, we don't queue it up for spawning. We send this directly to to UEP right here.
        if( Creature.IsImmortalByName( creatureType ) )
        {
            SendPurchaseMsg( creatureType );
            SocialController.FBPostPurchasedImmortal( creatureType );
            return;
        }


        // We start a summon right away if there are any available portals. If not, we place it in the queue..
        for( int i = 0; i < GameManager.CurrentPlayer.portals.Count; i++ )
        {
            if( GameManager.CurrentPlayer.portals[i] == null )
            {
                StartSummon( i, creatureType );
                SendPurchaseMsg( creatureType );
                NotificationController.ScheduleSummonQueueComplete();
                return;
            }
        }


        // The code makes it here if there are no portals. Check if the creature to be purchased is already at the back of the queue.
        foreach( PlayerData.SummonStack ss in GameManager.CurrentPlayer.summon_queue )
        {
            if( ss.creature_type == creatureType )
            {
                ss.count++;
                // don't need to do anything else. The creature will auto spawn when the timeToSummon is up..
                SendPurchaseMsg( creatureType );
                NotificationController.ScheduleSummonQueueComplete();
                return;
            }
        }


        // No stack of this type exists yet, so a new one with count 1 is appended and will be
        // reached only after every earlier stack has drained.
        PlayerData.SummonStack newSum = new PlayerData.SummonStack();
        newSum.creature_type    = creatureType;
        newSum.count            = 1;

        GameManager.CurrentPlayer.summon_queue.Add( newSum );
        SendPurchaseMsg( creatureType );
        NotificationController.ScheduleSummonQueueComplete();
    }


    /// <summary>
    /// Ignores names that are not immortals and immortals the player does not own. Otherwise it
    /// records the choice locally, tells UEP, and raises ImmortalSetActive.
    /// </summary>
    public void SetActiveImmortal( string immortalType )
    {
        if( !Creature.IsImmortalByName( immortalType ) )
            return;

        if( GameManager.CurrentPlayer.army.GetOwnedImmortal( immortalType ) == null )
            return;

        TelemetryManager.LogSetActiveImmortal( immortalType );

        GameManager.CurrentPlayer.army.active_immortal = immortalType;

        SendSetActiveImmortalMsg( immortalType );

        OnImmortalSetActive( immortalType );
    }


    /// <summary>
    /// Public so that other code can raise ImmortalSetActive without changing the player's active
    /// immortal or sending a message.
    /// </summary>
    public void OnImmortalSetActive( string immortalType )
    {
        if( ImmortalSetActive != null )
            ImmortalSetActive( immortalType );
    }


    /// <summary>
    /// Does nothing during a PvP replay or when the revive gem cost is 0. The deduction reason
    /// gains a "combat_" prefix in combat, for example "combat_revive_" followed by the type. The
    /// combat message is sent only when a combat manager with a server session exists.
    /// </summary>
    private void PurchaseReviveImmortal( string immortalType, bool inCombat)
    {
        if (DkUtil.IsCurrentGameState<PvpReplayState>()) return;
        uint gemCost = DkUtil.GetReviveImmortalGemCost();
        if( gemCost > 0 )
        {
            TelemetryManager.LogReviveImmortal( immortalType, gemCost, inCombat );
            string reason = inCombat ? "combat_" : string.Empty;
            GameManager.CurrentPlayer.DeductResource(ResourceMeter.Resource.Gems, gemCost, reason + "revive_" + immortalType );
            AudioController.PostEvent( AudioController.Ui.SpendGems, 0f );

            if( GameManager.CombatManager != null && GameManager.CombatManager.HaveServerSession )
            {
                ClientNet.SendEmptyMessageToUEP( dkprotocol.MessageType.MsgType_CombatReviveImmortal  );
            }
        }
    }


    /// <summary>
    /// This function gets called when an immortal already on the map is attempted to revived again.
    /// </summary>
    public void ReviveImmortal( string immortalType, bool rushed )
    {
        // The rushed path charges gems first, with inCombat false. Any pending revive job for this
        // immortal is then cancelled and dropped, and the request goes out with the accelerated
        // flag.
        if (!Creature.IsImmortalByName( immortalType ))
            return;

        if( rushed )
        {
            PurchaseReviveImmortal( immortalType , false);
        }

        foreach( ReviveJob job in ReviveJobs )
        {
            if( job.ImmortalType == immortalType )
            {
                // The break right after Remove is required: continuing a foreach over a List after
                // removing from it throws InvalidOperationException.
                job.Cancel();
                ReviveJobs.Remove( job );
                break;
            }
        }

        SendReviveImmortalMsg( immortalType, rushed );
    }


    /// <summary>
    /// Replaces a dazed immortal with a freshly spawned one on the same tile, team, tier and minion
    /// type, using ST_REVIVE so that SpawnCreature marks it Revived and clears its knockdown timer.
    /// </summary>
    public void ReviveImmortalDuringCombat( Creature dazedImmortal )
    {
        if( !dazedImmortal.IsImmortal )
            return;
        
        PurchaseReviveImmortal( dazedImmortal.Type,true );

        // The dazed creature is removed before spawning, which frees its grid slot for the
        // replacement. Its Position and controller are still read below to place the revive
        // effect.
        RemoveCreature( dazedImmortal );

        // If the spawn fails (for example on an impassable tile without flying), immortal is null,
        // and the next line dereferences it.
        Creature immortal = SpawnCreature( dazedImmortal.Type, SpawnType.ST_REVIVE, dazedImmortal.Tile, dazedImmortal.Team, dazedImmortal.Tier, null, dazedImmortal.MinionType );
        AudioController.PostEvent( AudioController.Immortals.Revive, DkUtil.GetWorldVector( immortal.Position ) );
        EffectController.Play( dazedImmortal.CreatureController.Effects.OnRevive, DkUtil.GetWorldVector( dazedImmortal.Position ), EffectController.EffectPriority.DEFAULT );

        if( CreatureRevived != null )
            CreatureRevived( dazedImmortal, immortal );
    }


    public void RefundCreatureFromQueue( string creatureType )
    {
        // Refunds one unit from the first stack of that type. A stack of 1 is removed; a larger
        // stack is decremented. Removing inside the foreach is safe only because the loop returns
        // right after.
        foreach( PlayerData.SummonStack ss in GameManager.CurrentPlayer.summon_queue )
        {
            if( ss.creature_type == creatureType )
            {
                // found the item in the queue, refund the player if there is more than one item... otherwise, delete the item from the queue
                if( ss.count == 1 )
                    GameManager.CurrentPlayer.summon_queue.Remove( ss );
                else
                    ss.count -= 1;

                // ... and refund the cost for that one item.
                TieredCreatureData tcd = GameManager.CoreData.GetTieredCreatureData( creatureType );
                // The refund uses the player's current tier for this type and adds both gold_cost
                // and stone_cost back. No refund is made if the tiered data or that tier's data is
                // missing, but the message and telemetry are still sent.
                if( tcd != null )
                {
                    uint tier = GameManager.CurrentPlayer.GetCreatureTier( creatureType );
                    CreatureData cd = tcd.GetTier( (int)tier );
                    if( cd != null )
                    {
                        GameManager.CurrentPlayer.AddResource( ResourceMeter.Resource.Gold, cd.gold_cost, "refund_" + creatureType );
                        GameManager.CurrentPlayer.AddResource( ResourceMeter.Resource.Stone, cd.stone_cost, "refund_" + creatureType );
                    }
                }

                SendRefundFromQueueMsg( creatureType );
                // A summon time of -1 marks, for telemetry, a cancel from the queue, as opposed to
                // the elapsed time logged for portal cancels.
                TelemetryManager.LogCancelSummonMinion( creatureType, -1 );
                NotificationController.ScheduleSummonQueueComplete();
                return;
            }
        }
    }


    public void RefundCreatureFromPortal( string creatureType, long summonStartTime )
    {
        // A portal matches only if its type and its timer start time both equal the arguments,
        // which tells apart two portals summoning the same type.
        for( int i = 0; i < GameManager.CurrentPlayer.portals.Count; i++ )
        {
            if( GameManager.CurrentPlayer.portals[i] != null && GameManager.CurrentPlayer.portals[i].creature_type == creatureType && GameManager.CurrentPlayer.portals[i].summon_timer.StartTimeMS == summonStartTime  )
            {
                // found the cell we need to edit..
                GameManager.CurrentPlayer.portals[i] = null;

                // Cancels only the first summon job bound to this portal index; the job is left in
                // m_summonJobs.
                foreach( SummonJob j in m_summonJobs )
                {
                    if( j.PortalIndex == i )
                    {
                        j.Cancel();
                        break;
                    }
                }

                if( PortalCanceled != null )
                    PortalCanceled( creatureType, (uint)i );

                // The freed portal is refilled from the queue before the refund, so the next
                // queued creature starts summoning at once.
                QueueNextSummonJobForPortal( i );

                // perform the refund
                TieredCreatureData tcd = GameManager.CoreData.GetTieredCreatureData( creatureType );
                if( tcd != null )
                {
                    uint tier = GameManager.CurrentPlayer.GetCreatureTier( creatureType );
                    CreatureData cd = tcd.GetTier( (int)tier );
                    if( cd != null )
                    {
                        GameManager.CurrentPlayer.AddResource( ResourceMeter.Resource.Gold, cd.gold_cost, "refund_" + creatureType );
                        GameManager.CurrentPlayer.AddResource( ResourceMeter.Resource.Stone, cd.stone_cost, "refund_" + creatureType );
                    }
                }

                SendRefundFromPortalMsg( creatureType, i );

                // Elapsed summon time for telemetry. A start at 10000 ms and a cancel at 13500 ms
                // logs 3500.
                long currTime = SyncClock.Current;
                long summonTimeMS = currTime - summonStartTime;
                TelemetryManager.LogCancelSummonMinion( creatureType, summonTimeMS );

                NotificationController.ScheduleSummonQueueComplete();
                return;
            }
        }
    }

    public List<Creature> GetAllCreaturesOfType( string type )
    {
        // Uses a substring match, so "imp" matches any creature type whose name contains "imp".
        // Each helper here returns a new list from FindAll, so callers may remove creatures from
        // m_creatures while iterating the result.
        return m_creatures.FindAll( delegate( Creature creature ) { return creature.Type.Contains( type ); } );
    }

    public List<Creature> GetAllCreaturesOfMinionType( MinionType MinionType )
    {
        return m_creatures.FindAll( delegate( Creature creature ) { return creature.MinionType == MinionType; } );
    }

    public List<Creature> GetAllCreaturesOfTeam( Creature.TeamType teamType )
    {
        return m_creatures.FindAll( delegate( Creature c ) { return c.Team == teamType; } );
    }

    /// <summary>
    /// Unregisters in a fixed order: replay recorder, turn manager, the manager's list, the
    /// creature grid, then the controller is destroyed. The replay recorder and turn manager are
    /// each optional.
    /// </summary>
    public void RemoveCreature( Creature creature )
    {
        if( ReplayRecorder.Instance != null )
            ReplayRecorder.Instance.RecordRemoveCreature( creature );

        if ( GameManager.TurnManager != null ) 
            GameManager.TurnManager.Remove( creature );


        
        m_creatures.Remove( creature );
        GameManager.Layout.CreatureGrid.RemoveCreature( creature );
        creature.CreatureController.Destroy();
    }

    /// <summary>
    /// Pops one creature from the front stack. The stack is removed when its count reaches 0, and
    /// that creature starts summoning in the given portal. An empty queue leaves the portal as it
    /// is.
    /// </summary>
    private void QueueNextSummonJobForPortal( int portalIndex )
    {
        if( GameManager.CurrentPlayer == null )
            return;

        if( GameManager.CurrentPlayer.summon_queue.Count > 0 )
        {
            PlayerData.SummonStack ss = GameManager.CurrentPlayer.summon_queue[0];
            ss.count -= 1;
            if( ss.count == 0 )
                GameManager.CurrentPlayer.summon_queue.RemoveAt( 0 );

            StartSummon( portalIndex, ss.creature_type );
        }
    }

    /// <summary>
    /// The portal entry is stored before its timer starts. The timer runs for the type's
    /// SummonTimeMS at the player's summoning speed, and a summon job tracks that same timer
    /// object.
    /// </summary>
    private void StartSummon( int portalIndex, string creatureType )
    {
        TieredCreatureData creatureData = GameManager.CoreData.GetTieredCreatureData( creatureType );
        PlayerData.Portal newSum = new PlayerData.Portal();
        GameManager.CurrentPlayer.portals[portalIndex] = newSum;

        newSum.creature_type = creatureType;
        newSum.summon_timer = new AdjustableTimer();

        newSum.summon_timer.Start( creatureData.SummonTimeMS, GameManager.CurrentPlayer.CalcTimerSpeed( AdjustableTimer.TimerType.Summoning ) );

        GameManager.JobManager.AddSummonJob( portalIndex, newSum.summon_timer );

        OnPortalStartedSpawning( creatureType, (uint)portalIndex );
    }

    /// <summary>
    /// Raises CreaturePurchased locally before sending, and stamps the message with the
    /// synchronized clock as the purchase time.
    /// </summary>
    private void SendPurchaseMsg( string creatureType )
    {
        OnCreaturePurchased( creatureType );

        dkprotocol.PurchaseCreature purchaseMsg = new dkprotocol.PurchaseCreature();
        purchaseMsg.unit_name       = creatureType;
        purchaseMsg.purchase_time   = SyncClock.Current;

        ClientNet.SendMessageToUEP<dkprotocol.PurchaseCreature>( dkprotocol.MessageType.MsgType_PurchaseCreature, purchaseMsg  , ClientNet.Compression.None );
    }

    private void SendSetActiveImmortalMsg( string immortalType )
    {
        dkprotocol.SetActiveImmortal setImmortalMsg = new dkprotocol.SetActiveImmortal();
        setImmortalMsg.creature_type = immortalType;
        ClientNet.SendMessageToUEP<dkprotocol.SetActiveImmortal>( dkprotocol.MessageType.MsgType_SetActiveImmortalRequest, setImmortalMsg, ClientNet.Compression.None );
    }

    /// <summary>
    /// finish_time is the moment of the request on SyncClock, and accelerated carries the rushed
    /// flag.
    /// </summary>
    private void SendReviveImmortalMsg( string immortalType, bool rushed )
    {
        dkprotocol.ReviveImmortal reviveImmortalMsg = new dkprotocol.ReviveImmortal();
        reviveImmortalMsg.creature_type = immortalType;
        reviveImmortalMsg.accelerated = rushed;
        reviveImmortalMsg.finish_time  = SyncClock.Current;
        ClientNet.SendMessageToUEP<dkprotocol.ReviveImmortal>( dkprotocol.MessageType.MsgType_ReviveImmortalRequest, reviveImmortalMsg, ClientNet.Compression.None );
    }

    /// <summary>
    /// Only the portal index is sent for a portal refund, while a queue refund sends the unit name.
    /// </summary>
    private void SendRefundFromPortalMsg( string creatureType, int portalIndex )
    {
        OnCreatureRefunded( creatureType );

        dkprotocol.RefundCreatureFromPortal refundMsg = new dkprotocol.RefundCreatureFromPortal();
        refundMsg.portal_index = (uint)portalIndex;
        ClientNet.SendMessageToUEP<dkprotocol.RefundCreatureFromPortal>( dkprotocol.MessageType.MsgType_RefundCreatureFromPortal, refundMsg, ClientNet.Compression.None );
    }

    private void SendRefundFromQueueMsg( string creatureType )
    {
        OnCreatureRefunded( creatureType );

        dkprotocol.RefundCreatureFromQueue refundMsg = new dkprotocol.RefundCreatureFromQueue();
        refundMsg.unit_name = creatureType;
        ClientNet.SendMessageToUEP<dkprotocol.RefundCreatureFromQueue>( dkprotocol.MessageType.MsgType_RefundCreatureFromQueue, refundMsg, ClientNet.Compression.None );
    }

    /// <summary>
    /// An accelerated call ignores portalIndex and expedites every portal and the whole queue for
    /// gems. The normal call spawns only this portal's creature and only if the slot is occupied; a
    /// null slot does nothing.
    /// </summary>
    public void SpawnPortal( int portalIndex, bool accelerated = false )
    {
        if( GameManager.CurrentPlayer == null )
            return;

        PlayerData.Portal currPor = GameManager.CurrentPlayer.portals[portalIndex];
        if( currPor != null )
        {
            if( accelerated )
            {
                SpawnSummonQueue();
            }
            else
            {
                // The creature is added to the player's army data before it is spawned, so army
                // counts include it even if SpawnCreature finds no spawn tile and returns null.
                GameManager.CurrentPlayer.army.Add( currPor.creature_type, ArmyType.ARMY_USER );

                Creature newCreature = SpawnCreature( currPor.creature_type, SpawnType.ST_BUILD_MODE, Creature.TeamType.Defensive );

                // This sends a spawncreature message to UEP so we know which army to put the new guy in...
                SendSpawnPortal( (uint)portalIndex );
                // The slot is cleared after SendSpawnPortal so the message carries the index of
                // the portal that just finished.
                GameManager.CurrentPlayer.portals[portalIndex] = null;
                OnPortalSpawned( newCreature, (uint)portalIndex );

                if( GameManager.CurrentPlayer != null )
                {
                    // The army-complete notice is shown only when every portal is idle and the
                    // queue is empty, and any scheduled notice of that kind is cancelled since it
                    // has already happened.
                    if( GameManager.CurrentPlayer.portals.TrueForAll( p => ( p == null ) ) && GameManager.CurrentPlayer.summon_queue.Count == 0 )
                    {
                        NotificationController.ShowCenterScreenNotificationWithAudio( NotificationController.NotificationType.ARMY_COMPLETE, AudioController.Voice.ArmyComplete );
                        NotificationController.CancelNotification( NotificationController.NotificationType.ARMY_COMPLETE, null );
                    }
                }
            }
        }
    }

    /// <summary>
    /// Charges the rush gem cost, then spawns every queued creature stack by stack, clears the
    /// queue, and spawns and clears each occupied portal, cancelling its summon job. A single
    /// AccelerateSummon message covers the whole batch.
    /// </summary>
    public void SpawnSummonQueue()
    {
        // Take money for the expedite
        uint cost = GameManager.CreatureManager.GetPendingSummonCost();
        GameManager.CurrentPlayer.DeductResource( ResourceMeter.Resource.Gems, cost, "accelerate_summon" );

        NotificationController.CancelNotification( NotificationController.NotificationType.ARMY_COMPLETE, null );

        // spawn the queue
        foreach( PlayerData.SummonStack ss in GameManager.CurrentPlayer.summon_queue )
        {
            // A stack with count 3 spawns three creatures of that type, each added to the army
            // first.
            for( int i = 0; i < ss.count; ++i )
            {
                GameManager.CurrentPlayer.army.Add( ss.creature_type, ArmyType.ARMY_USER );
                SpawnCreature( ss.creature_type, SpawnType.ST_BUILD_MODE, Creature.TeamType.Defensive );
            }
        }

        GameManager.CurrentPlayer.summon_queue.Clear();

        // spawn the portals immediately
        for( int i = 0; i < GameManager.CurrentPlayer.portals.Count; i++ )
        {
            PlayerData.Portal currPor = GameManager.CurrentPlayer.portals[i];
            if( currPor != null )
            {
                GameManager.CurrentPlayer.army.Add( currPor.creature_type, ArmyType.ARMY_USER );

                Creature newCreature = SpawnCreature( currPor.creature_type, SpawnType.ST_BUILD_MODE, Creature.TeamType.Defensive );
                GameManager.CurrentPlayer.portals[i] = null;
                OnPortalSpawned( newCreature, (uint)i );

                foreach( SummonJob j in m_summonJobs )
                {
                    if( j.PortalIndex == i )
                    {
                        j.Cancel();
                        break;
                    }
                }
            }
        }
        SendAccelerateSummon();
    }

    /// <summary>
    /// Sums count times pop_cost over the army list. Two of a type with pop_cost 3 plus one of
    /// pop_cost 5 gives 11. Returns 0 when there is no current player.
    /// </summary>
    public uint GetTotalSpawnedPopulation()
    {
        if( GameManager.CurrentPlayer == null )
            return 0;
        
        uint total = 0;
        foreach( ArmyData.ArmyCreature ac in GameManager.CurrentPlayer.army.army_list )
        {
            total += ( ac.count * GameManager.CoreData.GetTieredCreatureData( ac.creature ).pop_cost );
        }

        return total;
    }

    /// <summary>
    /// Same sum as above, but over the guild army list.
    /// </summary>
    public uint GetTotalGuildSpawnedPopulation()
    {
        if( GameManager.CurrentPlayer == null )
            return 0;
        
        uint total = 0;
        foreach( ArmyData.ArmyCreature ac in GameManager.CurrentPlayer.army.guild_army_list )
        {
            total += ( ac.count * GameManager.CoreData.GetTieredCreatureData( ac.creature ).pop_cost );
        }

        return total;
    }
    
    /// <summary>
    /// Lowest pop_cost among deployable creatures that are below their summon limit (a limit of 0
    /// means none) and have no unmet requirement text. Returns uint.MaxValue when no creature
    /// qualifies.
    /// </summary>
    public uint GetLeastPossiblePopulationIncrease()
    {
        uint leastPossible = uint.MaxValue;
        List<string> levelableCreatures = DkUtil.GetDeployableCreatures();
        foreach (string creature in levelableCreatures)
        {
            TieredCreatureData tcd = GameManager.CoreData.GetTieredCreatureData(creature);
            if (tcd.summon_limit > 0 && GameManager.CurrentPlayer.GetCreatureCount(creature) >= tcd.summon_limit)
            {
                continue;
            }

            uint tier = GameManager.CurrentPlayer.GetCreatureTier(creature);
            string reqText = CreatureGrid.GetRequirementText(creature, tier);
            if (!string.IsNullOrEmpty(reqText))
            {
                continue;
            }

            if (tcd.pop_cost < leastPossible)
            {
                leastPossible = tcd.pop_cost;
            }
        }
        return leastPossible;
    }

    /// <summary>
    /// Population counts spawned army, each occupied portal, and every queued unit. Army 6 plus one
    /// portal of pop 2 plus a stack of 3 with pop 1 gives 11.
    /// </summary>
    public uint GetTotalPopulation()
    {
        if( GameManager.CurrentPlayer == null )
            return 0;
        
        uint total = GetTotalSpawnedPopulation();

        foreach( PlayerData.Portal cur in GameManager.CurrentPlayer.portals )
        {
            if( cur != null )
                total += GameManager.CoreData.GetTieredCreatureData( cur.creature_type ).pop_cost;
        }

        foreach( PlayerData.SummonStack ss in GameManager.CurrentPlayer.summon_queue )
        {
            total += ( ss.count * GameManager.CoreData.GetTieredCreatureData( ss.creature_type ).pop_cost );
        }

        return total;
    }

    /// <summary>
    /// Counts creatures of one type that are paid for but not yet spawned. A portal of that type
    /// counts 1; a queue stack adds its count.
    /// </summary>
    public uint GetCreaturePendingCount( string creatureType )
    {
        if( GameManager.CurrentPlayer == null )
            return 0;
        
        uint count = 0;
        foreach( PlayerData.Portal cur in GameManager.CurrentPlayer.portals )
        {
            if( cur != null && cur.creature_type == creatureType )
                count++;
        }

        foreach( PlayerData.SummonStack ss in GameManager.CurrentPlayer.summon_queue )
        {
            if( ss.creature_type == creatureType )
                count += ss.count;
        }

        return count;
    }

    /// <summary>
    /// Occupied portals plus all queued units. Two busy portals and stacks of 2 and 1 give 5.
    /// </summary>
    public uint GetTotalPendingCount()
    {
        if( GameManager.CurrentPlayer == null )
            return 0;
        
        uint count = 0;
        foreach( PlayerData.Portal cur in GameManager.CurrentPlayer.portals )
        {
            if( cur != null )
                count++;
        }
        
        foreach( PlayerData.SummonStack ss in GameManager.CurrentPlayer.summon_queue )
        {
            count += ss.count;
        }
        
        return count;
    }

    /// <summary>
    /// Converts the queue's total remaining summon duration in milliseconds into the gem price for
    /// rushing it.
    /// </summary>
    public uint GetPendingSummonCost()
    {
        uint totalMS = (uint)GameManager.CurrentPlayer.GetSummonQueueDurationMS();
        uint gems = GameManager.CoreData.GetRushGems( totalMS );
        return gems;
    }

    /// <summary>
    /// Spawns at a random border tile of the dungeon heart. Returns null if no layout or heart
    /// exists, or if the chosen tile is not passable.
    /// </summary>
    public Creature SpawnCreature(string name, SpawnType spawnType, Creature.TeamType team = Creature.TeamType.Defensive, int tier = -1, MinionType minionType = MinionType.MT_MINION) 
    {
        IntVector2 spawnTile;
        Building   spawnAt;
        if (FindSpawn(out spawnTile, out spawnAt))
        {
            return SpawnCreature(name, spawnType, spawnTile, team, tier, null, minionType );
        }

        return null;
    }

    /// <summary>
    /// Looks up the building by stripped type and falls back to the dungeon heart, passing the
    /// found building on as the wander anchor.
    /// </summary>
    public Creature SpawnCreature(string name, SpawnType spawnType, string spawnAtBuildingString, Creature.TeamType team = Creature.TeamType.Defensive, int tier = -1, MinionType minionType = MinionType.MT_MINION)
    {
        IntVector2 spawnTile;
        Building spawnAt;
        if (FindSpawn(out spawnTile, out spawnAt, spawnAtBuildingString))
        {
            return SpawnCreature(name, spawnType, spawnTile, team, tier, spawnAt, minionType );
        }


        return null;
    }

    /// <summary>
    /// Spawns beside a given building instance. A null building, or an impassable random border
    /// tile, gives null.
    /// </summary>
    public Creature SpawnCreature(string name, SpawnType spawnType, Building spawnAtBuilding, Creature.TeamType team = Creature.TeamType.Defensive, int tier = -1 , MinionType minionType = MinionType.MT_MINION)
    {
        IntVector2 spawnTile;

        if (FindSpawn(out  spawnTile, spawnAtBuilding))
        {
            return SpawnCreature(name, spawnType, spawnTile, team, tier, spawnAtBuilding, minionType );
        }

        return null;
    }

    /// <summary>
    /// Turns a tile into world units at 100 per tile, centered in the tile. Tile (3, 7) gives (350,
    /// 0, 750).
    /// </summary>
    public Creature SpawnCreature( string name, SpawnType spawnType, IntVector2 spawnTile, Creature.TeamType team = Creature.TeamType.Defensive, int tier = -1 , Building spawnAtBuilding = null , MinionType minionType = MinionType.MT_MINION) 
    {
        IntVector3 spawnPosition = new IntVector3( spawnTile.x, 0, spawnTile.y );
        spawnPosition = (spawnPosition * 100) + new IntVector3(50, 0, 50);

        return SpawnCreature(name, spawnType, spawnPosition, team, tier , spawnAtBuilding, minionType);
    }

    /// <summary>
    /// The core spawn. It refuses an impassable tile unless the creature flies or a PvP replay is
    /// running, resolves a negative tier, builds the creature, applies stat bonuses, clones
    /// behaviors, and registers it. It returns null when the tiered data or the tier entry is
    /// missing.
    /// </summary>
    public Creature SpawnCreature(string name, SpawnType spawnType, IntVector3 position, Creature.TeamType team = Creature.TeamType.Defensive , int tier = -1 , Building spawnAtBuilding = null , MinionType minionType = MinionType.MT_MINION )
    {
        TieredCreatureData json = GameManager.CoreData.GetTieredCreatureData(name); 
        // Recovers the tile by integer division. Position (350, 0, 750) maps back to tile (3, 7).
        IntVector2 spawnTile = new IntVector2(position.x/100, position.z/100);
        if (!DkUtil.IsCurrentGameState<PvpReplayState>() && GameManager.Layout[spawnTile].IsPassable == false && !json.flying)
        {
            return null;
        }
        if (json != null)
        {
            // A negative tier means use the default: imps are always tier 0; skeleton_banner takes
            // the highest guild_lair tier clamped to its data; other types take the owning team's
            // player tier, or 0 if no player is found.
            if (tier < 0)
            {	
                if (name == "imp")
                {
                    tier = 0;
                }
                else if (name == "skeleton_banner")
                {
                    tier = (int) json.ClampTier((int)GameManager.CurrentPlayer.GetHighestBuildingTier("guild_lair"));
                }
                else 
                {   
                    PlayerData player = DkUtil.GetPlayerByTeam(team);
                    if (player == null)
                        tier = 0;
                    else
                        tier = (int)player.GetCreatureTier(name);
                }
            }

            CreatureData creature = json.GetTier(tier);
            if (creature != null)
            {
                Creature newCreature = new Creature(GameManager.Layout.GetPathGrid(), GameManager.Layout.CreatureGrid);
                newCreature.Type = json.unit_name;
                newCreature.Tier = tier;
                newCreature.DisplayTier = creature.display_tier;
                newCreature.Team = team;
                newCreature.MinionType = minionType;
                newCreature.IsGuildDefender = (spawnType == SpawnType.ST_GUILD_DEFENDER);
                newCreature.IsGuildAttacker = ( spawnType == SpawnType.ST_GUILD_ATTACKER );

                // The creature goes on the grid at its freshly constructed tile, and Position is
                // assigned right after.
                GameManager.Layout.CreatureGrid.AddCreature(newCreature, newCreature.Tile);
                newCreature.Position = position;

                // We should not mess with the wander buildings of guild defenders, or of units deployed in a guild war.
                bool dontOverWanderBuildings = ( GameManager.CombatType == dkprotocol.CombatType.PVP_GUILD ) && ( spawnType == SpawnType.ST_DEPLOY );
                if( spawnType != SpawnType.ST_GUILD_DEFENDER && !dontOverWanderBuildings )
                    newCreature.UpdateWanderBuilding(spawnAtBuilding);

                if( spawnType == SpawnType.ST_GUILD_DEFENDER )
                    newCreature.WanderDistance = c_GUILD_DEFEND_WANDER_DIST;

                if( spawnType == SpawnType.ST_REVIVE )
                {
                    newCreature.ReviveState = CreatureReviveState.Revived;
                    if( newCreature.ActiveImmortalData != null )
                        newCreature.ActiveImmortalData.knockdown_timer.Clear(); 
                }

                // With no wander building, the creature wanders around its spawn tile.
                if (newCreature.WanderBuilding == null)
                    newCreature.WanderTile = spawnTile;

                CreatureStats defaultStats = new CreatureStats();
                defaultStats.HitPoints = defaultStats.MaxHitPoints = creature.base_health;
                defaultStats.MovementUnitsPerSecond = creature.base_move_speed;

                // create a copy, and then apply boost on the copy. 
                BoostCombat boost = GameManager.CoreData.Boosts.GetActiveCombatBoost( team );
                if( boost != null )
                {
                    if( boost.minion_hp_bonus != 0 )
                    {
                        // Percentage bonuses use integer math and truncate. With 200 HP and a 25
                        // bonus: 200 + 5000/100 = 250. The hp bonus is applied to both current and
                        // max HP.
                        defaultStats.HitPoints = defaultStats.HitPoints + ( ( defaultStats.HitPoints * boost.minion_hp_bonus ) / 100 );
                        defaultStats.MaxHitPoints = defaultStats.MaxHitPoints + ( ( defaultStats.MaxHitPoints * boost.minion_hp_bonus ) / 100 );
                    }

                    if( boost.minion_speed_bonus != 0 )
                    {
                        defaultStats.MovementUnitsPerSecond = defaultStats.MovementUnitsPerSecond + ( ( defaultStats.MovementUnitsPerSecond * boost.minion_speed_bonus ) / 100 );
                    }
                }

                if( creature.damage_modifiers != null )
                {
                    foreach( DamageModifierData damageModifier in creature.damage_modifiers )
                        defaultStats.DamageModifiers[(DamageType)damageModifier.damage_type] = damageModifier.damage_scale;
                }


                PlayerData player = DkUtil.GetPlayerByTeam(team);

                if( player != null )
                {
                    if( minionType == MinionType.MT_MINION )
                    {
                        // Bolster bonuses stack on top of the combat boost. From 250 HP, a 10%
                        // minion bolster gives 250 + 25 = 275. Movement speed gets the movement
                        // bolster whatever the minion type.
                        defaultStats.HitPoints = defaultStats.HitPoints + ( ( defaultStats.HitPoints * player.GetBolsterBonus( BolsterType.BOLSTER_MINION_HP ) ) / 100 );
                        defaultStats.MaxHitPoints = defaultStats.MaxHitPoints + ( ( defaultStats.MaxHitPoints * player.GetBolsterBonus( BolsterType.BOLSTER_MINION_HP ) ) / 100 );
                    }
                    else if( minionType == MinionType.MT_ACTIVE_IMMORTAL )
                    {
                        defaultStats.HitPoints = defaultStats.HitPoints + ( ( defaultStats.HitPoints * player.GetBolsterBonus( BolsterType.BOLSTER_IMMORTAL_HP ) ) / 100 );
                        defaultStats.MaxHitPoints = defaultStats.MaxHitPoints + ( ( defaultStats.MaxHitPoints * player.GetBolsterBonus( BolsterType.BOLSTER_IMMORTAL_HP ) ) / 100 );
                    }

                    defaultStats.MovementUnitsPerSecond = defaultStats.MovementUnitsPerSecond + 
                                                          ( ( defaultStats.MovementUnitsPerSecond * player.GetBolsterBonus( BolsterType.BOLSTER_MINION_MOVEMENT_SPEED ) ) / 100 );
                }
                
                newCreature.CreatureStats = new CreatureStats();
                newCreature.CreatureStats.BaseStats = defaultStats;

                newCreature.IgnoreBuildings = json.ignore_buildings;
                
                // Each behavior is cloned so the creature can adjust it with team boosts without
                // changing the shared creature data.
                foreach( BehaviorBase behav in creature.behaviors )
                {
                    BehaviorBase b = behav.Clone();

                    // applies boosts to behaviorbases if it is supposed to.
                    b.ApplyBoosts( team );

                    newCreature.Behaviors.Add( b );
                }

                if (GameManager.CombatManager != null)
                {
                    // A combat id is assigned only when a combat manager exists. Raised and
                    // converted minions still get an id, but no spawn message.
                    newCreature.CombatId = GameManager.CombatManager.GetNextId();
                    // Don't send messages for minions that that were raised or converted during battle.
                    if (spawnType != SpawnType.ST_RAISED && spawnType != SpawnType.ST_CONVERTED)
                        GameManager.CombatManager.SendSpawnMinion(name, team, spawnType , minionType );
                }

                if ( ReplayRecorder.Instance != null )
                    ReplayRecorder.Instance.RecordMinionSpawn( newCreature, spawnType );
                    
                // The turn manager is added last, just before OnCreatureSpawned raises
                // CreatureSpawned and returns the new creature.
                GameManager.TurnManager.Add(newCreature);

                OnCreatureSpawned(newCreature, spawnType, spawnAtBuilding);
                return newCreature;
            }
        }

        return null;
    }

    /// <summary>
    /// Linear search; returns the first creature with that id, or null if none matches.
    /// </summary>
    public Creature FindCreatureWithCombatId(uint combatId)
    {
        foreach (Creature c in m_creatures)
        {
            if (c.CombatId == combatId)
                return c;
        }

        return null;
    }

    /// <summary>
    /// Precondition: GameManager.Layout must be set. A null name means the dungeon heart. An
    /// unknown name falls back to the heart; if there is no heart either, tile is zero and the
    /// result is false.
    /// </summary>
    private bool FindSpawn(out IntVector2 tile, out Building building, string spawnAtBuilding = null)
    {
        if (GameManager.Layout == null)
        {
            tile = IntVector2.Zero;
            building = null;
            return false;
        }
        // If no specific building is specified, then use the heart
        if (spawnAtBuilding == null)
        {
            spawnAtBuilding = "dungeon_heart";
        }

        // find that building, if not found, then please spawn at heart.
        building = GameManager.Layout.Buildings.Find(b => b.StrippedType == spawnAtBuilding );
        if (building == null)
        {
            building = GameManager.Layout.Buildings.Find(b => b.Type == "dungeon_heart");
            if (building == null)
            {
                tile = IntVector2.Zero;
                return false;
            }
        }

        return FindSpawn(out tile, building);
    }

    private bool FindSpawn(out IntVector2 tile, Building spawnAtBuilding)
    {
        if (spawnAtBuilding == null)
        {
            tile = IntVector2.Zero;
            return false;
        }

        // see if we can find an acceptable spawn tile from the building
        int randIndex = UnityEngine.Random.Range(0, spawnAtBuilding.GetNumBorderTiles());
        tile = spawnAtBuilding.GetBorderTileByIndex(randIndex);

        if (GameManager.Layout[tile] != null && GameManager.Layout[tile].IsPassable)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Checks run in order: portals exist (immortals excepted), population cap, balance in the
    /// cost's currency, then data requirements. cost is set before any check, so it is filled even
    /// on failure.
    /// </summary>
    private bool CanPurchase( string creature, out Currency cost )
    {
        TieredCreatureData tcd = GameManager.CoreData.GetTieredCreatureData( creature );
        uint tier = GameManager.CurrentPlayer.GetCreatureTier( creature );
        CreatureData cd = tcd.GetTier( (int)tier );
        cost = cd.GetCost();

        if( !Creature.IsImmortalByName( creature) && GameManager.CurrentPlayer.portals.Count == 0 )
            return false;

        // The cap is inclusive. With a cap of 20, current population 18 and a pop_cost of 2, the
        // total is 20 and the purchase is allowed; a pop_cost of 3 is refused.
        uint totalPop = GetTotalPopulation() + tcd.pop_cost;
        if( totalPop > GameManager.DungeonData.PopCap )
            return false;

        if( ( ( cost.currencyType == ResourceMeter.Resource.Gold ) && ( GameManager.CurrentPlayer.gold < cost.amount ) ) ||
            ( ( cost.currencyType == ResourceMeter.Resource.Stone ) && ( GameManager.CurrentPlayer.stone < cost.amount ) ) ||
            ( ( cost.currencyType == ResourceMeter.Resource.Gems ) && ( GameManager.CurrentPlayer.gems < cost.amount ) ) ||
            ( ( cost.currencyType == ResourceMeter.Resource.Battle ) && ( GameManager.CurrentPlayer.combat_points_deductable < cost.amount ) ) ||
            ( (cost.currencyType == ResourceMeter.Resource.Dreadstones) && (GameManager.CurrentPlayer.dreadstones < cost.amount) ) )
                return false;


        if( !cd.requirements.MeetsRequirements( GameManager.CurrentPlayer ) )
            return false;

        return true;
    }

    private void OnCreatureSpawned(Creature creature, SpawnType spawnType, Building spawnAtBuilding)
    {
        bool canPoolMeat = false;
        bool givesExperience = false;

        // Only the listed build, defend, deploy, raised and guild spawn types pool meat and give
        // experience. ST_INIT, ST_CONVERTED and any unlisted type such as ST_REVIVE keep both
        // false.
        switch (spawnType)
        {
        case SpawnType.ST_INIT:
        case SpawnType.ST_CONVERTED:
            canPoolMeat = false;
            givesExperience = false;
            break;
        case SpawnType.ST_BUILD_MODE:
        case SpawnType.ST_DEFENDER:
        case SpawnType.ST_DEPLOY:
        case SpawnType.ST_RAISED:
        case SpawnType.ST_ATTACKER_DEPLOY:
        case SpawnType.ST_GUILD_DEFENDER:
        case SpawnType.ST_GUILD_ATTACKER:
            canPoolMeat = true;
            givesExperience = true;
            break;
        }

        // Added to the list before CreatureSpawned is raised, so handlers already find the
        // creature in Creatures.
        m_creatures.Add(creature);

        if (CreatureSpawned != null)
            CreatureSpawned(creature, spawnType, canPoolMeat, givesExperience, spawnAtBuilding);

        // Each spawned creature forwards its destruction to CreatureDied. The creature stays in
        // m_creatures until RemoveCreature is called.
        creature.DungeonObjectDestroyed += OnCreatureDied;

        if( GameManager.CombatManager != null )
        {
            // Only deploys and guild attacks count as deployed minions in the combat manager.
            if( ( spawnType == SpawnType.ST_DEPLOY ) ||
                ( spawnType == SpawnType.ST_GUILD_ATTACKER ) )
            {
                GameManager.CombatManager.AddMinionDeployed( creature );
            }
        }
    }

    private void OnCreatureDied( IDungeonObject obj, IDungeonObject sender, DamageType damageType )
    {
        if (CreatureDied != null)
        {
            // The cast gives null if the destroyed object is not a Creature, and that null is
            // passed to handlers.
            Creature creature = obj as Creature;
            CreatureDied( creature );
        }
    }

    private void OnCreaturePurchased( string creatureType )
    {
        if( !string.IsNullOrEmpty( creatureType ) && CreaturePurchased != null )
            CreaturePurchased( creatureType );
    }

    private void OnCreatureRefunded( string creatureType )
    {
        if( !string.IsNullOrEmpty( creatureType ) && CreatureRefunded != null )
            CreatureRefunded( creatureType );
    }

    private void OnPortalStartedSpawning( string creatureType, uint portalIndex )
    {
        if( !string.IsNullOrEmpty( creatureType ) && PortalStartedSpawning != null )
            PortalStartedSpawning( creatureType, portalIndex );
    }

    private void OnPortalSpawned( Creature creature, uint portalIndex )
    {
        if( creature != null && PortalSpawned != null )
            PortalSpawned( creature, portalIndex );
    }

    private void SendSpawnPortal( uint portalIndex )
    {
        dkprotocol.SpawnPortal spawnPortalMsg = new dkprotocol.SpawnPortal();
        spawnPortalMsg.portal_index = portalIndex;
        spawnPortalMsg.spawn_time = SyncClock.Current;

        // The spawn is reported to UEP only in build mode while no match is pending. Elsewhere the
        // portal is still cleared locally.
        if (DkUtil.IsCurrentGameState<BuildModeState>() && BuildUIController.CurrentState != BuildUIController.State.PendingMatch )
            ClientNet.SendMessageToUEP<dkprotocol.SpawnPortal>( dkprotocol.MessageType.MsgType_SpawnPortal, spawnPortalMsg, ClientNet.Compression.None );
    }

    private void SendAccelerateSummon()
    {
        dkprotocol.AccelerateSummon accel = new dkprotocol.AccelerateSummon();
        // An empty creature type with the current time tells UEP the whole queue and every portal
        // were rushed at once.
        accel.creature_type = string.Empty;
        accel.finish_time = SyncClock.Current;
        ClientNet.SendMessageToUEP<dkprotocol.AccelerateSummon>( dkprotocol.MessageType.MsgType_AccelerateSummon, accel, ClientNet.Compression.None );
    }

    /// <summary>
    /// While a type trains, each creature of that type loses its wander building.
    /// OnTrainCreatureEnded assigns new ones.
    /// </summary>
    private void OnTrainCreatureStarted(string name)
    {
        // clear all wander buildings first
        foreach( Creature creature in m_creatures )
        {
            if( creature.Type == name )
                creature.UpdateWanderBuilding( null );
        }
    }

    private void OnTrainCreatureEnded( string name )
    {
        // Reads the tier the player now has after training and rebuilds each matching creature's
        // tier, display tier, base stats, damage modifiers and behaviors from that tier's data.
        int tier = (int)GameManager.CurrentPlayer.GetCreatureTier( name );
        CreatureData creatureData = GameManager.CoreData.GetCreatureData( name, tier );

        foreach( Creature creature in m_creatures )
        {
            if( creature.Type == name )
            {
                creature.Tier = tier;
                creature.DisplayTier = creatureData.display_tier;
                CreatureStats defaultStats = new CreatureStats();
                defaultStats.HitPoints = defaultStats.MaxHitPoints = creatureData.base_health;
                defaultStats.MovementUnitsPerSecond = creatureData.base_move_speed;

                if( creatureData.damage_modifiers != null )
                {
                    foreach( DamageModifierData damageModifier in creatureData.damage_modifiers )
                        defaultStats.DamageModifiers[(DamageType)damageModifier.damage_type] = damageModifier.damage_scale;
                }

                creature.CreatureStats = new CreatureStats();
                creature.CreatureStats.BaseStats = defaultStats;

                // Behaviors are cleared first so the new tier's clones replace, rather than add
                // to, the old set.
                creature.Behaviors.Clear();
                foreach( BehaviorBase behav in creatureData.behaviors )
                {
                    creature.Behaviors.Add( behav.Clone() );
                }
            }

            if( creature.Type == name )
            {
                // Guild defenders get the first guild_lair as their wander building, or null if
                // there is none. Every other creature of this type gets null.
                Building guildBuilding = null;
                if( creature.IsGuildDefender )
                {
                    List<Building> guildLairs = GameManager.Layout.GetAllBuildingsOfType( "guild_lair" );
                    guildBuilding = ( guildLairs == null || guildLairs.Count == 0 ) ? null : guildLairs[0];
                }
                creature.UpdateWanderBuilding( guildBuilding );
            }
        }
    }


    /// <summary>
    /// In build mode, moving the guard post while the active immortal is dazed removes every
    /// active-immortal creature and respawns it at the guard post's new location with ST_INIT.
    /// </summary>
    private void OnBuildingMoved( Building otherBuilding, IntVector2 prevPos )
    {
        if (DkUtil.IsCurrentGameState<BuildModeState>())
        {
            if( GameManager.CurrentPlayer != null )
            {
                if( otherBuilding.Type.CompareTo( "guard_post" ) == 0 )
                {
                    ArmyData.OwnedImmortal currImmortal = GameManager.CurrentPlayer.ActiveImmortal;
                    if( ( currImmortal != null ) && ( currImmortal.IsDazed == true ) )
                    {
                        // The list comes from FindAll, so RemoveCreature can change m_creatures
                        // during this loop without breaking the enumeration.
                        foreach( Creature item in GameManager.CreatureManager.GetAllCreaturesOfMinionType( MinionType.MT_ACTIVE_IMMORTAL ) )
                        {
                            RemoveCreature( item );
                        }

                        GameManager.CreatureManager.SpawnCreature( currImmortal.immortal_type, SpawnType.ST_INIT, "guard_post", Creature.TeamType.Defensive, -1, MinionType.MT_ACTIVE_IMMORTAL );
                    }
                }
            }
        }
    }

    /// <summary>
    /// On a server reply, every active-immortal creature is removed and the player's current
    /// immortal is respawned at the guard post. ST_DEFENDER is used once its cooldown has run out
    /// (0 or less); ST_INIT while it is still cooling.
    /// </summary>
    private void OnActiveImmortalChanged( dkprotocol.ActiveImmortalResponse immortalData )
    {
        if( GameManager.CurrentPlayer != null )
        {
            foreach( Creature c in GameManager.CreatureManager.GetAllCreaturesOfMinionType( MinionType.MT_ACTIVE_IMMORTAL ) )
            {            
                RemoveCreature( c );
            }

            ArmyData.OwnedImmortal currImmortal = GameManager.CurrentPlayer.ActiveImmortal;
            if( currImmortal != null )
            {   
                GameManager.CreatureManager.SpawnCreature( currImmortal.immortal_type, currImmortal.CooldownTimeLeftMS <= 0 ? SpawnType.ST_DEFENDER : SpawnType.ST_INIT, "guard_post", Creature.TeamType.Defensive, -1, MinionType.MT_ACTIVE_IMMORTAL );
            }
        }
    }
}
