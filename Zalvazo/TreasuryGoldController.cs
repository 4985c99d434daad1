using UnityEngine;

public class TreasuryGoldController : MonoBehaviour
{
	public int NumStates = 3;
	
	Animation m_animation;
	
	uint m_currentGold;
	uint m_maxGold;
	int m_currentState;
	int m_desiredState;
	
	// Use this for initialization
	void Start ()
	{
		m_animation = GetComponentInChildren<Animation>();
		
		GameManager.CurrentPlayer.GoldChanged += GoldChanged;
		GameManager.CurrentPlayer.MaxGoldChanged += MaxGoldChanged;
		
		m_currentGold = GameManager.CurrentPlayer.gold;
		m_maxGold = GameManager.CurrentPlayer.MaxGold;
		
		UpdateState();
		
		// No animation, just set mesh visibility
		m_currentState = m_desiredState;
		if (m_currentState == 0)
		{
			m_animation.Play("stage00_null_01");
		}
		else
		{
			m_animation.Play( string.Format("stage{0:00}_grow_01", m_currentState) );
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Steps one state at a time and waits for the current clip to finish, so a big change in
		// gold plays each grow or shrink in turn.
		if (m_currentState != m_desiredState && !m_animation.isPlaying)
		{
			int stateChange = System.Math.Sign(m_desiredState - m_currentState);
			m_currentState += stateChange;
			
			if (stateChange < 0)
			{
				// Go down a state (new state is lower than old state)
				m_animation.Play( string.Format("stage{0:00}_shrink_01", NumStates - m_currentState) );
			}
			else
			{
				// Go up a state (new state is higher than old state)
				m_animation.Play( string.Format("stage{0:00}_grow_01", m_currentState) );
			}
		}
	}
	
	public void OnDestroy ()
	{
		if( GameManager.CurrentPlayer != null )
		{
			GameManager.CurrentPlayer.GoldChanged -= GoldChanged;
			GameManager.CurrentPlayer.MaxGoldChanged -= MaxGoldChanged;
		}
	}
	
	void GoldChanged ( uint value )
	{
		m_currentGold = value;
		UpdateState();
	}
	
	void MaxGoldChanged ( uint value )
	{
		m_maxGold = value;
		UpdateState();
	}
	
	void UpdateState ()
	{
		// If m_maxGold is 0 the ratio is infinite or NaN, so the state below is not a usable
		// value.
		float ratio = (float)m_currentGold / (float)m_maxGold;
		
		// The ratio is split into NumStates + 1 bands, and a full treasury is clamped to the top
		// band. With NumStates 3 and 600 of 1000 gold, 0.6 * 4 = 2.4 gives state 2.
		m_desiredState = (int)(ratio * (NumStates + 1));
		
		if (m_desiredState > NumStates) {
			m_desiredState = NumStates;
		}
	}
}
