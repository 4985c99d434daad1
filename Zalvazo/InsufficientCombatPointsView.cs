/*
 * Fills an insufficient combat points dialog. SetData writes the formatted amount and premium text
 * built from the core post-combat boost. CorrectUI makes that text shrink to fit for Japanese.
 */
using UnityEngine;

public class InsufficientCombatPointsView : MonoBehaviour
{
	//instance properties publicly exposed for the sake of inspector
	public UILabel CombatPointsLabel;
	public UILabel PremiumDescriptionLabel;
	
	//instance methods
	public void SetData(uint combatPoints)
	{
		CombatPointsLabel.text = DkUtil.FormatAmountText(combatPoints);
		PremiumDescriptionLabel.text = StringTables.Ui.GetValue("DIALOG_INSUFFICIENT_COMBAT_POINTS_PREMIUM", DkUtil.GetBoostDisplayValue(BoostBonusIcon.CombatPoints, GameManager.CoreData.post_combat_premium_boost_id)); 
		
	}
	
	public void CorrectUI()
	{
		if (StringTables.LanguageCode == "ja")
			PremiumDescriptionLabel.shrinkToFit = true;
	}
}
