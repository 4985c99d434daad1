/*
 * Fills the support menu's intro and button labels from the Support string table once at Start.
 * The user ID line is built with the player's account ID.
 */
using UnityEngine;

public class SupportMenu : MonoBehaviour
{
  public UILabel LinksIntro;
  public UILabel FormsIntro;
  public UILabel FAQBtnLabel;
  public UILabel ForumsBtnLabel;
  public UILabel ContactBtnLabel;
  public UILabel ReportBtnLabel;
  public UILabel UserIDLabel;

  // Use this for initialization
  void Start ()
  {
    LinksIntro.text = StringTables.Support.GetValue("LINKS_INTRO");
    FormsIntro.text = StringTables.Support.GetValue("FORMS_INTRO");
    FAQBtnLabel.text = StringTables.Support.GetValue("FAQ_BUTTON");
    ForumsBtnLabel.text = StringTables.Support.GetValue("FORUMS_BUTTON");
    ContactBtnLabel.text = StringTables.Support.GetValue("CONTACT_BUTTON");
    ReportBtnLabel.text = StringTables.Support.GetValue("REPORT_BUTTON");
    // The USER_ID entry is looked up with the account ID as an argument to fill in its text.
    UserIDLabel.text = StringTables.Support.GetValue("USER_ID", ClientNet.PlayerAccountId);
  }
}
