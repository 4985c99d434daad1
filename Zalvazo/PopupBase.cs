/*
 * Shared behaviour of floating popups: swapping and fitting the icon, toggling the badge, and
 * playing the intro tweens each time the popup is enabled.
 */
using UnityEngine;

public class PopupBase : MonoBehaviour
{
	public UISprite Icon;
	public UISprite IconBounds;
	public UIButtonMessage ButtonMsg;
	public FloatingUIController FloatingUIController;
	public Transform offsetTransform;
    public GameObject Badge;
    public UITweenGroup TweensIn;

	/*
	 * Set Icon
	 */
	public void SetIcon(string sprite, UIAtlas atlas = null){
		// Nothing changes if either sprite is missing or the name is empty. The atlas is swapped
		// only when a different one is given.
		if(Icon == null || IconBounds == null)
			return;

		if (!string.IsNullOrEmpty (sprite)) 
        {
			if(atlas != null && Icon.atlas != atlas){
				Icon.atlas = atlas;
			}
			Icon.spriteName = sprite;
			Icon.MakePixelPerfect();

			DkUtil.FitKeepingRatio (Icon.transform, IconBounds.cachedTransform.localScale);
		}
	}

	public void EnableBadge (bool enabled)
	{
        Badge.SetActive(enabled);
	}


    void OnEnable()
    {
        TweensIn.Play();
    }
}
