/*
 * A resource meter that alternates between ELO rating and battle points every FlipIntervalS
 * seconds, and flips at once when clicked. Every type change restarts the repeating timer, so a
 * click or ShowBattlePoints gives the new type a full interval before the next flip.
 */
using UnityEngine;

class StatsMeter : ResourceMeter
{
	public float FlipIntervalS = 10f;

	/// <summary>
	/// Replaces the base Awake without calling it.
	/// </summary>
	protected override void Awake()
	{
		InvokeRepeating("Flip", FlipIntervalS, FlipIntervalS);
	}

	protected override void Start()
	{
		base.Start();
		RegisterForUpdates(false);
	}

	public void OnClick()
	{
		CancelInvoke("Flip");
		InvokeRepeating("Flip", FlipIntervalS, FlipIntervalS);
		AudioController.PostEvent(AudioController.Ui.Clicked);
		Flip();
	}

	public void ShowBattlePoints()
	{
		SetResourceType(Resource.Battle);
	}
	
	protected override bool Interpolate { get { return false; } }

	private void Flip()
	{
		SetResourceType(ResourceType == Resource.ELORating ? Resource.Battle : Resource.ELORating);
	}

	private void SetResourceType(Resource type)
	{
		ResourceType = type;
		Icon.spriteName = DkUtil.GetResourceSpriteName(type);

		bool i = Interpolate;
		Interpolate = false;
		PullResources();
		Interpolate = i;

		CancelInvoke("Flip");
		InvokeRepeating("Flip", FlipIntervalS, FlipIntervalS);
	}
}
