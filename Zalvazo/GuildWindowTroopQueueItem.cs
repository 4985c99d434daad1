/*
 * Shows one queued creature as an icon fitted to 64×64 with its aspect ratio kept, and passes
 * itself to OnCancel when cancel is clicked.
 */
using System;
using UnityEngine;

public class GuildWindowTroopQueueItem : MonoBehaviour
{
	public UISprite Icon;
	public string Creature;
	public Action<GuildWindowTroopQueueItem> OnCancel;

    public void SetCreature(string creature)
	{
		Creature = creature;
		Icon.spriteName = DkUtil.GetCreatureSpriteName(creature);
		Icon.MakePixelPerfect();
		DkUtil.FitKeepingRatio(Icon.transform, new Vector2(64f, 64f));
	}

	public void OnCancelClicked()
	{
		if (OnCancel != null)
		{
			OnCancel(this);
		}
	}
}
