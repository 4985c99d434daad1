/*
 * Lets the player choose how many idle imps to add to or remove from a building's bolstering, and
 * previews the gold cost and boost percentages before committing. m_deltaBolstering holds the
 * pending change and is reset to zero on each enable. Building must be set before the object is
 * enabled, because OnEnable reads its type and tier. The increment and decrement handlers bound
 * the change by free workers and by the length of the building's percent list; RefreshUI redraws
 * from the pending change, and OnBolsterClicked commits it through BuildManager, either directly
 * or after the resource purchase prompt.
 */
using UnityEngine;

/**
 * This is the logic for a single building's window
 */
public class BolsterWindow : MonoBehaviour
{
	// MEMBERS

	private const int c_MAX_BOLSTERING_IMPS = 2;

	[SerializeField] private UILabel m_availableImps = null;
	[SerializeField] private UILabel m_currentImps = null;
	[SerializeField] private GameObject m_decButton = null;
	[SerializeField] private GameObject m_incButton = null;
	[SerializeField] private UILabel m_goldCost = null;
	[SerializeField] private GameObject m_goldPrompt = null;
	[SerializeField] private GameObject m_removePrompt = null;
	[SerializeField] private UILabel m_primaryBoostLabel = null;
	[SerializeField] private UILabel m_primaryBoostAmount = null;
	[SerializeField] private UILabel m_secondaryBoostLabel = null;
	[SerializeField] private UILabel m_secondaryBoostAmount = null;
	[SerializeField] private GameObject m_primaryBoostAnchor = null;
	[SerializeField] private GameObject m_secondaryBoostAnchor = null;
	[SerializeField] private GameObject m_bolsterButtonAnchor = null;

	private Building m_building;
	/// <summary>
	/// Signed pending change: positive adds imps and negative removes them.
	/// </summary>
	private int m_deltaBolstering;
	/// <summary>
	/// Gold cost per added imp at the building's current tier, read in OnEnable.
	/// </summary>
	private uint m_bolsterCost;

	public Building Building
	{
		get
		{
			return m_building;
		}
		set
		{
			m_building = value;
		}
	}

	// METHODS
	private void OnEnable()
	{
		m_deltaBolstering = 0;
		m_bolsterCost = GameManager.CoreData.GetBuildingData( m_building.Type, m_building.Tier ).imp_bolster_gold_cost;
		RefreshUI();
	}
	
	private void OnDisable()
	{
	}	
	
	private void OnBackButtonClicked()
	{
		BackKeyController.GoBack( BackKeyController.BackKeyCallbackKey.NONE );
	}
	private void FinishBolster()
	{
		GameManager.BuildManager.BolsterBuilding( m_building, m_deltaBolstering );
		BuildUIController.CloseBolsterClicked();

		if( m_deltaBolstering > 0 )
		{
			CenterScreenMessage.QueueCenterMessage( StringTables.Ui[ "BOLSTER_CONFIRMATION_START", StringTables.Building[ "BUILDING_" + m_building.Type.ToUpper() ] ] );
		}
		else if( m_deltaBolstering < 0 )
		{
			// Removing exactly one imp uses the single message, even when that one is every imp on
			// the building.
			if( m_deltaBolstering == -1 )
			{
				CenterScreenMessage.QueueCenterMessage( StringTables.Ui[ "BOLSTER_CONFIRMATION_END_ONE", StringTables.Building[ "BUILDING_" + m_building.Type.ToUpper() ] ] );
			}
			else if( -m_deltaBolstering == m_building.BuildingData.num_bolstering_imps )
			{
				CenterScreenMessage.QueueCenterMessage( StringTables.Ui[ "BOLSTER_CONFIRMATION_END_ALL", StringTables.Building[ "BUILDING_" + m_building.Type.ToUpper() ] ] );
			}
			else
			{
				CenterScreenMessage.QueueCenterMessage( StringTables.Ui[ "BOLSTER_CONFIRMATION_END_MULTI", -m_deltaBolstering, StringTables.Building[ "BUILDING_" + m_building.Type.ToUpper() ] ] );
			}
		}		
	}
	private void OnBolsterClicked()
	{
		if( m_deltaBolstering == 0 )
		{
			return;
		}
		else if( m_deltaBolstering < 0 )
		{
			 // Removing imps costs nothing, so the gold checks are skipped.
			 FinishBolster();
			 return;
		}

		// For example, a cost of 500 per imp with a change of 2 gives 1000.
		int goldCost = (int)m_bolsterCost * m_deltaBolstering;
		
		// a cost above the gold capacity shows an error message
		if( GameManager.CurrentPlayer != null && goldCost > GameManager.CurrentPlayer.MaxGold )
		{
			CenterScreenMessage.QueueCenterMessage( StringTables.Ui[ "ERROR_NOT_ENOUGH_GOLD_CAPACITY" ], AudioController.VoiceError.LowGoldStorage );
			return;
		}

		// FinishBolster is passed as the prompt's callback; when the call returns false it is run
		// here directly instead.
		if( !DkUtil.NotifyPurchaseMoreResources( new Currency( (uint)( m_bolsterCost * m_deltaBolstering ), ResourceMeter.Resource.Gold ), FinishBolster ) )
		{
			FinishBolster();
		}
	}
	private void OnIncImps()
	{
		// Both checks look one step ahead. With 3 free workers and a change of 2, 3 - 2 - 1 = 0
		// still allows the step. The new total must also not exceed the number of entries in the
		// percent list, since each entry is the boost for one more imp.
		if( GameManager.JobManager.CountFreeWorkers - m_deltaBolstering - 1 >= 0 &&
			m_building.BuildingData.num_bolstering_imps + m_deltaBolstering + 1 <= m_building.TieredBuildingData.primary_imp_bolster_percents.Count )
		{
			m_deltaBolstering++;
			RefreshUI();
		}
	}
	private void OnDecImps()
	{
		// The resulting imp count on the building may not go below zero.
		if( m_building.BuildingData.num_bolstering_imps + m_deltaBolstering - 1 >= 0 )
		{
			m_deltaBolstering--;
			RefreshUI();
		}

	}

	private void RefreshUI()
	{
		if( m_deltaBolstering == 0 )
		{
			// With nothing pending, the commit button is hidden.
			m_bolsterButtonAnchor.SetActive( false );
		}
		else if( m_deltaBolstering > 0 )
		{
			int goldCost = (int)m_bolsterCost * m_deltaBolstering;
			m_goldCost.text = DkUtil.FormatAmountText( goldCost, false );

			if( GameManager.CurrentPlayer != null && goldCost > GameManager.CurrentPlayer.MaxGold )
			{
				// Red marks a cost the player's gold capacity cannot hold, the same test
				// OnBolsterClicked rejects.
				m_goldCost.color = Color.red;
			}
			else
			{
				m_goldCost.color = Color.white;
			}

			m_bolsterButtonAnchor.SetActive( true );
			m_goldPrompt.SetActive( true );
			m_removePrompt.SetActive( false );
		}
		else
		{
			m_bolsterButtonAnchor.SetActive( true );
			m_removePrompt.SetActive( true );
			m_goldPrompt.SetActive( false );
		}

		// Free workers are shown net of the pending change, and the building's count includes it.
		m_availableImps.text = string.Format( "{0}", GameManager.JobManager.CountFreeWorkers - m_deltaBolstering );
		m_currentImps.text = string.Format( "{0}", m_building.BuildingData.num_bolstering_imps + m_deltaBolstering );

		if( m_primaryBoostAnchor != null )
		{
			if( m_building.TieredBuildingData.primary_imp_bolster_type == BolsterType.BOLSTER_NONE )
			{
				m_primaryBoostAnchor.SetActive( false );
			}
			else
			{
				m_primaryBoostAnchor.SetActive( true );
			}
		}
		if( m_secondaryBoostAnchor != null )
		{
			if( m_building.TieredBuildingData.secondary_imp_bolster_type == BolsterType.BOLSTER_NONE )
			{
				m_secondaryBoostAnchor.SetActive( false );
			}
			else
			{
				m_secondaryBoostAnchor.SetActive( true );
			}
		}
		m_primaryBoostLabel.text = StringTables.Ui[ m_building.TieredBuildingData.primary_imp_bolster_type.ToString() + "_FLAVOR" ];
		m_secondaryBoostLabel.text = StringTables.Ui[ m_building.TieredBuildingData.secondary_imp_bolster_type.ToString() + "_FLAVOR" ];

		string primaryAmount = "0%";
		string primaryDifference = string.Empty;
		string secondaryAmount = "0%";
		string secondaryDifference = string.Empty;

		// The percent lists are indexed by imp count minus one, so with 2 imps the current boost
		// is entry 1; with 0 imps the default "0%" stays.
		int deltaIndex = m_building.BuildingData.num_bolstering_imps - 1;
		if( m_building.BuildingData.num_bolstering_imps > 0 )
		{
			primaryAmount = string.Format( "{0}%", m_building.TieredBuildingData.primary_imp_bolster_percents[ deltaIndex ] );
			secondaryAmount = string.Format( "{0}%", m_building.TieredBuildingData.secondary_imp_bolster_percents[ deltaIndex ] );
		}

		if( m_deltaBolstering != 0 )
		{
			int numBolsters = m_building.BuildingData.num_bolstering_imps + m_deltaBolstering;

			// A pending total of zero previews as 0% because there is no list entry for zero imps.
			if( numBolsters <= 0 )
			{
				// Negative boosts are not possible now, but they might happen in the future.  This will need to be updated
				// if that ever happens.
				primaryDifference = " ▶ 0%";
				secondaryDifference = " ▶ 0%";
			}
			else
			{
				primaryDifference = string.Format( " ▶ {0}%", m_building.TieredBuildingData.primary_imp_bolster_percents[ numBolsters - 1 ] );
				secondaryDifference = string.Format( " ▶ {0}%", m_building.TieredBuildingData.secondary_imp_bolster_percents[ numBolsters - 1 ] );
			}
		}
		else
		{
			// For now just clear out the difference text fields.  This may need to be updated if active bonuses are ever added.
			primaryDifference = string.Empty;
			secondaryDifference = string.Empty;
		}
		m_primaryBoostAmount.text = string.Format( "{0}{1}", primaryAmount, primaryDifference );
		m_secondaryBoostAmount.text = string.Format( "{0}{1}", secondaryAmount, secondaryDifference );
	}
}
