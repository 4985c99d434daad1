/*
 * Each frame, while a player exists and the offer HUD is enabled, sets the attached label to the
 * offer's title string from the UI string table.
 */
using UnityEngine;

/// <sumary>
/// SpenderConversionOfferTimer
/// </sumary>
[RequireComponent(typeof(UILabel))]
public class SpenderConversionOfferTimer : MonoBehaviour 
{
	public bool UseWords;

    private UILabel m_label;

	private void Awake()
	{
		m_label = GetComponent<UILabel>();
	}

	private void Update()
	{
		if ((GameManager.CurrentPlayer == null) || !SpenderConversionOfferController.EnableOfferUI)
        {
			return;
        }

		UpdateLabel();
	}
	
	private void UpdateLabel()
	{
		m_label.text = StringTables.Ui["NEW_USER_CONVERSION_BUNDLE_TITLE"];
	}
}
