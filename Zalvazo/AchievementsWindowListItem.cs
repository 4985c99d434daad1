/*
 * Displays one achievement row from an AchievementEntry passed to SetData. It sets the progress
 * bar, claim button, check icon, tints, texts, gem reward, icon and badge, and stores the
 * achievement key for the claim button. The window sets ContainerWidth after SetData; it stretches
 * the background and refits the labels and reward position to that width. Height reports the row
 * height the window uses for spacing.
 */
using UnityEngine;
using System;
using Object=UnityEngine.Object;

public class AchievementsWindowListItem : MonoBehaviour {
	public UISprite Background;
	public UILabel NameLabel;
	public UILabel ObjectiveLabel;
	public UILabel ProgressLabel;
	public UISlider ProgressSlider;
	public GameObject ClaimButtonAnchor;
	public UISprite SliderForeground;
	public GameObject Badge;
	public GameObject RewardParent;
	public UILabel RewardValue;
	public UISprite Icon;
	public UISprite ClaimedCheckIcon;

	public Color IncompleteBarTint;
	public Color CompleteBarTint;
	public Color IncompleteBackgroundTint;
	public Color CompleteBackgroundTint;

	/// <summary>
	/// The name and objective label line widths are the background width minus these offsets.
	/// </summary>
	public float NameLabelWidthOffset = 220;
	public float ObjectLabelWidthOffset = 200;
	
	private string m_achievementKey;

	//used to auto-calculate the width :P
	public float ContainerWidth {
		set {
			Transform bgTransform = Background.transform;		
			// For example, a value of 600 with the background at x 20 gives a background width of
			// 580. That yields a name width of 360, an objective width of 380 and a reward x of
			// 540.
			bgTransform.localScale = new Vector3(value - bgTransform.localPosition.x, bgTransform.localScale.y, bgTransform.localScale.z);
			
			NameLabel.lineWidth = (int)(bgTransform.localScale.x - NameLabelWidthOffset);
			ObjectiveLabel.lineWidth = (int)(bgTransform.localScale.x - ObjectLabelWidthOffset);
			
			Vector3 rewardPos = RewardParent.transform.localPosition;
			rewardPos.x = bgTransform.localPosition.x + bgTransform.localScale.x - 60.0f; //magic number!
			RewardParent.transform.localPosition = rewardPos;
		}
	}

	/// <summary>
	/// The background's vertical scale serves as the row height.
	/// </summary>
	public float Height { get { return Background.transform.localScale.y; } }

	public void SetData(AchievementsWindow.AchievementEntry data) {
		SetProgress(data);
		SetClaimable(data);
		SetCompleted(data);
		SetName(data);
		SetObjective(data);
		SetRewards(data);
		SetIcon(data);
		SetBadge(data);
		// Kept for the claim button. Until SetData runs the key is null, so clicks do nothing.
		m_achievementKey = data.achievement.key;
	}

	private void ClaimButtonClicked() {
		if (m_achievementKey != null && GameManager.CurrentPlayer != null) {
			// Claims through the current player and plays the gem sound.
			GameManager.CurrentPlayer.ClaimAchievement(m_achievementKey);
          	AudioController.PostEvent(AudioController.Ui.EarnGems);
        }
	}
	
	private void SetProgress(AchievementsWindow.AchievementEntry data) {
		//Progress
        if (data.claimable)
        {
        	// A claimable row hides the slider completely and shows the claim button instead.
        	ProgressSlider.gameObject.SetActive(false);
        }
        else {
        	// The slider always shows when some ranks are hidden. Otherwise it shows only when
        	// maxProgress exceeds 1.
        	bool showSlider = data.achievement.NumVisibleRanks != data.achievement.ranks.Count;
        	if (! showSlider) {
	            showSlider = data.maxProgress > 1;
				// For a building-upgrade achievement whose param1 type is claimable and whose
				// progress is 0, more than 2 steps must also remain. So maxProgress 2 hides the
				// slider and maxProgress 3 shows it.
				bool hasBuildingLimitedAchievementClaimable = (data.achievement.type == AchievementEvent.AE_BUILDING_UPGRADE_BY_BUILDING && DkUtil.IsTypeClaimable(data.achievement.param1));
				bool hasNotStartedUpgrade = (data.progress == 0);
	            if (showSlider && hasBuildingLimitedAchievementClaimable && hasNotStartedUpgrade)
	            {
	                showSlider = (data.maxProgress - data.progress) > 2;
	            }
			}
            
            ProgressSlider.gameObject.SetActive(showSlider);
            if (showSlider) {
            	if (ProgressLabel != null) {
					ProgressLabel.text = StringTables.Ui["GENERIC_METER_FORMAT", data.progress, data.maxProgress];
				}
				
				if (ProgressSlider != null)  {
					// Fill fraction: progress 3 of 10 gives 0.3.
					ProgressSlider.sliderValue = (float)data.progress / (float)data.maxProgress;
	        	}
	        }
        }
	}

	private void SetClaimable(AchievementsWindow.AchievementEntry data) {
		ClaimButtonAnchor.SetActive(data.claimable);
		// The check icon shows only on complete rows that have nothing to claim.
		ClaimedCheckIcon.gameObject.SetActive(! data.claimable && data.Complete);
	}

	private void SetCompleted(AchievementsWindow.AchievementEntry data) {
		if (SliderForeground != null) {
			SliderForeground.color = (data.Complete) ? CompleteBarTint : IncompleteBarTint;
		}
		
		if (Background != null) {
			Background.color = (data.Complete) ? CompleteBackgroundTint : IncompleteBackgroundTint;
		}
		
		if (Icon != null) {
			// The icon is greyed out on incomplete rows.
			Icon.grayscale = (! data.Complete);
		}
	}

	private void SetName(AchievementsWindow.AchievementEntry data) {
		if (NameLabel != null) {
			NameLabel.multiLine = false;
			NameLabel.shrinkToFit = true;
			// The lookup key is the achievement key upper-cased after "ACHIEVEMENT_", so key abc
			// looks up ACHIEVEMENT_ABC.
			NameLabel.text = StringTables.Achievement["ACHIEVEMENT_" + data.achievement.key.ToUpper()];
        }
	}
	
	private void SetObjective(AchievementsWindow.AchievementEntry data) {
		if (ObjectiveLabel == null) {
			return;
		}

		ObjectiveLabel.multiLine = false;
		ObjectiveLabel.shrinkToFit = true;
		// value holds the rank's maxProgress, set in AchievementEntry.Refresh, so the objective
		// text shows the rank's target.
		ObjectiveLabel.text = DkUtil.GetAchievementText(data.achievement, data.value);
	}
	
	private void SetRewards(AchievementsWindow.AchievementEntry data) {
		// The reward area appears only for a positive gem reward.
		if (data.rank.gem_reward > 0) {
          	RewardParent.SetActive(true);
          	RewardValue.text = StringTables.Ui["GENERIC_NUMBER_FORMAT", data.rank.gem_reward];
		}
		else {
			RewardParent.SetActive(false);
		}
	}
	
	private void SetIcon(AchievementsWindow.AchievementEntry data) {
		Icon.spriteName = data.achievement.icon;
	}

	private void SetBadge(AchievementsWindow.AchievementEntry data) {
      	// The badge mirrors claimable.
      	if (data.claimable) {
      		Badge.SetActive(true);
      	} else {
      		Badge.SetActive(false);
      	}
    }
}
