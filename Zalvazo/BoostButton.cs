/*
 * Runs the boost shop button. While the player has active boosts, it swaps the plain icon for a
 * status icon and cycles through the boosts, showing each one's small icon for ItemDelay seconds.
 * When none remain, it goes back to the plain icon. Refresh rebuilds the queue from the current
 * player's active_boosts and starts the RevealBoost coroutine; it runs on enable and whenever the
 * player raises BoostGranted. Clear stops coroutines, empties the queue and unsubscribes. It runs
 * first in every Refresh and on disable, so calling Refresh again leaves only one handler on the
 * same player.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BoostButton : MonoBehaviour
{
    public UISprite Icon;

    public UISprite StatusIcon;

    public UITweenGroup RevealActiveBoost;

    public float ItemDelay = 6f;

    private LinkedList<PlayerData.ActiveBoostRecord> m_activeBoosts = new LinkedList<PlayerData.ActiveBoostRecord>();

    private LinkedListNode<PlayerData.ActiveBoostRecord> m_current;

    private void OnEnable()
    {
        this.Refresh();
        if (this.RevealActiveBoost)
        {
            this.RevealActiveBoost.FirstFrame();
        }
    }

    private void OnDisable()
    {
        if (this.RevealActiveBoost)
        {
            this.RevealActiveBoost.Reset();
        }
        this.Clear();
    }

    private void OnClick()
    {
        BuildUIController.OpenBoostShopClicked();
    }

    private void CurrentPlayer_BoostGranted(uint boostId, ulong endTime, long cooldown)
    {
        this.Refresh();
    }

    private void Refresh()
    {
        this.Clear();
        if (GameManager.CurrentPlayer != null)
        {
            GameManager.CurrentPlayer.BoostGranted += new PlayerData.BoostGrantedHandler(this.CurrentPlayer_BoostGranted);
            this.m_activeBoosts = BoostButton.CreateQueue(GameManager.CurrentPlayer.active_boosts);
            if (this.m_activeBoosts.Count > 0)
            {
                // RevealBoost moves past this node before it shows anything. With records A, B and
                // C, the first icon shown is B; with a single record, the walk wraps back to that
                // record.
                this.m_current = this.m_activeBoosts.First;
                this.Icon.enabled = false;
                this.StatusIcon.enabled = true;
                base.StartCoroutine(this.RevealBoost());
            }
            else
            {
                this.StatusIcon.enabled = false;
                this.Icon.enabled = true;
            }
        }
    }

    private void Clear()
    {
        base.StopAllCoroutines();
        this.m_activeBoosts.Clear();
        if (GameManager.CurrentPlayer != null)
        {
            GameManager.CurrentPlayer.BoostGranted -= new PlayerData.BoostGrantedHandler(this.CurrentPlayer_BoostGranted);
        }
    }

    private IEnumerator RevealBoost()
    {
        while (this.m_activeBoosts.Count > 0)
        {
            // Expired records are pruned on every pass, so the loop ends once the last boost runs
            // out.
            BoostButton.RemoveInvalidBoosts(this.m_activeBoosts);
            this.m_current = BoostButton.GetNextActiveBoost(this.m_activeBoosts, this.m_current);
            if (this.m_current == null || this.m_current.Value == null)
            {
                break;
            }
            // A record with no boost entry gets no wait, and the loop moves straight on to the
            // next one.
            Boost data = BoostButton.GetBoostData(this.m_current.Value.Type);
            if (data != null)
            {
                this.StatusIcon.spriteName = string.Format("{0}_small", data.icon);
                if (this.RevealActiveBoost)
                {
                    this.RevealActiveBoost.Play(0f);
                }
                yield return new WaitForSeconds(this.ItemDelay);
            }
        }
        this.StatusIcon.enabled = false;
        this.Icon.enabled = true;
        yield break;
    }

    /// <summary>
    /// Keeps only active records that have a boost entry, and only the first record for each entry
    /// type. Two records whose types resolve to the same bundle therefore appear once. Null or
    /// empty input gives an empty list.
    /// </summary>
    private static LinkedList<PlayerData.ActiveBoostRecord> CreateQueue(List<PlayerData.ActiveBoostRecord> activeBoosts)
    {
        LinkedList<PlayerData.ActiveBoostRecord> linkedList = new LinkedList<PlayerData.ActiveBoostRecord>();
        if (activeBoosts != null && activeBoosts.Count > 0)
        {
            List<uint> list = new List<uint>();
            foreach (PlayerData.ActiveBoostRecord activeBoostRecord in activeBoosts)
            {
                if (BoostButton.IsActive(activeBoostRecord))
                {
                    Boost boostData = BoostButton.GetBoostData(activeBoostRecord.Type);
                    if (boostData != null)
                    {
                        if (!list.Contains(boostData.type))
                        {
                            list.Add(boostData.type);
                            linkedList.AddLast(activeBoostRecord);
                        }
                    }
                }
            }
        }
        return linkedList;
    }

    private static bool IsActive(PlayerData.ActiveBoostRecord boost)
    {
        // Expiry is strict: a record whose expires equals SyncClock.Current already counts as
        // inactive.
        return boost != null && boost.Type != BoostType.BT_NONE && SyncClock.Current < boost.expires;
    }

    private static void RemoveInvalidBoosts(LinkedList<PlayerData.ActiveBoostRecord> activeBoosts)
    {
        LinkedListNode<PlayerData.ActiveBoostRecord> linkedListNode = activeBoosts.First;
        while (linkedListNode != null)
        {
            // Next is read before Remove, because Remove detaches the node and clears its links.
            LinkedListNode<PlayerData.ActiveBoostRecord> next = linkedListNode.Next;
            if (!BoostButton.IsActive(linkedListNode.Value))
            {
                activeBoosts.Remove(linkedListNode);
            }
            linkedListNode = next;
        }
    }

    /// <summary>
    /// Walks forward from 'from', wrapping from the last node to First. It stops at the first
    /// active record, or after a full lap back to 'from'. If 'from' was pruned, its Next is null,
    /// so the walk restarts at First. Returns null for a null 'from', an empty list or no active
    /// record.
    /// </summary>
    private static LinkedListNode<PlayerData.ActiveBoostRecord> GetNextActiveBoost(LinkedList<PlayerData.ActiveBoostRecord> activeBoosts, LinkedListNode<PlayerData.ActiveBoostRecord> from)
    {
        if (from == null)
        {
            return null;
        }
        if (activeBoosts.Count == 0)
        {
            return null;
        }
        LinkedListNode<PlayerData.ActiveBoostRecord> linkedListNode = from;
        do
        {
            linkedListNode = ((linkedListNode.Next == null) ? activeBoosts.First : linkedListNode.Next);
        }
        while (linkedListNode != from && !BoostButton.IsActive(linkedListNode.Value));
        if (!BoostButton.IsActive(linkedListNode.Value))
        {
            return null;
        }
        return linkedListNode;
    }

    /// <summary>
    /// A bundle that contains the type wins over the boost of that exact type, so records covered
    /// by a bundle show the bundle's icon. Returns null if neither exists.
    /// </summary>
    private static Boost GetBoostData(BoostType type)
    {
        Boost bundle = GameManager.CoreData.Boosts.boosts.Find((Boost boost) => boost.IsBundle && boost.GetTypes().Contains(type));
        if (bundle != null)
        {
            return bundle;
        }
        return GameManager.CoreData.Boosts.boosts.Find((Boost boost) => boost.Type == type);
    }
}
