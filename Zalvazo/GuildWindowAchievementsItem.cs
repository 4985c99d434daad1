/*
 * One row of the guild achievements list. SetData fills in the progress bar, completion tints,
 * name, objective and icon from a GuildAchievementEntry. The layout code sizes the row through
 * ContainerWidth and reads its Height.
 */
using UnityEngine;

public class GuildWindowAchievementsItem : MonoBehaviour {
	
	public UISprite Background;
	public UILabel NameLabel;
	public UILabel ObjectiveLabel;
	public UILabel ProgressLabel;
	public UISlider ProgressSlider;
	public UISprite SliderForeground;
	public UISprite Icon;
	public UISprite CompletedCheckIcon;
	public Color IncompleteBarTint;
	public Color CompleteBarTint;
	public Color IncompleteBackgroundTint;
	public Color CompleteBackgroundTint;
	/// <summary>
	/// Hidden in Awake and never shown again by this class.
	/// </summary>
	public GameObject QAUnlockButton;

	/// <summary>
	/// Subtracted from the background width to get each label's line width.
	/// </summary>
	public float NameLabelWidthOffset = 220f;
	public float ObjectLabelWidthOffset = 200f;
	
	public float ContainerWidth {
		
		// Example: value 600 with the background at x 20 gives a width scale of 580, a name line
		// width of 360 and an objective line width of 380.
		set {
			Transform b = Background.transform;
			b.localScale = new Vector3(value - b.localPosition.x, b.localScale.y, b.localScale.z);
			
			NameLabel.lineWidth = (int)(b.localScale.x - NameLabelWidthOffset);
			ObjectiveLabel.lineWidth = (int)(b.localScale.x - ObjectLabelWidthOffset);
		}
	}
	
	public float Height {
		
		// The row height is the background's y scale.
		get { return Background.transform.localScale.y; }
	}

	public void Awake()
	{
		QAUnlockButton.SetActive(false);
	}

	public void SetData(GuildWindowAchievementsView.GuildAchievementEntry data) {
		
		SetProgress(data);
		SetCompleted(data);
		SetName(data);
		SetObjective(data);
		SetIcon(data);
	}
	
	private void SetProgress(GuildWindowAchievementsView.GuildAchievementEntry data) {
		
		// only display progress if it's progressive
		bool showProgress = data.maxProgress > 1;
		var goProgressSlider = ProgressSlider.gameObject;
		
		goProgressSlider.SetActive(showProgress);
		
		if (showProgress) {
			if (ProgressLabel != null) {
                ProgressLabel.text = StringTables.Ui["GENERIC_METER_FORMAT", data.progress, data.maxProgress];
			}
			
			if (ProgressSlider != null) {
				ProgressSlider.sliderValue = (float)data.progress / (float)data.maxProgress;
			}
		}
	}
	
	private void SetCompleted(GuildWindowAchievementsView.GuildAchievementEntry data) {
		
		if (SliderForeground != null) {
			SliderForeground.color = data.Complete ? CompleteBarTint : IncompleteBarTint;
		}
		
		if (Background != null) {
			Background.color = data.Complete ? CompleteBackgroundTint : IncompleteBackgroundTint;
		}
		
		if (Icon != null) {
			// Incomplete achievements show the icon in grayscale.
			Icon.grayscale = data.Complete ? false : true;
		}
		
		if (CompletedCheckIcon != null) {
			CompletedCheckIcon.gameObject.SetActive(data.Complete);
		}
	}
	
	private void SetName(GuildWindowAchievementsView.GuildAchievementEntry data) {
		
		if (NameLabel != null) {
			NameLabel.multiLine = false;
			NameLabel.shrinkToFit = true;
            // The string key is built from the achievement key, uppercased: key "abc" looks up
            // "ACHIEVEMENT_ABC".
            NameLabel.text = StringTables.Achievement["ACHIEVEMENT_" + data.achievement.key.ToUpper()];
		}
	}
	
	private void SetObjective(GuildWindowAchievementsView.GuildAchievementEntry data) {
		
		if (ObjectiveLabel == null)
			return;
		
		ObjectiveLabel.multiLine = false;
		ObjectiveLabel.shrinkToFit = true;
		// Single line, shrunk to fit the width that ContainerWidth set.
		ObjectiveLabel.text = DkUtil.GetAchievementText(data);
	}
	
	private void SetIcon(GuildWindowAchievementsView.GuildAchievementEntry data) {
		
		// Unlike the other setters, there is no null check on Icon here.
		Icon.spriteName = data.achievement.icon;
	}
}
