/*
 * Shows the info panel for one dig job: the tile name plus the rush, cancel and cancel-rush
 * buttons. SetJob moves the layout and job event subscriptions onto the new job, and Refresh
 * rebuilds the labels and button visibility. Rushing some jobs starts a countdown in m_rushTimer.
 * Update runs the countdown down and fills the slider, then accelerates the job when it runs out,
 * unless the cancel-rush button sets it back to zero first.
 */
using UnityEngine;

public class DigInfo : MonoBehaviour
{
	public UILabel Label;
	public UIGrid ButtonGrid;
	public GameObject RushButton;
	public GameObject CancelButton;
	public GameObject CancelRushButton;
	public GameObject RushTimer;
	public UISlider RushTimerSlider;
	public UILabel CostLabel;

	private Job m_job;
	/// <summary>
	/// Seconds left on the rush countdown; any value above zero means the countdown is showing.
	/// </summary>
	private float m_rushTimer;
	
	private void OnEnable()
	{
		RegisterForJobEvents(true);
	}
	
	private void OnDisable()
	{
		// Stopping the countdown here drops a pending rush rather than carrying it out.
		if (m_job != null && IsRushCancelTimerShowing)
		{
			StopRushCancelTimer();
		}

		RegisterForJobEvents(false);
	}
	
	private void Update()
	{
		RefreshRushCost();

		if (IsRushCancelTimerShowing)
		{
			m_rushTimer -= Time.deltaTime;
			
			// This is checked after the decrement, so only the frame that takes the timer to zero
			// or below calls Accelerate; later frames see the countdown as not showing.
			if (!IsRushCancelTimerShowing) // They waited; remove the floor instantly.
			{
				m_job.Accelerate();
			}
			else
			{
				// Fills the slider with the fraction of time left; with rush_timer_s at 5 and 2
				// seconds left, the slider reads 0.4.
				RushTimerSlider.sliderValue = m_rushTimer/GameManager.CoreData.rush_timer_s;
			}
		}
	}
	
	public void SetJob(Job job)
	{
		// A different job drops the old job's pending rush, while passing the same job again keeps
		// it.
		if (m_job != null && m_job != job && IsRushCancelTimerShowing)
		{
			StopRushCancelTimer();
		}
		
		// Handlers are removed while m_job still points to the old job, so they do not stay
		// attached to it.
		RegisterForJobEvents(false);
		
		m_job = job;
		
		RegisterForJobEvents(true);
		
		
		// The timer can be below zero after a countdown expires, so it is set back to exactly
		// zero.
		if (!IsRushCancelTimerShowing)
		{
			m_rushTimer = 0.0f;
		}
		
		Refresh();
	}
	
	private void OnRushClicked()
	{
		if (GameManager.CurrentPlayer == null)
		{
			return;
		}

		// If the job can be rushed, queue a gem transaction.
		if (m_job.RushGems() <= GameManager.CurrentPlayer.gems)
		{
			// DkUtil decides from the gem cost whether the player gets a countdown to back out;
			// otherwise the job is accelerated at once.
			if (DkUtil.ShouldShowRushCancelTimer(m_job.RushGems()))
			{
				StartRushCancelTimer();
			}
			else
			{
				m_job.Accelerate();
			}
		}
		// Otherwise, prompt for more gems.
		else
		{
			DialogWindow.ShowGemsPrompt(); 
		}
	}
	
	private void OnCancelClicked()
	{
		if (GameManager.DigController == null)
		{
			return;
		}
		
		// The dig controller is told to cancel at the job's position before the job itself is
		// cancelled.
		GameManager.DigController.CancelDig(m_job.Position);
		m_job.Cancel();
	}

	private void OnCancelRushClicked()
	{
		StopRushCancelTimer();
	}
	
	private void m_job_OnJobStarted()
	{
		Refresh();
	}
	
	private void RegisterForJobEvents(bool register)
	{
		if (GameManager.Layout == null)
		{
			return;
		}

		if (m_job == null)
		{
			return;
		}
		
		if (register)
		{
			// Both the layout and job events are registered, and nothing is registered when either
			// the layout or the job is null.
			GameManager.Layout.CubeStateChanged += OnCubeStateChanged;
			m_job.OnJobEndDelegate += Refresh;
			m_job.OnJobStartDelegate += Refresh;
		}
		else
		{
			GameManager.Layout.CubeStateChanged -= OnCubeStateChanged;
			m_job.OnJobEndDelegate -= Refresh;
			m_job.OnJobStartDelegate -= Refresh;
		}
	}
	
	private bool IsRushCancelTimerShowing
	{
		get { return m_rushTimer > 0.0f; }
	}
	
	private void StartRushCancelTimer()
	{
		m_rushTimer = GameManager.CoreData.rush_timer_s;
		Refresh();
	}
	
	private void StopRushCancelTimer()
	{
		m_rushTimer = 0.0f;
		Refresh();
	}
	
	private void Refresh()
	{
		if (GameManager.Layout == null || GameManager.DigController == null)
		{
			return;
		}

		if (m_job == null)
		{
			gameObject.SetActive(false);
		}
		else
		{
			string message = StringTables.Ui.GetValue(GameManager.Layout[m_job.Position].TileType.ToString());
			
			if (IsRushCancelTimerShowing)
			{
				RushTimer.SetActive(true);
				CancelRushButton.SetActive(true);
				CancelButton.SetActive(false);
				RushButton.SetActive(false);
				
				message += System.Environment.NewLine;
			}
			else
			{
				CancelButton.SetActive(GameManager.DigController.CanCancelDig(m_job.Position));
				// Rush is offered only when the job runs longer than the countdown; with
				// rush_timer_s at 5, that means jobs longer than 5000 ms.
				RushButton.SetActive(m_job.JobLengthMS > (GameManager.CoreData.rush_timer_s * 1000f));
				CancelRushButton.SetActive(false);
				RushTimer.SetActive(false);

				UpdateRushCostLabel();
			}

			Label.text = message;
	
			RepositionButtons();
		}
	}
	
	private void RefreshRushCost()
	{
		if (m_job != null)
		{
			UpdateRushCostLabel();
		}
	}
	
	private void RepositionButtons()
	{
		Transform gridTransform = ButtonGrid.transform;
		Vector3 localPosition = gridTransform.localPosition;
		
		ButtonGrid.Reposition();
		
		if (gridTransform.childCount > 0)
		{
			// Center the buttons.
			int numActiveButtons = 0;
			foreach (Transform button in gridTransform)
			{
				if(button.gameObject.activeSelf)
					numActiveButtons++;
			}
			// Counts only active buttons, then shifts the grid left by half their total span; 3
			// active buttons with a cellWidth of 100 give x = -100.
			localPosition.x = -((float)(numActiveButtons-1)*ButtonGrid.cellWidth*0.5f);
		}
		
		gridTransform.localPosition = localPosition;

		// Move the toasts down.
		BuildUIController.RepositionDigInfo();
	}
	
	private void OnCubeStateChanged(DungeonCube cube)
	{
		Refresh();
	}

	private void UpdateRushCostLabel()
	{
		CostLabel.text = StringTables.Ui["GENERIC_NUMBER_FORMAT", m_job.RushGems()];
	}
}
