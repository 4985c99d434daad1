using System;
using UnityEngine;

/// <summary>
/// Controls the fast forward button and its animations.
/// </summary>
public class FastForwardButton : MonoBehaviour
{
    //sets reference to the button that we are going to make animate - we want this function to be a global one since it will always be used on the same button
    public GameObject FFButton;
    public UILabel SpeedLabel;

    bool FFWDisOn = false;

    uint m_currentSpeedIndex = 0;
    /// <summary>
    /// Speeds the button cycles through; index 0 must be 1x, because picking 1 ends the
    /// fast-forward time scale.
    /// </summary>
    readonly uint[] m_speeds = new uint[]
    {
        1,
        4
    };

    float m_lastTimeScale = 0;

    void Start()
    {
    }

    /// <summary>
    /// Update is used to set FFW on and off based on whether or not it is allowed to do so.
    /// </summary>
    void Update()
    {
        if(FFButton != null)
        {
            FFButton.SetActive(AllowFastForward());
        }

        // The index is re-derived from the actual time scale, so the label stays right even when
        // another source changes Time.timeScale.
        if (m_lastTimeScale != Time.timeScale)
        {
            OnTimeScaleChange();
            m_lastTimeScale = Time.timeScale;
        }
    }

    void OnDisable()
    {
        // The fast-forward time scale must not outlive the button.
        TimeScaleManager.EndTimeScale(TimeScaleSource.FastForward);
        if (FFWDisOn)
        {
            AudioController.PostEvent(AudioController.Ui.FastForwardOff);
            AudioController.PostEvent(AudioController.Global.FastForwardOff);
            FFWDisOn = false;
        }
    }

    /// <summary>
    /// Enable TimeScaleManager to speed up simulation time
    /// </summary>
    void OnFFClicked()
    {
        if (!AllowFastForward())
            return;

        //in replays, switch on the fast forward audio
        if (DkUtil.IsCurrentGameState<PvpReplayState>() && FFWDisOn == false)
        {
            AudioController.PostEvent(AudioController.Ui.FastForwardOn);
            AudioController.PostEvent(AudioController.Global.FastForwardOn);
            FFWDisOn = true;
        }

        var newIndex = m_currentSpeedIndex + 1;

        // Wraps round, so the button alternates between 1x and 4x.
        if (newIndex >= m_speeds.Length)
        {
            newIndex = 0;
        }

        var newSpeed = m_speeds[newIndex];

        if (newSpeed == 1)
        {
            TimeScaleManager.EndTimeScale(TimeScaleSource.FastForward);
            //in replays, switch off the fast forward audio
            if (DkUtil.IsCurrentGameState<PvpReplayState>() && FFWDisOn) 
            {
                AudioController.PostEvent(AudioController.Ui.FastForwardOff);
                AudioController.PostEvent(AudioController.Global.FastForwardOff);
                FFWDisOn = false;
            }
        }
        else
        {
            TimeScaleManager.StartTimeScale(TimeScaleSource.FastForward, newSpeed);
        }
    }

    void OnTimeScaleChange()
    {
        m_currentSpeedIndex = 0;
        // A time scale of 1 or less counts as 1x; a scale not in the list also falls back to index
        // 0.
        var index = Math.Max(1, Mathf.RoundToInt(Time.timeScale));

        for (int i = 0; i < m_speeds.Length; i++)
        {
            if (m_speeds[i] == index)
            {
                m_currentSpeedIndex = (uint)i;
                break;
            }
        }

        if (SpeedLabel != null)
        {
            SpeedLabel.text = string.Format("{0}x", m_speeds[m_currentSpeedIndex]);
        }
    }

    bool AllowFastForward()
    {
        //is always allowed in replays
        if (DkUtil.IsCurrentGameState<PvpReplayState>())
        {
            return true;
        }

        // not allowed while a spell is active
        if (GameManager.Spellbook != null && GameManager.Spellbook.ActiveSpell != null)
        {
            return false;
        }

        return true;
    }
}
