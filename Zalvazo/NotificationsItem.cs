/*
 * Fills one notification row with a title, text, icon and badge, and sets what tapping it does.
 * Populate prefers the forum URL, opened in a web view, over the deep-link path; with neither, the
 * tap-for-details label is hidden. RepositionLabels runs last because its padding depends on that
 * label's visibility.
 */
using UnityEngine;

public class NotificationsItem : MonoBehaviour
{
	[SerializeField]
	private UILabel			m_title;
	
	[SerializeField]
	private UILabel			m_text;
	
	[SerializeField]
	private UISprite		m_icon;
	
	[SerializeField]
	private UILabel			m_tapForDetailsLabel;

	[SerializeField]
	private UIStretch		m_outerStretch;

	[SerializeField]
	private GameObject		m_badge;

	private System.Action	m_tapAction;
	
	public void Populate(string title, string text, string iconName, string forumUrl, string deepLinkPath, bool badged) {
		SetTitle(title);
		SetText(text);
		SetIcon(iconName);

		if (string.IsNullOrEmpty(forumUrl) && string.IsNullOrEmpty(deepLinkPath))
		{
			if (m_tapForDetailsLabel != null)
			{
				m_tapForDetailsLabel.gameObject.SetActive(false);
			}
		}
		else if (!string.IsNullOrEmpty(forumUrl))
		{
			m_tapAction = () => {
				DkUtil.ShowWebView( forumUrl, LoadingScreen.PrepatchStrings["FORUMS_BUTTON_AND_WEBVIEW_TEXT"] );
			};
		}
		else if (!string.IsNullOrEmpty(deepLinkPath))
		{
			m_tapAction = () => {
				// If no deep-linking controller exists when the row is tapped, the tap does
				// nothing.
				if (DeepLinkingController.Instance != null)
				{
					DeepLinkingController.Instance.ProcessDeepLink(deepLinkPath, false);
				}
			};
		}

		if (m_badge != null) 
		{
			m_badge.SetActive(badged);
		}
		
		RepositionLabels();
	}

	void OnTapForDetails()
	{
		if (m_tapAction != null)
		{
			m_tapAction();
		}
	}
	
	private void SetTitle(string title)
	{
		if (m_title != null)
		{
			m_title.text = title;
		}
	}
	
	private void SetText(string text)
	{
		if (m_text != null)
		{
			m_text.text = text;
		}
	}
	
	private void SetIcon(string iconName)
	{
		if (m_icon != null && !string.IsNullOrEmpty(iconName))
		{
			string spriteName = m_icon.spriteName;
			m_icon.spriteName = iconName;
			
			// When the new name does not give a valid sprite, the previous sprite name is
			// restored.
			if ( !m_icon.isValid )
			{
				m_icon.spriteName = spriteName;
			}
		}
	}

	private void RepositionLabels()
	{
		// An empty title lets the body text move up into the title's place.
		if (m_title != null && m_text != null && m_title.text.Length == 0)
		{
			m_text.transform.localPosition = m_title.transform.localPosition;
		}

		if (m_outerStretch != null && m_tapForDetailsLabel != null)
		{
			// Padding of 32 leaves room for a visible tap-for-details label; otherwise it is 8.
			m_outerStretch.padding.y = ((m_tapForDetailsLabel.gameObject.activeSelf) ? 32 : 8);
		}
	}
}
