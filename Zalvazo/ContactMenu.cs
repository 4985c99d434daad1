/*
 * Runs the contact screen as a set of views that show one at a time: each handler first hides all
 * of them with DeactivateViews and then shows one, setting the category title above it. Category
 * buttons open an issue list, and issue and feedback buttons open the shared form with its
 * category and issue filled in. Each step pushes a back-key callback that rebuilds the view it
 * came from, so back goes from form to issue list to main menu. The title parent is hidden only by
 * ShowMainContactMenu and OnDisable, not by DeactivateViews.
 */
using UnityEngine;

public class ContactMenu : MonoBehaviour
{
    public GameObject MainContactMenu;
    public GameObject StorePurchaseIssueView;
    public GameObject ResourceSpendingIssueView;
    public GameObject CategoryTitleParent;
    public UILabel CategoryTitle;
    public GameObject FormMenu;
	
	/// <summary>
	/// Opening always starts from the main menu, whatever view was showing when the screen was last
	/// closed.
	/// </summary>
	private void OnEnable()
	{
		DeactivateViews();
		MainContactMenu.SetActive(true);
	}
	
	/// <summary>
	/// Leaves no view or title active while the screen is closed.
	/// </summary>
	private void OnDisable()
	{
		DeactivateViews();
        if(CategoryTitleParent.activeSelf)
        {
            DisableCategoryTitle();
        }
	}

    private void ShowMainContactMenu()
    {
        if(CategoryTitleParent.activeSelf)
        {
            DisableCategoryTitle();
        }

        DeactivateViews();

        MainContactMenu.SetActive(true);
    }

    private void OnStorePurchaseCategoryClicked()
    {
        ShowStorePurchaseIssues();

        // The main menu is the back target because this list sits one level below it.
        BackKeyController.PushNavigationCallback(ShowMainContactMenu);
    }

    private void ShowStorePurchaseIssues()
    {
        DeactivateViews();

        CategoryTitle.text = StringTables.Support["CONTACT_CATEGORY_PURCHASE"];
        EnableCategoryTitle();

        StorePurchaseIssueView.SetActive(true);
    }

    /// <summary>
    /// Form view and selector are looked up on each click; if either is missing, the method returns
    /// with every view hidden.
    /// </summary>
    private void OnStorePurchaseIssueClicked(GameObject button)
    {
        DeactivateViews();

        FormView formView = FormMenu.GetComponent<FormView>();
        if(formView == null)
        {
            return;
        }

        SupportCategorySelector issueClicked = button.GetComponent<SupportCategorySelector>();
        if(issueClicked == null)
        {
            return;
        }

        // The title switches from the category to the chosen issue; the pushed
        // ShowStorePurchaseIssues restores the category text on back.
        CategoryTitle.text = issueClicked.Label.text;

        FormMenu.SetActive(true);
        formView.FormType = FormView.FORM_TYPE.CONTACT_US;
        // The category is the fixed purchase string, while the issue is the clicked button's label
        // text, so the form receives the same text the title shows.
        formView.OnCategoryChanged(StringTables.Support["CONTACT_CATEGORY_PURCHASE"]);
        formView.OnIssueChanged(issueClicked.Label.text);

        // Back from the form returns to the purchase issue list rather than to the main menu.
        BackKeyController.PushNavigationCallback(ShowStorePurchaseIssues);
    }

    private void OnResourceSpendingCategoryClicked()
    {
        ShowResourceSpendingIssues();

        BackKeyController.PushNavigationCallback(ShowMainContactMenu);
    }

    private void ShowResourceSpendingIssues()
    {
        DeactivateViews();

        CategoryTitle.text = StringTables.Support["CONTACT_CATEGORY_SPEND"];
        EnableCategoryTitle();

        ResourceSpendingIssueView.SetActive(true);
    }

    /// <summary>
    /// Mirrors OnStorePurchaseIssueClicked, with the spending category and the spending list as the
    /// back target.
    /// </summary>
    private void OnResourceSpendingIssueClicked(GameObject button)
    {
        DeactivateViews();

        FormView formView = FormMenu.GetComponent<FormView>();
        if(formView == null)
        {
            return;
        }

        SupportCategorySelector issueClicked = button.GetComponent<SupportCategorySelector>();
        if(issueClicked == null)
        {
            return;
        }

        CategoryTitle.text = issueClicked.Label.text;

        FormMenu.SetActive(true);
        formView.FormType = FormView.FORM_TYPE.CONTACT_US;
        formView.OnCategoryChanged(StringTables.Support["CONTACT_CATEGORY_SPEND"]);
        formView.OnIssueChanged(issueClicked.Label.text);
        BackKeyController.PushNavigationCallback(ShowResourceSpendingIssues);
    }

    /// <summary>
    /// Feedback forms skip the issue list: only a category is passed, and back goes straight to the
    /// main menu.
    /// </summary>
    private void OnPositiveFeedbackClicked()
    {
        DeactivateViews();

        FormView formView = FormMenu.GetComponent<FormView>();
        if(formView == null)
        {
            return;
        }

        CategoryTitle.text = StringTables.Support["CONTACT_CATEGORY_POSITIVE"];
        EnableCategoryTitle();

        FormMenu.SetActive(true);
        formView.FormType = FormView.FORM_TYPE.CONTACT_US;
        BackKeyController.PushNavigationCallback(ShowMainContactMenu);
        formView.OnCategoryChanged(StringTables.Support["CONTACT_CATEGORY_POSITIVE"]);
    }

    private void OnNegativeFeedbackClicked()
    {
        DeactivateViews();

        FormView formView = FormMenu.GetComponent<FormView>();
        if(formView == null)
        {
            return;
        }

        CategoryTitle.text = StringTables.Support["CONTACT_CATEGORY_NEGATIVE"];
        EnableCategoryTitle();

        FormMenu.SetActive(true);
        formView.FormType = FormView.FORM_TYPE.CONTACT_US;
        BackKeyController.PushNavigationCallback(ShowMainContactMenu);
        formView.OnCategoryChanged(StringTables.Support["CONTACT_CATEGORY_NEGATIVE"]);
    }

    private void OnBugReportClicked()
    {
        DeactivateViews();

        FormView formView = FormMenu.GetComponent<FormView>();
        if(formView == null)
        {
            return;
        }

        CategoryTitle.text = StringTables.Support["CONTACT_CATEGORY_BUG"];
        EnableCategoryTitle();

        FormMenu.SetActive(true);
        formView.FormType = FormView.FORM_TYPE.CONTACT_US;
        BackKeyController.PushNavigationCallback(ShowMainContactMenu);
        formView.OnCategoryChanged(StringTables.Support["CONTACT_CATEGORY_BUG"]);
    }

    /// <summary>
    /// Leaves the category title as it is; callers that need it hidden call DisableCategoryTitle
    /// themselves.
    /// </summary>
    private void DeactivateViews()
    {
        MainContactMenu.SetActive(false);
        StorePurchaseIssueView.SetActive(false);
        ResourceSpendingIssueView.SetActive(false);
        FormMenu.SetActive(false);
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
