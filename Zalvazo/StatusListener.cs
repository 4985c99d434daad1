/*
 * Reacts to status flags on an entity by playing configured VFX, posting audio events and scaling
 * the object. StatusChanged is the single entry point: it scans the three inspector lists for
 * entries matching the flag and hands each one to DoStatusVFX, DoStatusScale or DoStatusAudio.
 * Overrides force a status on and then block outside StatusChanged calls for it until removed. The
 * listener records which status owns the current tint, so only that status clears it.
 * CleanupStatusEffects stops lingering instances, posts stop events, clears the tint and empties
 * the overrides.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class StatusListener : MonoBehaviour
{
	[Serializable]
	public class StatusVFX
	{
		public StatusFlag status;
		public StatusEvent when;
		public StatusLocation where;
		public GameObject prefab;
		[HideInInspector]
		public GameObject instance; // used for WhileTrue - we don't want to play a new instance each time the entity gets a new handler
		/// <summary>
		/// An alpha of zero means no tint is applied, which is the default.
		/// </summary>
		public Color tintColor = new Color(0, 0, 0, 0);
	}

	[Serializable]
	public class StatusScale
	{
		public StatusFlag status;
		/// <summary>
		/// Multiplied in when the status becomes true and divided out when it becomes false; 1
		/// leaves size unchanged.
		/// </summary>
		public float scale = 1;
	}
	
	[Serializable]
	public class StatusAudio
	{
		public StatusFlag status;
		public StatusEvent when;
		public StatusLocation where;
		[AudioEvent]
		public string audioEvent;
		/// <summary>
		/// Posted only by WhileTrue entries, when the status turns false or during cleanup.
		/// </summary>
		[AudioEvent]
		public string stopEvent;
	}

	public enum StatusEvent
	{
		BecameTrue,
		BecameFalse,
		/// <summary>
		/// Keeps a single VFX instance alive, or a looping audio event running, while the status
		/// holds.
		/// </summary>
		WhileTrue
	}
	
	public enum StatusLocation
	{
		/// <summary>
		/// Attaches the effect to the object, so it follows the object as it moves.
		/// </summary>
		OnSelf,
		/// <summary>
		/// Plays at the object's position as it was when triggered, so the effect stays behind if
		/// the object moves.
		/// </summary>
		AtSelf
	}
	
	public Vector3 vfxOffset = Vector3.zero;
	
	public List<StatusVFX> statusVFX;
	public List<StatusScale> statusScales;
	public List<StatusAudio> statusAudioEvents;
	
	/// <summary>
	/// Flags listed here make StatusChanged ignore outside updates for them.
	/// </summary>
	List<StatusFlag> statusOverrides = new List<StatusFlag>();
	
	/// <summary>
	/// NUM_STATUS_FLAGS marks that no status currently owns the tint.
	/// </summary>
	private StatusFlag m_currentTintSource = StatusFlag.NUM_STATUS_FLAGS;
	
	public void StatusChanged(GameObject statusObject, StatusFlag status, bool value)
	{
		if (statusOverrides.Contains(status))
			return;
		
		foreach (StatusVFX vfx in statusVFX)
		{
			if (vfx.status == status)
			{
				DoStatusVFX(statusObject, vfx, value);
				
				// we need to remove tinting if we aren't supposed to be tinted anymore
				if (!value && status == m_currentTintSource)
				{
					// Clears the tint only if this status applied it, so a tint set by another
					// active status survives.
					EffectController.TintObject(statusObject, new Color(0.0f, 0.0f, 0.0f, 0.0f));
					m_currentTintSource = StatusFlag.NUM_STATUS_FLAGS;
				}
			}
		}
		
		foreach (StatusScale scale in statusScales)
		{
			if (scale.status == status)
			{
				DoStatusScale(statusObject, scale, value);
			}
		}
		
		foreach (StatusAudio audio in statusAudioEvents)
		{
			if (audio.status == status)
			{
				DoStatusAudio(statusObject, audio, value);
			}
		}
	}
	
	public void AddStatusEffectOverride(GameObject statusObject, StatusFlag status)
	{
		// Applied before the flag is listed; afterwards StatusChanged would return early. A repeat
		// call therefore does nothing.
		StatusChanged(statusObject, status, true);

		if (!statusOverrides.Contains(status))
			statusOverrides.Add(status);
	}
	
	public void RemoveStatusEffectOverride(GameObject statusObject, StatusFlag status)
	{
		// Removed first so the following false update is not blocked by the override.
		if (statusOverrides.Contains(status))
			statusOverrides.Remove(status);

		StatusChanged(statusObject, status, false);
	}
	
	public void CleanupStatusEffects(GameObject statusObject)
	{
		foreach (StatusVFX vfx in statusVFX)
		{
			if (vfx.instance != null)
			{
				EffectController.Stop(vfx.instance);
				vfx.instance = null;
			}
		}
		
		foreach (StatusAudio audio in statusAudioEvents)
		{
			// Stop events go to every WhileTrue entry, whether or not its loop was started. Scale
			// changes are not reverted here.
			if (audio.when == StatusEvent.WhileTrue)
				AudioController.PostEvent(audio.stopEvent, statusObject);
		}
		
		EffectController.TintObject(statusObject, new Color(0.0f, 0.0f, 0.0f, 0.0f));
		m_currentTintSource = StatusFlag.NUM_STATUS_FLAGS;
		
		statusOverrides.Clear();
	}

	/// <summary>
	/// Handle StatusVFX instances. Depending on status event, location etc.
	/// </summary>
	void DoStatusVFX(GameObject statusObject, StatusVFX vfx, bool statusValue)
	{
		EffectController.EffectPriority priority = GetEffectPriority(vfx);
		
		switch(vfx.when)
		{
		case StatusEvent.BecameTrue:
			if (statusValue)
			{
				if (vfx.where == StatusLocation.OnSelf)
					EffectController.Play(vfx.prefab, statusObject, vfxOffset, priority);
				else if (vfx.where == StatusLocation.AtSelf)
					EffectController.Play (vfx.prefab, statusObject.transform.position + vfxOffset, priority);
				
				// if tint amount set for this status, apply
				if (vfx.tintColor.a != 0.0f)
				{
					EffectController.TintObject(statusObject, vfx.tintColor);
					m_currentTintSource = vfx.status;
				}
			}
			break;
			
		case StatusEvent.BecameFalse:
			if (!statusValue)
			{
				if (vfx.where == StatusLocation.OnSelf)
					EffectController.Play(vfx.prefab, statusObject, vfxOffset, priority);
				else if (vfx.where == StatusLocation.AtSelf)
					EffectController.Play (vfx.prefab, statusObject.transform.position + vfxOffset, priority);
			}
			break;
			
		case StatusEvent.WhileTrue:
			// Any previous instance is stopped first, so repeated true updates replace the effect
			// instead of stacking, and a false update leaves none.
			if (vfx.instance != null)
			{
				EffectController.Stop(vfx.instance);
				vfx.instance = null;
			}
			
			if (statusValue)
			{
				if (vfx.where == StatusLocation.OnSelf)
					vfx.instance = EffectController.Play(vfx.prefab, statusObject, vfxOffset, priority);
				else if (vfx.where == StatusLocation.AtSelf)
					vfx.instance = EffectController.Play (vfx.prefab, statusObject.transform.position + vfxOffset, priority);
				
				// if tint amount set for this status, apply
				if (vfx.tintColor.a != 0.0f)
				{
					EffectController.TintObject(statusObject, vfx.tintColor);
					m_currentTintSource = vfx.status;
				}
			}
			break;
		}
	}
	
	/// <summary>
	/// Retrieves the Priority setting for a status effect. Allows for future extensibility by allowing
	/// us to define different rules for different effects, for example a Critical VFX will never be
	/// ignored
	/// </summary>
	/// <param name="vfx">The StatusVFX description.</param>
	private static EffectController.EffectPriority GetEffectPriority(StatusVFX vfx)
	{
		switch (vfx.status)
		{
			case StatusFlag.STATUS_DISABLE:
			case StatusFlag.STATUS_TAPPING:
			case StatusFlag.STATUS_AWAITING_DISABLE:
				// These three flags get CRITICAL priority; every other status uses DEFAULT.
				return EffectController.EffectPriority.CRITICAL;
			default:
				return EffectController.EffectPriority.DEFAULT;
		}
	}
	
	void DoStatusScale(GameObject statusObject, StatusScale scale, bool statusValue)
	{		
		// Prefers SkinnedAnimation.StatusScale and falls back to the transform. Paired true and
		// false updates cancel out: 1.5 then divide by 1.5 returns to 1. Two true updates without
		// a false compound to 2.25.
		SkinnedAnimation skin = GetComponent<SkinnedAnimation>();
		
		if (skin != null)
		{		
			if (statusValue)
				skin.StatusScale *= scale.scale;
			else
				skin.StatusScale /= scale.scale;
		}
		else
		{		
			if (statusValue)
				transform.localScale *= scale.scale;
			else
				transform.localScale /= scale.scale;
		}
	}
	
	void DoStatusAudio(GameObject statusObject, StatusAudio audio, bool statusValue)
	{
		switch(audio.when)
		{
		case StatusEvent.BecameTrue:
			if (statusValue)
			{
				if (audio.where == StatusLocation.OnSelf)
					AudioController.PostEvent(audio.audioEvent, statusObject);
				else if (audio.where == StatusLocation.AtSelf)
					AudioController.PostEvent(audio.audioEvent, statusObject.transform.position);
			}
			break;
			
		case StatusEvent.BecameFalse:
			if (!statusValue)
			{
				if (audio.where == StatusLocation.OnSelf)
					AudioController.PostEvent(audio.audioEvent, statusObject);
				else if (audio.where == StatusLocation.AtSelf)
					AudioController.PostEvent(audio.audioEvent, statusObject.transform.position);
			}
			break;
			
		case StatusEvent.WhileTrue:
			// Unlike the other cases, this ignores where and always posts on the object.
			if (statusValue)
				AudioController.PostEvent(audio.audioEvent, statusObject);
			else
				AudioController.PostEvent(audio.stopEvent, statusObject);
			break;
		}
	}
}
