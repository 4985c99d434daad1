/*
 * Shows a building's level above it while the building is in dynamic display mode, keeping it on
 * screen for a minimum time. Assigning Building subscribes to that building's
 * BuildingMeshController.DisplayModeChanged. The handler moves a Hidden/Shown/WaitingToHide state,
 * and the state's setter starts the intro scale tween or the outro alpha tween. Update advances
 * the shown timer and completes a delayed hide, and OutroFinished disables the panel once the
 * outro ends.
 */
using UnityEngine;
using System;

[RequireComponent(typeof(FloatingUIController))]
public class LevelIndicatorController : MonoBehaviour
{
    public UILabel LevelLabel;
    public float MinDisplayTime;

    private enum DisplayState
    {
        Hidden,
        Shown,
        /// <summary>
        /// Used when MinDisplayTime has not yet elapsed; the hide is held back until Update sees
        /// the timer reach it.
        /// </summary>
        WaitingToHide
    }
    
    private Building m_building = null;
    private DisplayState m_state = DisplayState.Hidden;
    private float m_shownTimer = 0.0f;

    private UIPanel m_uiPanel;
    private TweenScale m_introTween;
    private TweenAlpha m_outroTween;

    #region Interface
    
    public Building Building
    {
        set
        {
            // Unsubscribing from the previous building first means reassignment leaves only one
            // subscription. The value must not be null, since its Type and Tier are read below.
            RegisterForEvents(register: false);
            m_building = value;
            RegisterForEvents(register: true);

            LevelLabel.text = DkUtil.NumericTier(m_building.Type, m_building.Tier).ToString();
        }
    }

    void Awake()
    {
        // UIPanel, TweenScale and TweenAlpha must be on the same object; the panel starts disabled
        // so nothing shows until the first Shown.
        m_uiPanel = GetComponent<UIPanel>();
        m_introTween = GetComponent<TweenScale>();
        m_outroTween = GetComponent<TweenAlpha>();

        m_uiPanel.enabled = false;
        m_introTween.Reset();
        m_outroTween.Reset();

        PanelManager.AddToPanel(gameObject, PanelManager.Panel.Popup);
    }

    void Update()
    {
        // enforce minimum show time
        if (m_state == DisplayState.Shown || m_state == DisplayState.WaitingToHide)
        {
            m_shownTimer += Time.deltaTime;
        }
        if (m_state == DisplayState.WaitingToHide && m_shownTimer >= MinDisplayTime)
        {
            // For example, with MinDisplayTime 2 and the mode changing away after 0.5 s, the timer
            // keeps running and the hide starts at 2 s.
            State = DisplayState.Hidden;
        }
    }

    void OnDestroy()
    {
        RegisterForEvents(register: false);
    }

    // called by outro animation event
    public void OutroFinished()
    {
        // Ignored if the indicator was shown again during the outro.
        if (m_state == DisplayState.Hidden)
        {
            m_uiPanel.enabled = false;
        }
    }

    #endregion // Interface

    #region Private

    private DisplayState State
    {
        get { return m_state; }
        set
        {
            if (value == DisplayState.Shown)
            {
                // This runs before the equality check, so a repeated Shown restarts the timer even
                // though no tween is restarted.
                m_shownTimer = 0.0f;
            }
            if (m_state != value)
            {
                switch (value)
                {
                case DisplayState.Hidden:
                    // Snaps the intro to its end so the outro fades from full scale.
                    m_introTween.Sample(1.0f, true);
                    m_introTween.enabled = false;

                    m_outroTween.Reset();
                    m_outroTween.enabled = true;
                    break;
                case DisplayState.Shown:
                    // HACK: only show if previously hidden - the intro/outro
                    // animations get whacky if called multiple times in succession
                    if (m_state == DisplayState.Hidden)
                    {
                        m_uiPanel.enabled = true;

                        m_outroTween.Reset();
                        m_outroTween.enabled = false;

                        m_introTween.Reset();
                        m_introTween.enabled = true;
                    }
                    break;
                case DisplayState.WaitingToHide:
                    // Keeps the current visuals; Update finishes the hide.
                    break;
                }
                m_state = value;
            }
        }
    }

    private void RegisterForEvents(bool register)
    {
        if (m_building != null && m_building.BuildingMeshController != null)
        {
            if (register)
            {
                m_building.BuildingMeshController.DisplayModeChanged += DisplayModeChanged;
            }
            else
            {
                m_building.BuildingMeshController.DisplayModeChanged -= DisplayModeChanged;
            }
        }
    }

    private void DisplayModeChanged(BuildingMeshController.DisplayMode displayMode)
    {
        if (displayMode == BuildingMeshController.DisplayMode.DYNAMIC)
        {
            State = DisplayState.Shown;
        }
        else if (m_state == DisplayState.Shown)
        {
            if (m_shownTimer < MinDisplayTime)
            {
                State = DisplayState.WaitingToHide;
            }
            else
            {
                State = DisplayState.Hidden;
            }
        }
    }

    #endregion // Private
}
