/*
 * Switches the report page between its category list and the report form. Enabling shows the list.
 * Choosing a category hides the list, shows the category name as a title, opens the form as a
 * player report and pushes ShowMainReportMenu as the back callback, so back returns to the list.
 * Disabling hides the list, the form and the titles.
 */
using UnityEngine;
public class ReportMenu : MonoBehaviour
{
	public GameObject MainReportMenu;
	public GameObject FormMenu;
	public UILabel SelectCategoryLabel;
	
	public GameObject CategoryTitleParent;
	public UILabel CategoryTitle;
	
	private void OnEnable()
	{
		ShowMainReportMenu();
	}

	private void OnDisable()
	{
		FormMenu.SetActive(false);
		MainReportMenu.SetActive(false);
		
		SelectCategoryLabel.gameObject.SetActive(false);
		
		// Turn off title if it was selected
		if (CategoryTitleParent.activeSelf)
		{
			DisableCategoryTitle();
		}
	}
	
	private void ShowMainReportMenu()
	{
        // Turn off title if it was selected
		if (CategoryTitleParent.activeSelf)
		{
			DisableCategoryTitle();
		}
		
		FormMenu.SetActive(false);
		MainReportMenu.SetActive(true);
		SelectCategoryLabel.gameObject.SetActive(true);
	}
	
	private void OnReportCategoryClicked(GameObject button)
	{
		MainReportMenu.SetActive(false);
		
		SelectCategoryLabel.gameObject.SetActive(false);
		
		FormView formView = FormMenu.GetComponent<FormView>();

		if (formView == null)
		{
			// If the form or the clicked button lacks the expected component, the list is already
			// hidden and nothing replaces it.
			return;
		}
		
		SupportCategorySelector category = button.GetComponent<SupportCategorySelector>();
		
		if (category == null)
		{
			return;
		}
		
		CategoryTitle.text = category.Label.text;
		EnableCategoryTitle();
		FormMenu.SetActive(true);
		formView.FormType = FormView.FORM_TYPE.REPORT_PLAYER;
		
		BackKeyController.PushNavigationCallback(ShowMainReportMenu, BackKeyController.BackKeyCallbackKey.NONE);

		// Runs after the form is active and its type is set, and passes the category's display
		// text.
		formView.OnCategoryChanged(category.Label.text);
	}
	
	private void EnableCategoryTitle()
	{
		CategoryTitleParent.SetActive(true);
	}
	
	private void DisableCategoryTitle()
	{
		CategoryTitleParent.SetActive(false);
	}
}
