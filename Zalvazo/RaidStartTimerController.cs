/*
 * Runs the pre-raid countdown and starts combat when it reaches zero. Start subscribes to combat
 * start and end, picks the countdown length from replay state, tutorial and combat type, and sets
 * the attack or defense label and voice line. Each frame Update feeds the HUD timer, shows the
 * large numeric countdown once time left drops to m_countdownLengthS, scales it and ticks a sound
 * each second. At zero it hides itself and calls StartCombat; a combat start or end event, or an
 * ending combat manager, also hides it and deactivates this object.
 */
using dkprotocol;
using UnityEngine;

public class RaidStartTimerController : MonoBehaviour
{
    private const float c_labelScreenFillPercent = 0.8f;

	public int m_replayCountdownLengthS = 0; //in seconds
	public int m_countdownLengthS = 0; //in seconds
	public int m_attackPrepLengthS = 0; //in seconds
	public int m_defendPrepLengthS = 0; //in seconds
	public int m_startingLabelSize = 0;
	public int m_endingLabelSize = 0;

	public bool audioCountStarted = false;

    public UILabel m_countdownLabel;
    public UILabel m_startLabel;
    public UILabel m_hudTimerLabel;

    private float   m_timeUntilCombatStartS;
    private bool    m_showTimer = true;
    private string  m_startingVO = string.Empty;

    private void Start()
    {
        GameManager.CombatManager.OnCombatStart += CombatManager_OnCombatStart;
        GameManager.CombatManager.OnCombatEnd += CombatManager_OnCombatEnd;

        m_countdownLabel.gameObject.SetActive(false);
        m_startLabel.gameObject.SetActive(false);

        // Wraps the start label at 80% of the screen width.
        m_startLabel.lineWidth = (int)(Screen.width * c_labelScreenFillPercent);
        if(MonoSingleton<TutorialController>.Instance.ScoutingTutorialDungeon)
        {
            // With zero time the first Update shows the countdown and, if the combat manager and
            // player exist, starts combat at once.
            m_timeUntilCombatStartS = 0;
        }
        else if(GameManager.CombatType == CombatType.PVP_RAID ||
			GameManager.CombatType == CombatType.PVE_ATTACK ||
			GameManager.IsCombatTypeTest() ||
			GameManager.CombatType == CombatType.PVE_CHALLENGE)
        {
            // Replays use their own length, whatever the attack type.
            if(DkUtil.IsCurrentGameState<PvpReplayState>())
            {
                m_timeUntilCombatStartS = m_replayCountdownLengthS;
            }
            else
            {
                if(DkUtil.InMainTutorial)
                {
                    // In the main tutorial an attack waits for the defend prep length instead of
                    // the attack prep length.
                    m_timeUntilCombatStartS = m_defendPrepLengthS;    
                }
                else
                {
                    m_timeUntilCombatStartS = m_attackPrepLengthS;
                }
            }

            m_startLabel.text = StringTables.Ui["ATTACK_RAID_START_TIMER_LABEL"];
            m_startingVO = AudioController.Voice.AttackLabel;
        }
        else
        {
            if (DkUtil.IsCurrentGameState<PvpReplayState>())
            {
                m_timeUntilCombatStartS = m_replayCountdownLengthS;
            }
            else
            {
                m_timeUntilCombatStartS = m_defendPrepLengthS;
            }

            m_startLabel.text = StringTables.Ui["DEFENSE_RAID_START_TIMER_LABEL"];
            m_startingVO = AudioController.Voice.DefendLabel;
        }
    }

    private void UpdateBeginningTimer()
    {
        // Adds one second before converting to milliseconds: 2.3 s left sends 3300 ms.
        RaidUIController.UpdateTimerLabel( (long)((m_timeUntilCombatStartS + 1) * 1000));
    }

    private void Update()
    {
        if(!m_showTimer)
        {
            return;
        }

        // The countdown label doubles as a state flag: while it is inactive the timer is still in
        // the longer phase before the numeric countdown.
        if(!m_countdownLabel.gameObject.activeSelf)
        {
            UpdateBeginningTimer();

			if( m_timeUntilCombatStartS <= m_countdownLengthS)
			{
				// Truncating and adding one shows the ceiling: 2.4 s left displays 3.
				m_countdownLabel.text = ((int)m_timeUntilCombatStartS + 1).ToString();
				m_countdownLabel.gameObject.SetActive(true);
				m_startLabel.gameObject.SetActive(true);
				AudioController.PostEvent( m_startingVO, 0.75f );
			}
        }
        else if(m_timeUntilCombatStartS >= 0)
        {
            //update the beginning timer
            UpdateBeginningTimer();

			//adjust the size of the label linearly to exact second
			float fontSizeIncrement = ( m_timeUntilCombatStartS - (int)m_timeUntilCombatStartS ) * ( m_endingLabelSize - m_startingLabelSize);
			fontSizeIncrement += m_startingLabelSize;
			m_countdownLabel.transform.localScale = new Vector3(fontSizeIncrement, fontSizeIncrement, 1);
	
	        m_countdownLabel.text = ((int)m_timeUntilCombatStartS + 1).ToString();

			if ( !audioCountStarted )
			{
				AudioController.PostEvent( AudioController.Ui.TimeStart );
				audioCountStarted = true;
			}

			// Ticks when this frame's decrement crosses a whole second: from 3.02 with a 0.05
			// delta, 2.97 truncates to 2 instead of 3.
			if ( (int)(m_timeUntilCombatStartS - Time.deltaTime) != (int)(m_timeUntilCombatStartS) )
			{
				AudioController.PostEvent( AudioController.Ui.TimeCount);
			}
        }

        if(MonoSingleton<TurnController>.Instance != null &&
            !MonoSingleton<TurnController>.Instance.Paused &&
           m_timeUntilCombatStartS <= 0)
        {
            HideTimer();
        }

		//do not start combat while the combat manager is ending
		if ( GameManager.CombatManager != null && GameManager.CombatManager.IsEnding )
		{
			HideTimer();
		}
        else if(m_timeUntilCombatStartS <= 0 && GameManager.CombatManager != null && GameManager.CurrentPlayer != null)
        {
            HideTimer();
            GameManager.CombatManager.StartCombat(CombatManager.CombatStartReason.TIME);


        	// The finish sound is skipped when num_imps is exactly 1.
        	if(GameManager.CurrentPlayer.num_imps != 1)
            {
                AudioController.PostEvent(AudioController.Ui.TimeFinish);
            }

        }
        else
        {
            // Time counts down only on frames where neither the ending branch nor the start branch
            // ran.
            m_timeUntilCombatStartS -= Time.deltaTime;
        }
    }

    private void OnDestroy()
    {
		// Unsubscribes only while a combat manager still exists.
		if ( GameManager.CombatManager != null )
		{
	        GameManager.CombatManager.OnCombatStart -= CombatManager_OnCombatStart;
			GameManager.CombatManager.OnCombatEnd -= CombatManager_OnCombatEnd;
		}
    }

    private void HideTimer()
    {
        m_showTimer = false;
        m_countdownLabel.gameObject.SetActive(false);
        m_startLabel.gameObject.SetActive(false);
        // Deactivating the object also stops further Update calls.
        base.gameObject.SetActive(false);
    }

    private void CombatManager_OnCombatStart()
    {
        HideTimer();
    }

    private void CombatManager_OnCombatEnd()
    {
        HideTimer();
    }
}
