/*
 * A guild button whose click calls BuildUIController.OpenGuildClicked and whose SetIcon passes an
 * id on to its icon.
 */
using UnityEngine;

public class GuildButton : MonoBehaviour
{
	public GuildIcon Icon;

	private void OnClick()
	{
		BuildUIController.OpenGuildClicked();
	}

	public void SetIcon(uint id)
	{
		Icon.Set(id);
	}
}
