/*
 * Keeps the local player's active quest list in step with the server. Claiming and abandoning
 * first drop the quest locally, then send a finish request with the matching reason and log
 * telemetry. Server notices for new and completed quests update the list, fire the static events
 * and play audio. Completed quests wait in a pending list until a queued action shows the quest
 * badge, and MarkAllViewed clears New flags and hides that badge. All list access goes through
 * GameManager.CurrentPlayer.active_quests.
 */
using System.Collections.Generic;
using dkprotocol;
using UnityEngine;

public class QuestController {

	/// <summary>
	/// Completed quests waiting on the badge action; RemoveQuest and the queued action each take
	/// entries out, and ClearPending empties it.
	/// </summary>
	private static List<PlayerData.QuestInfo> g_pendingComplete = new List<PlayerData.QuestInfo>();

    public static event System.Action<PlayerData.QuestInfo, List<PlayerData.QuestInfo>> OnNewQuestReceived;
    public static event System.Action<PlayerData.QuestInfo> OnQuestCompleted;
	
	/// <summary>
	/// The local removal comes before the request, so the list changes without waiting for a reply;
	/// the request is sent even when no quest matches key and rank.
	/// </summary>
	public static void SendClaimQuest(string key, uint rank)
	{
		//get the quest we want to claim
		PlayerData.QuestInfo quest = QuestController.GetActiveQuest(key, rank);
		
		//remove local copy of the quest
		RemoveQuest( quest );
		
		//send message to the server to remove quest
		FinishQuestRequest req = new FinishQuestRequest();
		req.quest_key = key;
		req.rank      = rank;
		req.reason    = FinishQuestRequest.FinishReason.SUCCESS;
		ClientNet.SendMessageToUEP( MessageType.MsgType_FinishQuestRequest, req );

		TelemetryManager.LogQuestCheckpoint(TelemetryQuestState.CLAIMED, key + ":" + rank);
	}
	
	/// <summary>
	/// Same flow as claiming, but through AbandonQuest, which also stamps the abandon time that
	/// QuestUtils.CanAbandon reads to refuse a second abandon on the same calendar day.
	/// </summary>
	public static void SendAbandonQuest(string key, uint rank)
	{
		//get the quest we want to abandon
		PlayerData.QuestInfo quest = QuestController.GetActiveQuest(key, rank);
		
		//remove local copy of the quest
		QuestController.AbandonQuest( quest );
		
		//send message to the server to remove quest
		FinishQuestRequest req = new FinishQuestRequest();
		req.quest_key = key;
		req.rank      = rank;
		req.reason    = FinishQuestRequest.FinishReason.FAILURE;
		ClientNet.SendMessageToUEP( MessageType.MsgType_FinishQuestRequest, req );

		TelemetryManager.LogQuestCheckpoint(TelemetryQuestState.ABANDONED, key + ":" + rank);
	}

	public static void ClearPending()
	{
        g_pendingComplete.Clear();
	}

    /// <summary>
    /// Only quests still flagged New are reset to None; Complete quests keep their status, yet the
    /// badge is hidden in every case.
    /// </summary>
    public static void MarkAllViewed()
    {
        List<PlayerData.QuestInfo> quests = GetActiveQuests();
        foreach(PlayerData.QuestInfo quest in quests)
        {
            if(quest.status == PlayerData.QuestInfo.Status.New)
            {
                quest.status = PlayerData.QuestInfo.Status.None;
            }
        }

        BadgeController.DisableBadge("quest_button");
    }

	public static void HandleNewQuest(NewQuestInformation response)
    {
        PlayerData.QuestInfo quest = new PlayerData.QuestInfo();
        quest.quest_key = response.new_quest_key;
        quest.rank      = response.new_rankSpecified? response.new_rank : 0;
        quest.progress  = 0;
        quest.status    = PlayerData.QuestInfo.Status.New;

        if(GameManager.CurrentPlayer != null)
        {
            // Adds the quest only when no active quest has this key and rank, so a repeated notice
            // does not duplicate it; with no current player nothing is stored, but the event and
            // telemetry still run.
            PlayerData.QuestInfo existing = QuestController.GetActiveQuest(response.new_quest_key, response.new_rank);
            if(existing == null)
            {
                QuestController.AddQuest(quest);
            }
        }

        // The accept sounds play only when something listens to the event.
        if(OnNewQuestReceived != null)
        {
			OnNewQuestReceived(quest, GameManager.CurrentPlayer != null ? QuestController.GetActiveQuests() : new List<PlayerData.QuestInfo>());

			AudioController.PostEvent( AudioController.Ui.QuestAccept );
			AudioController.PostEvent( AudioController.Voice.QuestAccept, 0.75f );
        }

		TelemetryManager.LogQuestCheckpoint(TelemetryQuestState.STARTED, quest.quest_key + ":" + quest.rank);
    }

	public static void HandleQuestComplete(NotifyQuestComplete response)
	{
		PlayerData.QuestInfo quest = QuestController.GetActiveQuest( (string)response.quest_id, response.rank );
		
		if( quest == null )
		{
			return;
		}
		
		quest.status = PlayerData.QuestInfo.Status.Complete;
		quest.rank = response.rank;
        // Only a completion that arrives outside the quest screen while the pending list is empty
        // queues a badge action; later ones just join the list. The queued action removes this one
        // quest, enables the badge and returns false.
        if(BuildUIController.CurrentState != BuildUIController.State.Quest && g_pendingComplete.Count == 0)
        {
            System.Func<bool> queueable = () =>
            {
                g_pendingComplete.Remove(quest);

                BadgeController.EnableBadge("quest_button");

                return false;
            };

            ActionQueue.QueueAction(queueable, ActionQueue.Priority.Quests);
        }

        // The quest is added after the lambda is built, so the queued action later finds it in the
        // list and removes it.
        g_pendingComplete.Add(quest);

        if(OnQuestCompleted != null)
        {
            OnQuestCompleted(quest);

			AudioController.PostEvent( AudioController.Ui.QuestComplete );
			AudioController.PostEvent( AudioController.Voice.QuestComplete, 0.75f );
        }

		TelemetryManager.LogQuestCheckpoint(TelemetryQuestState.COMPLETED, quest.quest_key + ":" + quest.rank);
	}
	
	private static List<PlayerData.QuestInfo> GetActiveQuests()
	{
		return GameManager.CurrentPlayer.active_quests;
	}

	public static PlayerData.QuestInfo GetActiveQuest( string key, uint rank )
	{
		// Linear search over the active list; returns null when no quest matches both key and
		// rank.
		return GetActiveQuests().Find( (q) => q.quest_key == key && q.rank == rank ); 
	}
	
	private static void AddQuest(PlayerData.QuestInfo quest)
	{
    	GetActiveQuests().Add(quest);
	}

    /// <summary>
    /// Also drops the quest from the pending list, so a quest claimed or abandoned before its badge
    /// action runs is not left behind there.
    /// </summary>
    private static void RemoveQuest(PlayerData.QuestInfo quest)
    {
        GetActiveQuests().Remove(quest);

        g_pendingComplete.Remove(quest);
    }

    public static void AbandonQuest(PlayerData.QuestInfo quest)
    {
        RemoveQuest(quest);
        // Stores SyncClock.Current as the abandon time; CanAbandon later compares its calendar
        // date with another time.
        GameManager.CurrentPlayer.quest_abandoned_timestamp_ms = SyncClock.Current;
		
		AudioController.PostEvent( AudioController.Ui.QuestQuit );
		AudioController.PostEvent( AudioController.Voice.QuestQuit, 0.75f );
    }

    public enum TelemetryQuestState
	{
		STARTED,
		ABANDONED,
		COMPLETED,
		CLAIMED
	}
}
