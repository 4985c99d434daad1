using System.Runtime.CompilerServices;
using UnityEngine;

// this class is similar to ResourceMeter except that it displays the player's level in order to reduce space on the UI
internal class ExperienceMeter : ResourceMeter
{
	protected override void UpdateLabel()
	{
		if (this.ValueLabel != null)
		{
			uint level = (GameManager.CurrentPlayer == null) ? 1u : GameManager.CurrentPlayer.Level;
			this.ValueLabel.text = base.FormatValueString(level);
		}
	}

	/// <summary>
	/// Set to false so the level jumps to its new value instead of counting up.
	/// </summary>
	protected override bool Interpolate
	{
		get
		{
			return false;
		}
	}
	protected override void OnResourcesChanged()
	{
		base.PullResources();
		this.UpdateLabel();
	}

}
