/*
 * Shows or hides child UI on each toggle, swaps the arrow icons, resizes a bounds widget to the
 * new content height and asks parents to reposition. Clicks and the Toggle, Expand and Collapse
 * calls all run OnClick; the calls clear trueClick first, so only real clicks post audio.
 */
using UnityEngine;
using System;

public class CollapsibleTable : MonoBehaviour 
{	
	public bool Open
	{
		get;
		private set;
	}
	
	public GameObject OpenedArrow;
	public GameObject ClosedArrow;
	public GameObject ChildRoot;
	public UIWidget Bounds;
	
	[HideInInspector]
	public bool hasDropDownAudio;
	
	[HideInInspector]
	public UIDropDownAudioEvent DropDownAudio;
	
	public System.Action Toggled;
	
	/// <summary>
	/// Cleared by code-driven toggles and reset to true in MarkAsChanged, which OnClick always
	/// runs, so audio is muted for just that one toggle.
	/// </summary>
	private bool trueClick = true;
	
	public enum ResetType
	{
		RESET_POSITION = 0,	
		NO_RESET = 1
	};
	
	void Start()
	{
		DropDownAudio = GetComponentInChildren<UIDropDownAudioEvent>();
		hasDropDownAudio = (DropDownAudio != null) ? true : false;
	}
	
	public void Toggle()
	{
		trueClick = false;
		
		OnClick();
	}
	
	public void Expand()
	{
		if(Open == false)
		{
			trueClick = false;
			
			OnClick();
		}
	}
	
	public void Collapse()
	{
		if(Open == true)
		{
			trueClick = false;
			
			OnClick();
		}
	}
	
	public void MarkAsChanged(ResetType type = ResetType.RESET_POSITION)
	{
		Vector3 tempScale = Bounds.transform.localScale;
		
		// Bounds height tracks the content: if the widgets under this transform span 240 units,
		// localScale.y becomes 240.
		tempScale.y = NGUIMath.CalculateRelativeWidgetBounds(this.transform).size.y;
		
		Bounds.transform.localScale = tempScale;
		
		trueClick = true;
				
		if( type == ResetType.RESET_POSITION )
		{
			SendMessageUpwards("ResetPosition", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	void OnClick()
	{
		Open = !Open;
		
		ChildRoot.SetActive(Open);
		
		OpenedArrow.SetActive(Open);
		
		ClosedArrow.SetActive(!Open);
		
		if(hasDropDownAudio && trueClick )
		{
			if(Open == true)
			{
				if(string.IsNullOrEmpty(DropDownAudio.ExpandEvent) == false)
				{
					AudioController.PostEvent(DropDownAudio.ExpandEvent);
				}
			}
			else
			{
				if(string.IsNullOrEmpty(DropDownAudio.CollapseEvent) == false)
				{
					AudioController.PostEvent(DropDownAudio.CollapseEvent);
				}
			}
		}
		
		MarkAsChanged(ResetType.RESET_POSITION);

		if( null != Toggled )
		{
			Toggled();
		}
	}
}
