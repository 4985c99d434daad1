/*
 * Floating harvest indicator. Setting ResourceQuantity schedules when the icon may show. Update
 * toggles the icon against that time and, for mana, against the player's mana being below max and
 * HideIcon being false. Each toggle is reported through OnResourceIndicatorIconShowing. On detach
 * it plays harvest audio, may swap the icon for an effect, then shows the "+amount" label and
 * starts the alpha and scale tweens. When the tweens finish, OnFinished runs and the object is
 * destroyed.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(FloatingUIController))]
public class ResourceIndicatorController : MonoBehaviour
{
	public event NotifyResourceIndicatorIconShowing OnResourceIndicatorIconShowing;

	public bool HideIcon;
	public DungeonCubeResourceType ResourceType = DungeonCubeResourceType.DCRT_NONE;
	public UISprite Icon;
	public UILabel Label;
	public TweenAlpha AlphaTween;
	public TweenScale ScaleTween;
	public int ResourceMax;
	public float NotifySeconds;

	[AudioEvent]
	public string HarvestAudio;
	[AudioEvent]
	public string HarvestVoice;

	public GameObject HarvestEffect;
	public GameObject HarvestObject;
	public Action OnFinished;

	private int m_resourceQuantity = 0;
	private long m_resourceVisibleTimestamp = 0;

	public int ResourceQuantity
	{
		get { return m_resourceQuantity; }
		set
		{
			m_resourceQuantity = value;
			if (m_resourceQuantity == 0)
			{
				// Resetting to zero means the icon won't show (until new quantity is non-zero)
				m_resourceVisibleTimestamp = 0;
			}
			else if (m_resourceVisibleTimestamp == 0)
			{
				// A quantity of exactly 1 delays the icon by NotifySeconds times 1000 clock units:
				// 2.5 gives now plus 2500. Larger quantities show at once. Later non-zero values
				// keep the first time until the quantity returns to 0.
				m_resourceVisibleTimestamp = m_resourceQuantity == 1
					? SyncClock.Current + (long)(NotifySeconds * 1000L)
					: SyncClock.Current;
			}
		}
	}

	public bool IconShowing
	{
		get { return Icon.gameObject.activeSelf; }
	}

	void Awake()
	{
		ActivateComponentObject(Icon, false);
		ActivateComponentObject(Label, false);
		// Registers the indicator with the panel manager's Timer panel.
		PanelManager.AddToPanel(gameObject, PanelManager.Panel.Timer);
	}

	// Increase/decrease the icon visibility depending on the icon time being over
	void Update()
	{
		if (Icon != null)
		{
			if (SyncClock.Current >= m_resourceVisibleTimestamp && 
				(ResourceType != DungeonCubeResourceType.DCRT_MANA ||	// (don't show if can't collect)
				(GameManager.CurrentPlayer != null &&
				GameManager.CurrentPlayer.mana < GameManager.CurrentPlayer.MaxMana &&
				!HideIcon)))
			{
				if (!IconShowing)
				{
					ActivateComponentObject(Icon, true);
					OnShowIcon(true);
				}
			}
			else if (IconShowing)
			{
				ActivateComponentObject(Icon, false);
				OnShowIcon(false);
			}
		}
	}

	void FloatingUI_OnDetachedFromObject(FloatingUIController.WhenDetatching surpressVFX)
	{
		// Only PLAY_VFX turns on the label and tweens; harvest audio plays either way when
		// HarvestObject is set.
		bool bPlayNotificationRelease = ( surpressVFX == FloatingUIController.WhenDetatching.PLAY_VFX );

		if (HarvestObject != null)
		{
			AudioController.PostEvent(HarvestAudio, HarvestObject);
			AudioController.PostEvent(HarvestVoice, 0.75f);

			if (HarvestEffect != null)
			{
				// The icon is destroyed and nulled, so Update stops toggling it from then on.
				Destroy(Icon.gameObject);
				Icon = null;

				// The indicator may not play the resource notification vfx (such as:
				// when loading or sacking)
				if( bPlayNotificationRelease )
				{
					FloatingUIController parentFloatingUIController = GetComponent<FloatingUIController>();
					EffectController.Play(HarvestEffect,
						HarvestObject, parentFloatingUIController.worldOffset,
						EffectController.EffectPriority.DEFAULT);
				}
			}
		}

		if (bPlayNotificationRelease)
		{
			if (ActivateComponentObject(Label, true))
			{
				Label.text = GetLabelText();
			}

			EnableBehaviour(AlphaTween, true);
			EnableBehaviour(ScaleTween, true);
		}
	}

	void OnTweenFinished()
	{
		if (OnFinished != null)
		{
			OnFinished();
		}
		// Reports the icon hidden before the object goes away, so listeners are not left with a
		// showing state.
		OnShowIcon(false);
		Destroy(gameObject);
	}

	void OnShowIcon(bool show)
	{
		if (OnResourceIndicatorIconShowing != null)
		{
			OnResourceIndicatorIconShowing(show);
		}
	}

	string GetLabelText()
	{
		switch (ResourceType)
		{
			case DungeonCubeResourceType.DCRT_GOLD:
				return StringTables.Ui.GetValue("FORMAT_PLUS_GOLD", ResourceQuantity);
			case DungeonCubeResourceType.DCRT_STONE:
				return StringTables.Ui.GetValue("FORMAT_PLUS_STONE", ResourceQuantity);
			case DungeonCubeResourceType.DCRT_MANA:
				return StringTables.Ui.GetValue("FORMAT_PLUS_MANA", ResourceQuantity);
		}

		return string.Empty;
	}

	/// <summary>
	/// Returns whether the object was found and toggled, letting callers skip work such as setting
	/// the label text.
	/// </summary>
	static bool ActivateComponentObject(Component component, bool active)
	{
		if (component != null && component.gameObject != null)
		{
			component.gameObject.SetActive(active);
			return true;
		}
		return false;
	}

	static bool EnableBehaviour(Behaviour behaviour, bool enable)
	{
		if (behaviour != null)
		{
			behaviour.enabled = enable;
			return true;
		}
		return false;
	}
}
