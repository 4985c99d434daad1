using UnityEngine;

public class ReplayTabSelector : MonoBehaviour
{
	public UILabel Label;
	public UISprite Background;

	/// <summary>
	/// The tab was selected.
	/// </summary>
	public void Select()
	{
		// The background is shown only on deselected tabs.
		Background.gameObject.SetActive(false);
	}

	/// <summary>
	/// The tab was deselected.
	/// </summary>
	public void Deselect()
	{
		Background.gameObject.SetActive(true);
	}
}
