/*
 * Carries the category label that ReportMenu reads; Select and Deselect are empty.
 */
using UnityEngine;
public class SupportCategorySelector : MonoBehaviour 
{
	public UILabel Label;
	
	public void Select() 
	{

	}
	
	public void Deselect()
	{

	}
}
