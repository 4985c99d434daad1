/*
 * Runs a tap-to-open reward chest as a state machine. Show moves to Start, which resets the window
 * and spawns the chest; when the spawn animation ends, the state becomes Tapping. Each press
 * shakes the chest until PressesToReveal presses move it to Reward. Reward opens the chest, plays
 * the payout tween, grants gems, gold and stone, holds, and moves to End, where a press goes back.
 * On disable, OnClaim subscribers are called if the reward was granted, then cleared.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RewardWindow : MonoBehaviour
{
    public GameObject Parent;
    public Camera Camera3D;
    public GameObject ChestParent;
    public GameObject ChestPrefab;
    public UITweenGroup RevealPayout;
    public UIResourceDisplay Payout;
    public GameObject FooterParent;
    public UILabel FooterLabel;

    public float HoldTime = 3f;
    public int PressesToReveal = 3;  // How many times to press the chest before revealing the reward

    private RewardData m_reward;
    private string m_reason;
    private RewardWindowState m_state;
    /// <summary>
    /// Counts presses since the last Start, which resets it to zero.
    /// </summary>
    private uint m_pressCount;
    /// <summary>
    /// Set only after the resources are added, so OnDisable can tell a granted reward from an
    /// interrupted one.
    /// </summary>
    private bool m_rewardGranted;

    private RewardChestController m_chestController;

    public event Action OnClaim;

    private void Awake()
    {
        // Spawn the chest (but don't start any animation)
        GameObject chest = (GameObject)Instantiate(ChestPrefab);
        // The chest is created once in Awake and reused by each later Show.
        m_chestController = chest.GetComponentInChildren<RewardChestController>();
        if(m_chestController == null) return;

        chest.transform.parent = ChestParent.transform;
        chest.transform.localPosition = Vector3.zero;
        chest.transform.localRotation = Quaternion.identity;
        chest.transform.localScale = Vector3.one;
    }

    private void OnEnable()
    {
        BackKeyController.PushNavigationCallback(Hide);
        Set3DCameraEnabled(true);
    }

    private void OnDisable()
    {
        // Stopping coroutines first means a RevealReward cut short before granting adds no
        // resources after the window closes.
        StopAllCoroutines();
        Set3DCameraEnabled(false);

        // Closing during HoldTime still claims, because the grant flag is already set; closing
        // before the grant does not.
        if(OnClaim != null && (State == RewardWindowState.End || m_rewardGranted))
        {
            OnClaim();
        }
        // Subscribers last for one showing, since they are dropped on every disable.
        OnClaim = null;
    }

    private void Update()
    {
        // Work around Unity bug where particles systems can switch off the 3D cameras
        // Periodically set the camera active to work around this
        if(!Camera3D.gameObject.activeSelf)
        {
            Camera3D.gameObject.SetActive(true);
        }
    }

    private void OnPressed()
    {
        if(State == RewardWindowState.Tapping)
        {
            m_pressCount++;
            m_chestController.PlayShake();
            Handheld.Vibrate();

            // Needs a PressesToReveal of at least 1. With the default 3, the third press reveals
            // the reward, and later presses are ignored because the state is no longer Tapping.
            if(m_pressCount == PressesToReveal)
            {
                State = RewardWindowState.Reward;
                AudioController.PostEvent(AudioController.Voice.ChestOpen, 1f);
            }
        }
        else if(State == RewardWindowState.End)
        {
            BackKeyController.GoBack();
        }
    }

    public void Show()
    {
        Parent.SetActive(true);
        State = RewardWindowState.Start;
    }

    public void Hide()
    {
        if(State != RewardWindowState.End)
        {
            BackKeyController.GoBack();
        }

        Parent.SetActive(false);
        // Returning to Init matters because the State setter only reacts to changes; the next
        // Show's switch to Start then fires OnStateChanged again.
        State = RewardWindowState.Init;
    }

    public void SetData(RewardData reward, string reason)
    {
        m_reward = reward;
        m_reason = reason;

        // Only the gem amount is shown, though gold and stone are granted as well.
        var payout = new Currency(reward.gems, ResourceMeter.Resource.Gems);
        Payout.SetResource(payout);
    }

    private void Set3DCameraEnabled(bool enabled)
    {
        if(Camera3D != null)
        {
            Camera3D.gameObject.SetActive(enabled);
        }
    }

    private RewardWindowState State
    {
        get
        {
            return m_state;
        }

        set
        {
            // Assigning the current state does nothing, so no state's setup runs twice in a row.
            if (m_state != value)
            {
                m_state = value;
                OnStateChanged(m_state);
            }
        }
    }

    private void OnStateChanged(RewardWindowState to)
    {
        switch(to)
        {
            case RewardWindowState.Start:
                // Resets the payout tween and the per-showing counters so that a repeated Show
                // starts fresh.
                RevealPayout.Reset();
                m_pressCount = 0;
                m_rewardGranted = false;
                FooterParent.SetActive(true);
                FooterLabel.text = StringTables.Ui["REWARD_WINDOW_PROMPT"];

                StartCoroutine(SpawnChest());
                break;

            case RewardWindowState.Tapping:
                // Handled in coroutine
                break;

            case RewardWindowState.Reward:
                FooterParent.SetActive(false);
                StartCoroutine(RevealReward());
                break;

            case RewardWindowState.End:
                FooterParent.SetActive(true);
                FooterLabel.text = StringTables.Ui["TAP_TO_CONTINUE"];
                break;
        }
    }

    private IEnumerator SpawnChest()
    {
        yield return StartCoroutine(m_chestController.PlaySpawn());
        State = RewardWindowState.Tapping;
    }

    private IEnumerator RevealReward()
    {
        yield return StartCoroutine(m_chestController.PlayOpen());

        RevealPayout.Play();
        // Resources are granted only after the payout tween has run its full duration.
        yield return new WaitForSeconds(RevealPayout.Duration);

        GameManager.CurrentPlayer.AddResource(ResourceMeter.Resource.Gems, m_reward.gems, m_reason);
        GameManager.CurrentPlayer.AddResource(ResourceMeter.Resource.Gold, m_reward.gold, m_reason);
        GameManager.CurrentPlayer.AddResource(ResourceMeter.Resource.Stone, m_reward.stone, m_reason);
        m_rewardGranted = true;

        yield return new WaitForSeconds(HoldTime);
        State = RewardWindowState.End;
    }

    private enum RewardWindowState
    {
        Init,
        Start,
        Tapping,
        Reward,
        End
    }
}
