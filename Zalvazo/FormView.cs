/*
 * Runs an in-game support and report form. Choosing a category selects a layout and a set of
 * checks for one ticket type. On submit, the entered data goes to the server as a support-ticket
 * message, followed by a separate email-address message. Awake builds lookup tables keyed by
 * localized label text, so the strings the dropdowns report are turned back into enum values.
 * FormType must be set before any category is chosen, and the nested TicketFormat objects reach
 * the view's widgets only through the static Instance. The server's reply event closes the window
 * and starts a confirmation or error hint.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Attached to the form's root object; the inspector fields are the widgets and layout anchors.
/// Enabling resets the form, disabling restores the background offset, and Update shifts the form
/// upward while one of its inputs has focus.
/// </summary>
public class FormView : MonoBehaviour
{
    /// <summary>
    /// Values double as indexes into TicketFormats, so this order must match the order of the Adds
    /// in LoadTicketFormats. The value 0 is also what an unmatched category lookup yields in
    /// OnCategoryChanged.
    /// </summary>
    private enum TICKET_TYPE
    {
        STORE_PURCHASE_ISSUE = 0,
        RESOURCE_SPENDING_ISSUE,
        HARRASSMENT_REPORT,
        OFFENSIVE_CONTENT_REPORT,
        OFFENSIVE_CONTENT_REPORT_NAME,
        FEEDBACK_REPORT,
        FEEDBACK_REPORT_BUG
    }

    /// <summary>
    /// Finer category behind the ticket's three optional subtype fields. Each Parse*Type method
    /// handles only its own group of values and clears its field's Specified flag for all the rest.
    /// </summary>
    private enum TICKET_SUBTYPE
    {
        HARASSMENT_TYPE_VIOLENCE = 0,
        HARASSMENT_TYPE_TERRORISM,
        HARASSMENT_TYPE_SUICIDE,
        HARASSMENT_TYPE_CHILD_ENDANGERMENT,
        HARASSMENT_TYPE_CHILD_SOLICITATION,
        HARASSMENT_TYPE_GENERAL,
        OFFENSIVE_TYPE_BAD_DUNGEON_NAME,
        OFFENSIVE_TYPE_GENERAL,
        FEEDBACK_TYPE_BUG_REPORT,
        FEEDBACK_TYPE_POSITIVE,
        FEEDBACK_TYPE_NEGATIVE,
    }

    /// <summary>
    /// Spend-issue kinds, reached from a localized issue label through SpendIssues and converted to
    /// the protocol enum in ParseSpendIssueType.
    /// </summary>
    private enum SPEND_ISSUE_TYPE
    {
        SPEND_ISSUE_TYPE_ROOM_TRAP = 0,
        SPEND_ISSUE_TYPE_SPELL,
        SPEND_ISSUE_TYPE_MINION,
        SPEND_ISSUE_TYPE_RAID
    }

    /// <summary>
    /// Store-issue kinds, reached through StoreIssues. The RAID value is mapped from the
    /// PURCHASE_CATEGORY_DAILY label in LoadIssues.
    /// </summary>
    private enum STORE_ISSUE_TYPE
    {
        STORE_ISSUE_TYPE_GEMS = 0,
        STORE_ISSUE_TYPE_BOOSTS,
        STORE_ISSUE_TYPE_IMPS,
        STORE_ISSUE_TYPE_RESOURCES,
        STORE_ISSUE_TYPE_RUSH,
        STORE_ISSUE_TYPE_RAID
    }

    /// <summary>
    /// One instance per form type. Categories is the dropdown list with a prompt at index 0. Both
    /// dictionaries are keyed by the same localized labels, but the purchase and spend categories
    /// have no subtype entry.
    /// </summary>
    private class FormFormat
    {
        public List<string> Categories;
        public Dictionary<string, TICKET_TYPE> TicketTypesByCategory;
        public Dictionary<string, TICKET_SUBTYPE> TicketSubtypesByCategory;
    }

    /// <summary>
    /// Modal notice shown when a feedback category is chosen. Each of its three buttons first pops
    /// the back-key callback that Show pushed, so the back-key stack stays balanced however the
    /// dialog ends.
    /// </summary>
    private class Disclaimer
    {
        public string Title;
        public string Text;
        public string LinkButton;
        public string AcceptButton;
        public string LinkURL;
        public string WebsiteTitle;

        public void Show()
        {
            DialogWindow.ShowModal(Title, Text,
            new DialogWindow.DialogButtonParams(LinkButton, ShowWebpage),
            new DialogWindow.DialogButtonParams(AcceptButton, OnAccept, DialogWindow.YesButtonColor), true, OnCloseClicked);
            // Lets the device back key act like the dialog's close button while it is shown.
            BackKeyController.PushNavigationCallback(OnCloseClicked, BackKeyController.BackKeyCallbackKey.NONE);
        }

        /// <summary>
        /// Dismisses the dialog and then goes back one more navigation level, leaving the form;
        /// OnAccept only dismisses the dialog and keeps the form open.
        /// </summary>
        void OnCloseClicked()
        {
            BackKeyController.RemoveLast(BackKeyController.BackKeyCallbackKey.NONE);
            DialogWindow.Close();
            BackKeyController.GoBack(BackKeyController.BackKeyCallbackKey.NONE);
        }

        void OnAccept()
        {
            BackKeyController.RemoveLast(BackKeyController.BackKeyCallbackKey.NONE);
            DialogWindow.Close();
        }

        /// <summary>
        /// Opens the linked page, then reopens the dialog. Show pushes a fresh back-key callback to
        /// replace the one removed first, so the disclaimer is offered again with the same buttons.
        /// </summary>
        void ShowWebpage()
        {
            BackKeyController.RemoveLast(BackKeyController.BackKeyCallbackKey.NONE);
            DkUtil.ShowWebView(LinkURL, WebsiteTitle);
            DialogWindow.Close();
            Show();
        }
    }

    /// <summary>
    /// Describes which fields one ticket type shows, how they are laid out and checked, and which
    /// hint follows submission. Widget access goes through the static FormView.Instance, so these
    /// objects act on the view that registered first in Initialize.
    /// </summary>
    private class TicketFormat
    {
        public const List<string> HIDE_ISSUES_DROPDOWN = null;
        public const bool REQUIRE_DUNGEON_NAME = true;
        public const bool HIDE_DUNGEON_NAME = false;
        public const string HIDE_DESCRIPTION = null;

        public TicketFormat(TICKET_TYPE ticketType, bool showNameInput)
            : this(ticketType, null, showNameInput, null, null)
        {
        }

        public TicketFormat(TICKET_TYPE ticketType, bool showNameInput, string descriptionPrompt, string descriptionError)
            : this(ticketType, null, showNameInput, descriptionPrompt, descriptionError)
        {
        }

        public TicketFormat(TICKET_TYPE ticketType, string descriptionPrompt, string descriptionError)
            : this(ticketType, null, false, descriptionPrompt, descriptionError)
        {
        }

        public TicketFormat(TICKET_TYPE ticketType, List<string> issues, string descriptionPrompt, string descriptionError)
            : this(ticketType, issues, false, descriptionPrompt, descriptionError)
        {
        }

        /// <summary>
        /// Every other constructor chains here. OFFENSIVE_CONTENT_REPORT_NAME uses the two-argument
        /// form, so that type shows only the name and email fields and skips the description check.
        /// </summary>
        public TicketFormat(TICKET_TYPE ticketType, List<string> issues, bool showNameInput, string descriptionPrompt, string descriptionError)
        {
            TicketType = ticketType;
            Issues = issues;
            DescriptionPrompt = descriptionPrompt;
            DescriptionError = descriptionError;
            m_showNameInput = showNameInput;
            // Description visibility is derived rather than passed: any non-null prompt shows the
            // box, and ValidateDescription keys off the same prompt.
            m_showDescriptionInput = DescriptionPrompt != null;
        }

        public TICKET_TYPE TicketType { get; private set; }

        public List<string> Issues { get; private set; }

        public string DescriptionPrompt { get; private set; }

        public string DescriptionError { get; private set; }

        public bool m_showNameInput { get; private set; }

        public bool m_showDescriptionInput { get; private set; }

        /// <summary>
        /// Runs on every category change. It clears the name and description text, installs this
        /// type's prompt and error text, and shows the fields this type uses. It then reparents
        /// them for the layout and hides errors left from an earlier attempt.
        /// </summary>
        public void OnCategorySet()
        {
            Instance.DungeonNameInput.text = null;
            Instance.DungeonNameInput.gameObject.SetActive(m_showNameInput);
            Instance.DescriptionInput.text = null;
            Instance.DescriptionInput.defaultText = DescriptionPrompt;
            Instance.DescriptionParent.gameObject.SetActive(m_showDescriptionInput);
            Instance.DescriptionError.text = DescriptionError;
            // Email and the consent checkboxes are shown for every ticket type, which is why
            // ValidateEmail has no visibility check.
            Instance.EmailInput.gameObject.SetActive(true);
            Instance.ShowCheckboxes();
            Instance.SubmitButton.gameObject.SetActive(true);
            AdjustFieldPositions();
            HideErrors();
        }

        /// <summary>
        /// Runs on every issue change. Unlike OnCategorySet, it keeps the typed text and the
        /// current layout, and only re-shows the fields and hides stale errors.
        /// </summary>
        public void OnIssuesSet()
        {
            Instance.DungeonNameInput.gameObject.SetActive(m_showNameInput);
            Instance.DescriptionParent.gameObject.SetActive(m_showDescriptionInput);
            Instance.EmailInput.gameObject.SetActive(true);
            Instance.ShowCheckboxes();
            Instance.SubmitButton.gameObject.SetActive(true);
            HideErrors();
        }

        /// <summary>
        /// The non-short-circuit &amp; makes all three checks run, so every invalid field shows its
        /// error at once. With &amp;&amp;, a bad name would keep the email error hidden until the
        /// next attempt.
        /// </summary>
        public bool Validate()
        {
            return ValidateName(Instance.DungeonNameInput.text)
                & ValidateDescription(Instance.DescriptionInput.text)
                & ValidateEmail(Instance.EmailInput.text);
        }

        /// <summary>
        /// The hint key is the enum name in lower case; FEEDBACK_REPORT_BUG, for example, becomes
        /// feedback_report_bug.
        /// </summary>
        public void ConfirmSubmission(bool ticketReceived)
        {
            if (ticketReceived)
            {
                TutorialController.Instance.StartFormConfirmationHintSequence(TicketType.ToString().ToLower());
            }
            else
            {
                TutorialController.Instance.StartFormConfirmationErrorHintSequence();
            }
        }

        /// <summary>
        /// Chooses one of three layouts: name plus description, name only, or description only. In
        /// the name-only layout DescriptionParent is left where it is, since it is hidden.
        /// </summary>
        void AdjustFieldPositions()
        {
            if (m_showNameInput)
            {
                if (m_showDescriptionInput)
                {
                    Instance.DescriptionParent.transform.parent = Instance.DescriptionAnchor.transform;
                    Instance.EmailInput.transform.parent = Instance.LowerEmailAnchor.transform;
                    Instance.SubmitButton.transform.parent = Instance.LowerSubmitAnchor.transform;
                }
                else
                {
                    Instance.EmailInput.transform.parent = Instance.UpperEmailAnchor.transform;
                    Instance.SubmitButton.transform.parent = Instance.UpperSubmitAnchor.transform;
                }
            }
            else
            {
                // Without a name field, the description moves to SubjectAnchor and the email field
                // and submit button move to the middle anchors.
                Instance.DescriptionParent.transform.parent = Instance.SubjectAnchor.transform;
                Instance.EmailInput.transform.parent = Instance.MidEmailAnchor.transform;
                Instance.SubmitButton.transform.parent = Instance.MidSubmitAnchor.transform;
            }
            // Setting a Unity parent keeps the world position, so each element is zeroed here to
            // snap it onto its new anchor. Without this the elements would stay where they were.
            Instance.DescriptionParent.transform.localPosition = Vector3.zero;
            Instance.EmailInput.transform.localPosition = Vector3.zero;
            Instance.SubmitButton.transform.localPosition = Vector3.zero;
        }

        void HideErrors()
        {
            Instance.DungeonNameError.gameObject.SetActive(false);
            Instance.DescriptionError.gameObject.SetActive(false);
            Instance.EmailError.gameObject.SetActive(false);
        }

        /// <summary>
        /// Passes when the field is hidden. Otherwise the null/empty test runs first so Trim never
        /// sees null, then the trimmed length must reach the core-data minimum. With a minimum of
        /// 3, "  ab " trims to "ab", length 2, and fails.
        /// </summary>
        bool ValidateName(string dungeonName)
        {
            if (!m_showNameInput)
            {
                return true;
            }

            bool isNameValid = !String.IsNullOrEmpty(dungeonName)
                               && dungeonName.Trim().Length >= GameManager.CoreData.dungeon_name_min_length;
            Instance.DungeonNameError.gameObject.SetActive(!isNameValid);
            return isNameValid;
        }

        /// <summary>
        /// Skipped when the type has no description prompt. Otherwise any non-whitespace character
        /// passes, so "   " trims to length 0 and fails.
        /// </summary>
        bool ValidateDescription(string description)
        {
            if (DescriptionPrompt == null)
            {
                return true;
            }

            bool isDescriptionValid = !String.IsNullOrEmpty(description) && description.Trim().Length > 0;
            Instance.DescriptionError.gameObject.SetActive(!isDescriptionValid);
            return isDescriptionValid;
        }

        /// <summary>
        /// Checked for every type. The trimmed text must match the shared email regex, and the
        /// error label is shown exactly when it fails.
        /// </summary>
        bool ValidateEmail(string email)
        {
            bool isEmailValid = !String.IsNullOrEmpty(email) && DKConsts.c_EMAIL_REGEX.IsMatch(email.Trim());
            Instance.EmailError.gameObject.SetActive(!isEmailValid);
            return isEmailValid;
        }
    }

    /// <summary>
    /// Chooses which FormFormat the FormType setter installs.
    /// </summary>
    public enum FORM_TYPE
    {
        CONTACT_US,
        REPORT_PLAYER
    }

    /// <summary>
    /// Widgets and anchor objects assigned in the inspector. The anchors serve only as parents that
    /// AdjustFieldPositions moves DescriptionParent, EmailInput and SubmitButton onto.
    /// </summary>
    public UIDraggablePanel DragPanel;
    public GameObject Views;
    public GameObject SubjectAnchor;
    public GameObject DescriptionAnchor;
    public GameObject UpperEmailAnchor;
    public GameObject MidEmailAnchor;
    public GameObject LowerEmailAnchor;
    public GameObject UpperSubmitAnchor;
    public GameObject MidSubmitAnchor;
    public GameObject LowerSubmitAnchor;
    public UIInput DungeonNameInput;
    public UIInput DescriptionInput;
    public UIInput EmailInput;
    public UIButton SubmitButton;
    /// <summary>
    /// Email-consent options. Their handlers set m_emailType, and the loops further down show,
    /// hide, enable or disable every entry.
    /// </summary>
    public UICheckbox[] EmailTypeCheckBoxes;
    public GameObject DescriptionParent;
    public UIDraggablePanel DescriptionPanel;
    public UISprite DescriptionBackground;
    public UILabel DungeonNameError;
    public UILabel DescriptionError;
    public UILabel EmailError;
    public GameObject Background;

    /// <summary>
    /// Email focus state from the previous frame, so Update acts only on the frame where focus
    /// starts or ends.
    /// </summary>
    bool previousEmailSelected = false;
    /// <summary>
    /// Built once in Initialize and never replaced. TicketFormats is indexed by TICKET_TYPE.
    /// </summary>
    private readonly FormFormat ContactFormFormat = new FormFormat();
    private readonly FormFormat ReportFormFormat = new FormFormat();
    private readonly Disclaimer FeedbackDisclaimer = new Disclaimer();
    private readonly List<TicketFormat> TicketFormats = new List<TicketFormat>();
    /// <summary>
    /// Maps a localized issue label to its issue kind. Filled in LoadIssues and read with
    /// currentIssue when the ticket is built.
    /// </summary>
    private readonly Dictionary<string, SPEND_ISSUE_TYPE> SpendIssues = new Dictionary<string, SPEND_ISSUE_TYPE>();
    private readonly Dictionary<string, STORE_ISSUE_TYPE> StoreIssues = new Dictionary<string, STORE_ISSUE_TYPE>();

    /// <summary>
    /// Both are null until FormType and OnCategoryChanged set them. The submit button stays hidden
    /// until a category sets m_ticketFormat, because HideInputs hides it and OnCategorySet shows
    /// it.
    /// </summary>
    private FormFormat m_formFormat;
    private TicketFormat m_ticketFormat;
    /// <summary>
    /// The last labels chosen in the dropdowns. They serve as the keys for the subtype and issue
    /// lookups at submit time.
    /// </summary>
    private string currentCategory = string.Empty;
    private string currentIssue = string.Empty;
    /// <summary>
    /// The first FormView to run Initialize; TicketFormat reaches the widgets only through this.
    /// </summary>
    static private FormView Instance;
    /// <summary>
    /// True while the background is tweened up for a focused input. It keeps the tween from
    /// restarting every frame and tells OnDisable and Update to move it back.
    /// </summary>
    private bool m_inputMoved;
    /// <summary>
    /// Consent value sent with the email address. It starts at the both-senders value and changes
    /// only when a checkbox reports itself active.
    /// </summary>
    dkprotocol.SubmitEmailAddressRequest.ReceiveEmailType m_emailType = dkprotocol.SubmitEmailAddressRequest.ReceiveEmailType.EMAIL_FROM_EA_DK;

    /// <summary>
    /// Write-only. Must be set before OnCategoryChanged or ShowNegativeFeedbackForm, both of which
    /// read m_formFormat.
    /// </summary>
    public FORM_TYPE FormType
    {
        set
        {
            if (value == FORM_TYPE.CONTACT_US)
            {
                m_formFormat = ContactFormFormat;
            }
            else
            {
                m_formFormat = ReportFormFormat;
            }
            OnFormTypeChanged();
        }
    }

    #region Messages

    /// <summary>
    /// Initialize must come first because it sets Instance and builds the tables. The character
    /// limits come from core data and are cast to int.
    /// </summary>
    protected virtual void Awake()
    {
        Initialize();
        DungeonNameInput.maxChars = (int)GameManager.CoreData.dungeon_name_max_length;
        DescriptionInput.maxChars = (int)GameManager.CoreData.form_message_character_limit;
        EmailInput.maxChars = (int)GameManager.CoreData.form_email_character_limit;
        // Paired with RegisterForEvents(false) in OnDestroy, so the net event stops calling into a
        // destroyed view.
        RegisterForEvents(true);
    }

    void OnEnable()
    {
        // Only single touch is allowed while the form is open; OnDisable turns multitouch back on.
        Input.multiTouchEnabled = false;
        ResetForm();
    }

    void OnDisable()
    {
        Input.multiTouchEnabled = true;
        if (m_inputMoved)
        {
            // A zero-duration tween snaps the form back to its resting position, so it reopens
            // unshifted.
            TweenPosition.Begin(Background.transform.parent.gameObject, 0f, new Vector3(0f, 0f, 0f));
            m_inputMoved = false;
        }
    }

    void OnDestroy()
    {
        RegisterForEvents(false);
    }

    void Update()
    {
        // Runs only while the description input object's own active flag is set.
        if (DescriptionInput.gameObject.activeSelf)
        {
            bool isSelected = EmailInput.selected;
            if (previousEmailSelected != isSelected)
            {
                UIDraggablePanel panel = EmailInput.GetComponent<UIDragPanelContents>().draggablePanel;
                // Clamping is turned off while email has focus, so the panel can be moved past its
                // bounds.
                panel.restrictWithinPanel = !isSelected;
                if (isSelected)
                {
                    // Scrolls to the end, then moves by a distance that is larger when the name
                    // field is shown. With the name field and a panel y scale of 1, the move is
                    // 250 - 1 = 249 along y.
                    panel.verticalScrollBar.GetComponent<UIScrollBar>().scrollValue = 1.0f;
                    float adjustDistance = DungeonNameInput.gameObject.activeSelf ? 250.0f : 170.0f;
                    Vector3 moveVector = new Vector3(0.0f, adjustDistance - panel.gameObject.transform.localScale.y, 0.0f);
                    panel.MoveRelative(moveVector);
                }
                previousEmailSelected = isSelected;
            }
        }

        // Shifts the form so the focused input comes into view. The target is the input's bottom
        // edge in Views space plus a quarter of the background's y scale. A bottom of -300 and a
        // scale of 400 give -300 + 100 = -200, so the parent tweens over one second to y 200.
        System.Action<Transform> BackgroundMovement =
            (Transform trans) =>
            {
                // Runs once per focus session. Moving focus straight from one input to another
                // keeps the first offset, because m_inputMoved stays true.
                if (m_inputMoved == false)
                {
                    Bounds bg_bounds = NGUIMath.CalculateRelativeWidgetBounds(Views.transform, trans);
                    float inputTop = bg_bounds.min.y;
                    float pixelDiff = Background.transform.localScale.y * 0.25f;
                    inputTop += pixelDiff;
                    TweenPosition.Begin(Background.transform.parent.gameObject, 1f, new Vector3(0f, Math.Abs(inputTop), 0f));
                    m_inputMoved = true;
                }
            };

        // Description takes priority, then email, then the name field. When none has focus, the
        // offset is tweened back to zero.
        if (DescriptionInput.selected)
        {
            BackgroundMovement(DescriptionInput.gameObject.transform);
        }
        else if (EmailInput.selected)
        {
            BackgroundMovement(EmailInput.gameObject.transform);
        }
        else if (DungeonNameInput.selected)
        {
            BackgroundMovement(DungeonNameInput.gameObject.transform);
        }
        else if (m_inputMoved)
        {
            TweenPosition.Begin(Background.transform.parent.gameObject, 1f, new Vector3(0f, 0f, 0f));
            m_inputMoved = false;
        }
    }

    #endregion

    #region Public

    /// <summary>
    /// Opens the negative-feedback category directly, which also brings up the feedback disclaimer.
    /// FormType must be CONTACT_US, since this label exists only in the contact table; otherwise
    /// the lookup misses and type 0 is used.
    /// </summary>
    public void ShowNegativeFeedbackForm()
    {
        OnCategoryChanged(StringTables.Support["CONTACT_CATEGORY_NEGATIVE"]);
    }

    #endregion

    #region Handlers

    /// <summary>
    /// Instance is claimed only when empty, so a second FormView leaves it pointing at the first.
    /// The labels are read from string tables before the three Load methods build tables that use
    /// the same text.
    /// </summary>
    void Initialize()
    {
        if (Instance == null)
        {
            Instance = this;
        }

        DungeonNameInput.defaultText = StringTables.Support.GetValue("REPORT_NAME_PROMPT");
        DungeonNameError.text = StringTables.Support.GetValue("REPORT_NAME_ERROR");
        EmailInput.defaultText = StringTables.Support.GetValue("FORM_EMAIL_PROMPT");
        EmailError.text = StringTables.Support.GetValue("FORM_EMAIL_ERROR");

        FeedbackDisclaimer.Title = StringTables.Support.GetValue("FEEDBACK_DISCLAIMER_TITLE");
        FeedbackDisclaimer.Text = StringTables.Support.GetValue("FEEDBACK_DISCLAIMER_TEXT");
        FeedbackDisclaimer.LinkButton = StringTables.Ui.GetValue("SETTINGS_BUTTON_TOS");
        FeedbackDisclaimer.AcceptButton = StringTables.Support.GetValue("FEEDBACK_DISCLAIMER_BUTTON");
        // The terms URL is chosen by key and by the legal language code.
        FeedbackDisclaimer.LinkURL = StringTables.Info_Urls["TERMS_URL", StringTables.EALegalLanguageCode];
        FeedbackDisclaimer.WebsiteTitle = LoadingScreen.PrepatchStrings["TERMS_BUTTON_AND_WEBVIEW_TEXT"];

        LoadFormFormats();
        LoadTicketFormats();
        LoadIssues();
    }

    /// <summary>
    /// Maps each localized category label to a ticket type and, except for purchase and spend, a
    /// subtype. Dictionary.Add throws on a repeated key, so two categories with the same translated
    /// text would fail here. The prompt added at index 0 of Categories is not a key, so choosing it
    /// finds no type.
    /// </summary>
    private void LoadFormFormats()
    {
        ContactFormFormat.TicketTypesByCategory = new Dictionary<string, TICKET_TYPE>();
        ContactFormFormat.TicketSubtypesByCategory = new Dictionary<string, TICKET_SUBTYPE>();
        ReportFormFormat.TicketTypesByCategory = new Dictionary<string, TICKET_TYPE>();
        ReportFormFormat.TicketSubtypesByCategory = new Dictionary<string, TICKET_SUBTYPE>();

        string key = StringTables.Support.GetValue("CONTACT_CATEGORY_PURCHASE");
        ContactFormFormat.TicketTypesByCategory.Add(key, TICKET_TYPE.STORE_PURCHASE_ISSUE);

        key = StringTables.Support.GetValue("CONTACT_CATEGORY_SPEND");
        ContactFormFormat.TicketTypesByCategory.Add(key, TICKET_TYPE.RESOURCE_SPENDING_ISSUE);

        key = StringTables.Support.GetValue("CONTACT_CATEGORY_POSITIVE");
        ContactFormFormat.TicketTypesByCategory.Add(key, TICKET_TYPE.FEEDBACK_REPORT);
        ContactFormFormat.TicketSubtypesByCategory.Add(key, TICKET_SUBTYPE.FEEDBACK_TYPE_POSITIVE);

        key = StringTables.Support.GetValue("CONTACT_CATEGORY_NEGATIVE");
        ContactFormFormat.TicketTypesByCategory.Add(key, TICKET_TYPE.FEEDBACK_REPORT);
        ContactFormFormat.TicketSubtypesByCategory.Add(key, TICKET_SUBTYPE.FEEDBACK_TYPE_NEGATIVE);

        key = StringTables.Support.GetValue("CONTACT_CATEGORY_BUG");
        ContactFormFormat.TicketTypesByCategory.Add(key, TICKET_TYPE.FEEDBACK_REPORT_BUG);
        ContactFormFormat.TicketSubtypesByCategory.Add(key, TICKET_SUBTYPE.FEEDBACK_TYPE_BUG_REPORT);

        // Several report categories share HARRASSMENT_REPORT and differ only by subtype, which
        // ParseHarassmentType sends as harassment_type.
        key = StringTables.Support.GetValue("REPORT_CATEGORY_NAME");
        ReportFormFormat.TicketTypesByCategory.Add(key, TICKET_TYPE.OFFENSIVE_CONTENT_REPORT_NAME);
        ReportFormFormat.TicketSubtypesByCategory.Add(key, TICKET_SUBTYPE.OFFENSIVE_TYPE_BAD_DUNGEON_NAME);

        key = StringTables.Support.GetValue("REPORT_CATEGORY_CONTENT");
        ReportFormFormat.TicketTypesByCategory.Add(key, TICKET_TYPE.OFFENSIVE_CONTENT_REPORT);
        ReportFormFormat.TicketSubtypesByCategory.Add(key, TICKET_SUBTYPE.OFFENSIVE_TYPE_GENERAL);

        key = StringTables.Support.GetValue("REPORT_CATEGORY_BEHAVIOR");
        ReportFormFormat.TicketTypesByCategory.Add(key, TICKET_TYPE.HARRASSMENT_REPORT);
        ReportFormFormat.TicketSubtypesByCategory.Add(key, TICKET_SUBTYPE.HARASSMENT_TYPE_GENERAL);

        key = StringTables.Support.GetValue("REPORT_CATEGORY_VIOLENCE");
        ReportFormFormat.TicketTypesByCategory.Add(key, TICKET_TYPE.HARRASSMENT_REPORT);
        ReportFormFormat.TicketSubtypesByCategory.Add(key, TICKET_SUBTYPE.HARASSMENT_TYPE_VIOLENCE);

        key = StringTables.Support.GetValue("REPORT_CATEGORY_TERRORISM");
        ReportFormFormat.TicketTypesByCategory.Add(key, TICKET_TYPE.HARRASSMENT_REPORT);
        ReportFormFormat.TicketSubtypesByCategory.Add(key, TICKET_SUBTYPE.HARASSMENT_TYPE_TERRORISM);

        key = StringTables.Support.GetValue("REPORT_CATEGORY_SUICIDE");
        ReportFormFormat.TicketTypesByCategory.Add(key, TICKET_TYPE.HARRASSMENT_REPORT);
        ReportFormFormat.TicketSubtypesByCategory.Add(key, TICKET_SUBTYPE.HARASSMENT_TYPE_SUICIDE);

        key = StringTables.Support.GetValue("REPORT_CATEGORY_ENDANGERMENT");
        ReportFormFormat.TicketTypesByCategory.Add(key, TICKET_TYPE.HARRASSMENT_REPORT);
        ReportFormFormat.TicketSubtypesByCategory.Add(key, TICKET_SUBTYPE.HARASSMENT_TYPE_CHILD_ENDANGERMENT);

        key = StringTables.Support.GetValue("REPORT_CATEGORY_SOLICITATION");
        ReportFormFormat.TicketTypesByCategory.Add(key, TICKET_TYPE.HARRASSMENT_REPORT);
        ReportFormFormat.TicketSubtypesByCategory.Add(key, TICKET_SUBTYPE.HARASSMENT_TYPE_CHILD_SOLICITATION);

        string prompt = StringTables.Support.GetValue("FORM_CATEGORY_PROMPT");

        ContactFormFormat.Categories = new List<string>(ContactFormFormat.TicketTypesByCategory.Keys);
        ContactFormFormat.Categories.Insert(0, prompt);

        ReportFormFormat.Categories = new List<string>(ReportFormFormat.TicketTypesByCategory.Keys);
        ReportFormFormat.Categories.Insert(0, prompt);
    }

    private void LoadTicketFormats()
    {
        List<string> lstStorePurchaseIssues = StringTables.Support.GetValuesBySubstring("PURCHASE_CATEGORY");
        lstStorePurchaseIssues.Insert(0, StringTables.Support.GetValue("CONTACT_PURCHASE_PROMPT"));

        List<string> lstResourceSpendingIssues = StringTables.Support.GetValuesBySubstring("SPEND_CATEGORY");
        lstResourceSpendingIssues.Insert(0, StringTables.Support.GetValue("CONTACT_SPEND_PROMPT"));

        string issuePrompt = StringTables.Support.GetValue("CONTACT_ISSUE_PROMPT");

        string errorPrompt = StringTables.Support.GetValue("CONTACT_DESCRIPTION_ERROR");
        string contactFeedbackPrompt = StringTables.Support.GetValue("CONTACT_FEEDBACK_PROMPT");
        string contactFeedbackError = errorPrompt;

        string reportContentPrompt = StringTables.Support.GetValue("REPORT_DESCRIPTION_PROMPT");
        string reportContentError = StringTables.Support.GetValue("REPORT_DESCRIPTION_ERROR");

        // Refilled in TICKET_TYPE order because OnCategoryChanged indexes this list with
        // (int)type. Adding, removing or reordering an entry without changing the enum the same
        // way would pair categories with the wrong layout.
        TicketFormats.Clear();

        TicketFormat fmt = new TicketFormat(TICKET_TYPE.STORE_PURCHASE_ISSUE, lstStorePurchaseIssues, issuePrompt, errorPrompt);
        TicketFormats.Add(fmt);

        fmt = new TicketFormat(TICKET_TYPE.RESOURCE_SPENDING_ISSUE, lstResourceSpendingIssues, issuePrompt, errorPrompt);
        TicketFormats.Add(fmt);

        // Harassment and general content reports ask for a dungeon name and a description; the
        // name-report format below asks for the name alone.
        fmt = new TicketFormat(TICKET_TYPE.HARRASSMENT_REPORT, true, reportContentPrompt, reportContentError);
        TicketFormats.Add(fmt);

        fmt = new TicketFormat(TICKET_TYPE.OFFENSIVE_CONTENT_REPORT, true, reportContentPrompt, reportContentError);
        TicketFormats.Add(fmt);

        fmt = new TicketFormat(TICKET_TYPE.OFFENSIVE_CONTENT_REPORT_NAME, true);
        TicketFormats.Add(fmt);

        // Both feedback formats show the description and email fields but no name field. The bug
        // format reuses the issue prompt and the contact error text.
        fmt = new TicketFormat(TICKET_TYPE.FEEDBACK_REPORT, contactFeedbackPrompt, contactFeedbackError);
        TicketFormats.Add(fmt);

        fmt = new TicketFormat(TICKET_TYPE.FEEDBACK_REPORT_BUG, issuePrompt, errorPrompt);
        TicketFormats.Add(fmt);
    }

    /// <summary>
    /// Maps localized issue labels back to issue kinds for the ticket's store and spend fields. As
    /// in LoadFormFormats, a repeated label would make Add throw.
    /// </summary>
    private void LoadIssues()
    {
        StoreIssues.Clear();
        SpendIssues.Clear();

        StoreIssues.Add(StringTables.Support.GetValue("PURCHASE_CATEGORY_GEMS"), STORE_ISSUE_TYPE.STORE_ISSUE_TYPE_GEMS);
        StoreIssues.Add(StringTables.Support.GetValue("PURCHASE_CATEGORY_BOOST"), STORE_ISSUE_TYPE.STORE_ISSUE_TYPE_BOOSTS);
        StoreIssues.Add(StringTables.Support.GetValue("PURCHASE_CATEGORY_IMPS"), STORE_ISSUE_TYPE.STORE_ISSUE_TYPE_IMPS);
        StoreIssues.Add(StringTables.Support.GetValue("PURCHASE_CATEGORY_RESOURCES"), STORE_ISSUE_TYPE.STORE_ISSUE_TYPE_RESOURCES);
        StoreIssues.Add(StringTables.Support.GetValue("PURCHASE_CATEGORY_RUSH"), STORE_ISSUE_TYPE.STORE_ISSUE_TYPE_RUSH);
        StoreIssues.Add(StringTables.Support.GetValue("PURCHASE_CATEGORY_DAILY"), STORE_ISSUE_TYPE.STORE_ISSUE_TYPE_RAID);

        SpendIssues.Add(StringTables.Support.GetValue("SPEND_CATEGORY_BUILDING"), SPEND_ISSUE_TYPE.SPEND_ISSUE_TYPE_ROOM_TRAP);
        SpendIssues.Add(StringTables.Support.GetValue("SPEND_CATEGORY_SPELL"), SPEND_ISSUE_TYPE.SPEND_ISSUE_TYPE_SPELL);
        SpendIssues.Add(StringTables.Support.GetValue("SPEND_CATEGORY_MINION"), SPEND_ISSUE_TYPE.SPEND_ISSUE_TYPE_MINION);
        SpendIssues.Add(StringTables.Support.GetValue("SPEND_CATEGORY_RAID"), SPEND_ISSUE_TYPE.SPEND_ISSUE_TYPE_RAID);
    }

    void OnFormTypeChanged()
    {
    }

    void OnCategoriesOpenChanged(bool open)
    {
    }

    void OnIssuesOpenChanged(bool open)
    {
    }

    /// <summary>
    /// Moves the description input's collider so its center follows the scrolled panel. The y
    /// becomes the negative of the panel's local y, so a panel at y 40 puts the center at -40, with
    /// x and z kept. Vector3 is a struct, so the change only takes effect through the final
    /// assignment.
    /// </summary>
    void OnDescriptionPanelScroll()
    {
        Vector3 initialCenter = ((BoxCollider)DescriptionInput.collider).center;
        Vector3 newCenter = ((BoxCollider)DescriptionInput.collider).center;
        newCenter.Set(initialCenter.x, -DescriptionPanel.transform.localPosition.y, initialCenter.z);
        ((BoxCollider)DescriptionInput.collider).center = newCenter;
    }

    /// <summary>
    /// Keeps the newest text in view. Line capacity is the background height over the label's line
    /// height, minus one: 200 and 20 give 9. The printed size times the label's x scale over the
    /// line width estimates the wrapped lines: 30 by 1 at scale 20 with width 300 gives 2, which
    /// fits.
    /// </summary>
    void OnDescriptionInputChanged()
    {
        Vector2 inputTextSize = DescriptionInput.label.font.CalculatePrintedSize(DescriptionInput.text, false, DescriptionInput.label.symbolStyle);
        int currentMaxLines = Mathf.FloorToInt(DescriptionBackground.transform.localScale.y / DescriptionInput.label.transform.localScale.y) - 1;
        bool isCurrentTooBig = inputTextSize.x * inputTextSize.y * DescriptionInput.label.transform.localScale.x
            / DescriptionInput.label.lineWidth > currentMaxLines;
        // The pivot flips only when it disagrees with the size, so repeated calls do not toggle
        // it. Bottom-left with reset position (0, 1) keeps the last line visible once the text
        // overflows.
        if (isCurrentTooBig && DescriptionInput.label.pivot == UIWidget.Pivot.TopLeft)
        {
            DescriptionInput.label.pivot = UIWidget.Pivot.BottomLeft;
            DescriptionPanel.relativePositionOnReset = new Vector2(0.0f, 1.0f);
        }
        else if (!isCurrentTooBig && DescriptionInput.label.pivot == UIWidget.Pivot.BottomLeft)
        {
            DescriptionInput.label.pivot = UIWidget.Pivot.TopLeft;
            DescriptionPanel.relativePositionOnReset = new Vector2(0.0f, 0.0f);
        }
        // Applied on every change so the panel follows the text as it grows or shrinks.
        DescriptionPanel.ResetPosition();
    }

    /// <summary>
    /// Invalid input only shows error labels and sends nothing. After a send, the inputs stay
    /// disabled until ResetForm runs on the next OnEnable, which blocks a second submission.
    /// </summary>
    void OnSubmit()
    {
        if (m_ticketFormat.Validate())
        {
            DisableInput(true);
            SendTicket();
            // The email request goes out as its own message after the ticket, whatever consent
            // value is chosen, EMAIL_NONE included.
            SubmitEmailAddress();
        }
    }

    /// <summary>
    /// Each checkbox handler acts only on its activation event, so the last checked option wins and
    /// uncheck events change nothing.
    /// </summary>
    void DKChecked(bool isActive)
    {
        if (isActive)
        {
            m_emailType = dkprotocol.SubmitEmailAddressRequest.ReceiveEmailType.EMAIL_FROM_DK_ONLY;
        }
    }

    void EAChecked(bool isActive)
    {
        if (isActive)
        {
            m_emailType = dkprotocol.SubmitEmailAddressRequest.ReceiveEmailType.EMAIL_FROM_EA_ONLY;
        }
    }

    void BothChecked(bool isActive)
    {
        if (isActive)
        {
            m_emailType = dkprotocol.SubmitEmailAddressRequest.ReceiveEmailType.EMAIL_FROM_EA_DK;
        }
    }

    void NoneChecked(bool isActive)
    {
        if (isActive)
        {
            m_emailType = dkprotocol.SubmitEmailAddressRequest.ReceiveEmailType.EMAIL_NONE;
        }
    }

    #endregion

    #region Properties

    /// <summary>
    /// Runs on every enable. It clears the text, hides everything but the category choice, and
    /// re-enables input after an earlier submit.
    /// </summary>
    void ResetForm()
    {
        DungeonNameInput.text = null;
        DescriptionInput.text = null;
        EmailInput.text = null;
        HideInputs();
        DisableInput(false);
    }

    void HideInputs()
    {
        DungeonNameInput.gameObject.SetActive(false);
        DescriptionParent.gameObject.SetActive(false);
        EmailInput.gameObject.SetActive(false);
        SubmitButton.gameObject.SetActive(false);
        HideCheckboxes();
        HideErrorMessages();
    }

    /// <summary>
    /// Turning off the colliders stops touches from reaching the inputs; the submit button uses its
    /// own enabled flag instead.
    /// </summary>
    void DisableInput(bool disable)
    {
        DungeonNameInput.collider.enabled = !disable;
        DescriptionInput.collider.enabled = !disable;
        EmailInput.collider.enabled = !disable;
        SubmitButton.isEnabled = !disable;
        if (disable)
        {
            DisableCheckboxes();
        }
        else
        {
            EnableCheckboxes();
        }
    }

    void HideErrorMessages()
    {
        DungeonNameError.gameObject.SetActive(false);
        DescriptionError.gameObject.SetActive(false);
        EmailError.gameObject.SetActive(false);
    }

    /// <summary>
    /// These two toggle the active state, which shows or hides the boxes; the two below toggle each
    /// component's enabled flag instead.
    /// </summary>
    void ShowCheckboxes()
    {
        for (int screenIdx = 0; screenIdx < EmailTypeCheckBoxes.Length; screenIdx++)
        {
            EmailTypeCheckBoxes[screenIdx].gameObject.SetActive(true);
        }
    }

    void HideCheckboxes()
    {
        for (int screenIdx = 0; screenIdx < EmailTypeCheckBoxes.Length; screenIdx++)
        {
            EmailTypeCheckBoxes[screenIdx].gameObject.SetActive(false);
        }
    }

    void DisableCheckboxes()
    {
        for (int screenIdx = 0; screenIdx < EmailTypeCheckBoxes.Length; screenIdx++)
        {
            EmailTypeCheckBoxes[screenIdx].enabled = false;
        }
    }

    void EnableCheckboxes()
    {
        for (int screenIdx = 0; screenIdx < EmailTypeCheckBoxes.Length; screenIdx++)
        {
            EmailTypeCheckBoxes[screenIdx].enabled = true;
        }
    }

    /// <summary>
    /// Resolves the label through the current form's table. For a missing label, such as the prompt
    /// entry, TryGetValue leaves type at 0 (STORE_PURCHASE_ISSUE), and that format is used.
    /// Feedback types also open the disclaimer before OnIssueNotSet lays out the fields.
    /// </summary>
    public void OnCategoryChanged(string newCategory)
    {
        currentCategory = newCategory;
        TICKET_TYPE type;

        //determine type
        m_formFormat.TicketTypesByCategory.TryGetValue(newCategory, out type);
        m_ticketFormat = TicketFormats[(int)type];
        if (type == TICKET_TYPE.FEEDBACK_REPORT || type == TICKET_TYPE.FEEDBACK_REPORT_BUG)
        {
            FeedbackDisclaimer.Show();
        }

        OnIssueNotSet();
    }

    void OnIssueNotSet()
    {
        m_ticketFormat.OnCategorySet();
    }

    /// <summary>
    /// Only records the issue for the submit-time lookup; typed text stays.
    /// </summary>
    public void OnIssueChanged(string newIssue)
    {
        currentIssue = newIssue;

        m_ticketFormat.OnIssuesSet();
    }

    /// <summary>
    /// Clears back-key callbacks and hides the settings menu only while the build-mode state is
    /// current; otherwise the form stays as it is.
    /// </summary>
    private void CloseWindow()
    {
        if (DkUtil.IsCurrentGameState<BuildModeState>())
        {
            BackKeyController.ClearCallbacks();
            MenuUIController.HideSettingsMenu();
        }
    }

    /// <summary>
    /// A single switch adds or removes the same three handlers, so the two lists stay in step.
    /// </summary>
    private void RegisterForEvents(bool register)
    {
        if (register)
        {
            DescriptionPanel.onDragFinished += OnDescriptionPanelScroll;
            DescriptionInput.OnTextChanged += OnDescriptionInputChanged;
            ClientNet.OnFormResponseReceived += ClientNet_OnFormResponseReceived;
        }
        else
        {
            DescriptionPanel.onDragFinished -= OnDescriptionPanelScroll;
            DescriptionInput.OnTextChanged -= OnDescriptionInputChanged;
            ClientNet.OnFormResponseReceived -= ClientNet_OnFormResponseReceived;
        }
    }

    /// <summary>
    /// Fills the ticket, logs its type, platform and version to telemetry, and sends it
    /// uncompressed. The reply arrives through ClientNet_OnFormResponseReceived.
    /// </summary>
    private void SendTicket()
    {
        dkprotocol.SubmitCSTicket message = new dkprotocol.SubmitCSTicket();
        CollectTicketInformation(ref message);

        TelemetryManager.LogCSTicketSubmitted(message.issue_type.ToString(), message.platform.ToString(), message.client_version);

        ClientNet.SendMessageToUEP(dkprotocol.MessageType.MsgType_SubmitCSTicket, message, ClientNet.Compression.None);
    }

    private void SubmitEmailAddress()
    {
        var submitEmailRequest = new dkprotocol.SubmitEmailAddressRequest();
        submitEmailRequest.email_address = EmailInput.text.Trim();
        submitEmailRequest.type = m_emailType;
        submitEmailRequest.source = dkprotocol.SubmitEmailAddressRequest.SubmitEmailSource.TICKET;
        ClientNet.SendMessageToUEP(dkprotocol.MessageType.MsgType_SubmitEmailAddressRequest, submitEmailRequest, ClientNet.Compression.None);
    }

    /// <summary>
    /// Closes first, then starts the success or error hint for the current ticket format.
    /// </summary>
    private void ClientNet_OnFormResponseReceived(bool ticketCollectedOk)
    {
        CloseWindow();
        m_ticketFormat.ConfirmSubmission(ticketCollectedOk);
    }

    /// <summary>
    /// Fills the shared fields first, then the optional ones. Each Parse and Set method sets or
    /// clears its own Specified flag, so only the fields that apply to this ticket are marked.
    /// </summary>
    private void CollectTicketInformation(ref dkprotocol.SubmitCSTicket ticketMessage)
    {
        ticketMessage.issue_type = ParseTicketType();
        ticketMessage.e_mail = EmailInput.text.Trim();
        // Device model and operating system joined with a slash.
        ticketMessage.hardware = String.Format("{0}/{1}", SystemInfo.deviceModel, SystemInfo.operatingSystem);
        ticketMessage.time_zone = GetTimeZone();
        ticketMessage.language = StringTables.LanguageCode;
        // Line breaks in the version string become dots, so "1.2\n345" becomes "1.2.345".
        ticketMessage.client_version = ClientNet.VersionString.Replace("\n", ".");
        ticketMessage.mobile_id = NimbleController.GetMobileID();

        // Any platform other than the three listed is sent as unknown.
        switch (DKConsts.Platform)
        {
            case PlatformType.PT_AMAZON:
                ticketMessage.platform = dkprotocol.SubmitCSTicket.PlatformType.PLATFORM_AMAZON;
                break;
            case PlatformType.PT_ANDROID:
                ticketMessage.platform = dkprotocol.SubmitCSTicket.PlatformType.PLATFORM_GOOGLE;
                break;
            case PlatformType.PT_IOS:
                ticketMessage.platform = dkprotocol.SubmitCSTicket.PlatformType.PLATFORM_APPLE;
                break;
            default:
                ticketMessage.platform = dkprotocol.SubmitCSTicket.PlatformType.PLATFORM_UNKNOWN;
                break;
        }

        // The subtype parsers read the category, while the store and spend parsers read
        // currentIssue.
        string category = currentCategory;

        ParseStoreIssueType(ref ticketMessage);
        ParseSpendIssueType(ref ticketMessage);
        ParseHarassmentType(category, ref ticketMessage);
        ParseOffensiveContentType(category, ref ticketMessage);
        ParseFeedbackType(category, ref ticketMessage);

        SetDungeonName(ref ticketMessage);
        SetDescription(ref ticketMessage);
    }

    /// <summary>
    /// Two local types each map to a wider protocol type: the name report becomes an
    /// offensive-content report and bug feedback becomes a feedback report. The subtype fields
    /// carry the difference.
    /// </summary>
    private dkprotocol.SubmitCSTicket.CSTicketType ParseTicketType()
    {
        switch (m_ticketFormat.TicketType)
        {
            case TICKET_TYPE.STORE_PURCHASE_ISSUE:
                return dkprotocol.SubmitCSTicket.CSTicketType.TICKET_TYPE_STORE_PURCHASE_ISSUE;
            case TICKET_TYPE.RESOURCE_SPENDING_ISSUE:
                return dkprotocol.SubmitCSTicket.CSTicketType.TICKET_TYPE_SPEND_ISSUE;
            case TICKET_TYPE.HARRASSMENT_REPORT:
                return dkprotocol.SubmitCSTicket.CSTicketType.TICKET_TYPE_HARASSMENT_REPORT;
            case TICKET_TYPE.OFFENSIVE_CONTENT_REPORT:
                return dkprotocol.SubmitCSTicket.CSTicketType.TICKET_TYPE_OFFENSIVE_CONTENT_REPORT;
            case TICKET_TYPE.OFFENSIVE_CONTENT_REPORT_NAME:
                return dkprotocol.SubmitCSTicket.CSTicketType.TICKET_TYPE_OFFENSIVE_CONTENT_REPORT;
            case TICKET_TYPE.FEEDBACK_REPORT:
                return dkprotocol.SubmitCSTicket.CSTicketType.TICKET_TYPE_FEEDBACK_REPORT;
            case TICKET_TYPE.FEEDBACK_REPORT_BUG:
                return dkprotocol.SubmitCSTicket.CSTicketType.TICKET_TYPE_FEEDBACK_REPORT;
            default:
                return dkprotocol.SubmitCSTicket.CSTicketType.TICKET_TYPE_FEEDBACK_REPORT;
        }
    }

    /// <summary>
    /// A label missing from StoreIssues, such as a spend issue or the prompt, clears the flag and
    /// leaves store_issue_type unset.
    /// </summary>
    private void ParseStoreIssueType(ref dkprotocol.SubmitCSTicket ticketMessage)
    {
        STORE_ISSUE_TYPE predefinedValue;
        if (!StoreIssues.TryGetValue(currentIssue, out predefinedValue))
        {
            ticketMessage.store_issue_typeSpecified = false;
            return;
        }
        dkprotocol.SubmitCSTicket.StoreIssueType messageValue;
        switch (predefinedValue)
        {
            case STORE_ISSUE_TYPE.STORE_ISSUE_TYPE_GEMS:
                messageValue = dkprotocol.SubmitCSTicket.StoreIssueType.STORE_ISSUE_TYPE_GEMS;
                break;
            case STORE_ISSUE_TYPE.STORE_ISSUE_TYPE_BOOSTS:
                messageValue = dkprotocol.SubmitCSTicket.StoreIssueType.STORE_ISSUE_TYPE_BOOSTS;
                break;
            case STORE_ISSUE_TYPE.STORE_ISSUE_TYPE_IMPS:
                messageValue = dkprotocol.SubmitCSTicket.StoreIssueType.STORE_ISSUE_TYPE_IMPS;
                break;
            case STORE_ISSUE_TYPE.STORE_ISSUE_TYPE_RESOURCES:
                messageValue = dkprotocol.SubmitCSTicket.StoreIssueType.STORE_ISSUE_TYPE_RESOURCES;
                break;
            case STORE_ISSUE_TYPE.STORE_ISSUE_TYPE_RUSH:
                messageValue = dkprotocol.SubmitCSTicket.StoreIssueType.STORE_ISSUE_TYPE_RUSH;
                break;
            case STORE_ISSUE_TYPE.STORE_ISSUE_TYPE_RAID:
                messageValue = dkprotocol.SubmitCSTicket.StoreIssueType.STORE_ISSUE_TYPE_RAID;
                break;
            default:
                ticketMessage.store_issue_typeSpecified = false;
                return;
        }
        ticketMessage.store_issue_typeSpecified = true;
        ticketMessage.store_issue_type = messageValue;
    }

    /// <summary>
    /// Works like ParseStoreIssueType, but against SpendIssues and the spend fields.
    /// </summary>
    private void ParseSpendIssueType(ref dkprotocol.SubmitCSTicket ticketMessage)
    {
        SPEND_ISSUE_TYPE predefinedValue;
        if (!SpendIssues.TryGetValue(currentIssue, out predefinedValue))
        {
            ticketMessage.spend_issue_typeSpecified = false;
            return;
        }
        dkprotocol.SubmitCSTicket.SpendIssueType messageValue;
        switch (predefinedValue)
        {
            case SPEND_ISSUE_TYPE.SPEND_ISSUE_TYPE_ROOM_TRAP:
                messageValue = dkprotocol.SubmitCSTicket.SpendIssueType.SPEND_ISSUE_TYPE_ROOM_TRAP;
                break;
            case SPEND_ISSUE_TYPE.SPEND_ISSUE_TYPE_SPELL:
                messageValue = dkprotocol.SubmitCSTicket.SpendIssueType.SPEND_ISSUE_TYPE_SPELL;
                break;
            case SPEND_ISSUE_TYPE.SPEND_ISSUE_TYPE_MINION:
                messageValue = dkprotocol.SubmitCSTicket.SpendIssueType.SPEND_ISSUE_TYPE_MINION;
                break;
            case SPEND_ISSUE_TYPE.SPEND_ISSUE_TYPE_RAID:
                messageValue = dkprotocol.SubmitCSTicket.SpendIssueType.SPEND_ISSUE_TYPE_RAID;
                break;
            default:
                ticketMessage.spend_issue_typeSpecified = false;
                return;
        }
        ticketMessage.spend_issue_typeSpecified = true;
        ticketMessage.spend_issue_type = messageValue;
    }

    /// <summary>
    /// All three subtype parsers look up the same category, and each recognises only its own
    /// subtypes. For the violence category this one sends HARASSMENT_TYPE_VIOLENCE, while the
    /// offensive and feedback parsers fall to default and clear their flags. Purchase and spend
    /// categories have no entry, so all three flags are cleared.
    /// </summary>
    private void ParseHarassmentType(string category, ref dkprotocol.SubmitCSTicket ticketMessage)
    {
        TICKET_SUBTYPE predefinedValue;
        if (!m_formFormat.TicketSubtypesByCategory.TryGetValue(category, out predefinedValue))
        {
            ticketMessage.harassment_typeSpecified = false;
            return;
        }
        dkprotocol.SubmitCSTicket.HarassmentType messageValue;
        switch (predefinedValue)
        {
            case TICKET_SUBTYPE.HARASSMENT_TYPE_VIOLENCE:
                messageValue = dkprotocol.SubmitCSTicket.HarassmentType.HARASSMENT_TYPE_VIOLENCE;
                break;
            case TICKET_SUBTYPE.HARASSMENT_TYPE_TERRORISM:
                messageValue = dkprotocol.SubmitCSTicket.HarassmentType.HARASSMENT_TYPE_TERRORISM;
                break;
            case TICKET_SUBTYPE.HARASSMENT_TYPE_SUICIDE:
                messageValue = dkprotocol.SubmitCSTicket.HarassmentType.HARASSMENT_TYPE_SUICIDE;
                break;
            case TICKET_SUBTYPE.HARASSMENT_TYPE_CHILD_ENDANGERMENT:
                messageValue = dkprotocol.SubmitCSTicket.HarassmentType.HARASSMENT_TYPE_CHILD_ENDANGERMENT;
                break;
            case TICKET_SUBTYPE.HARASSMENT_TYPE_CHILD_SOLICITATION:
                messageValue = dkprotocol.SubmitCSTicket.HarassmentType.HARASSMENT_TYPE_CHILD_SOLICITATION;
                break;
            case TICKET_SUBTYPE.HARASSMENT_TYPE_GENERAL:
                messageValue = dkprotocol.SubmitCSTicket.HarassmentType.HARASSMENT_TYPE_GENERAL;
                break;
            default:
                ticketMessage.harassment_typeSpecified = false;
                return;
        }
        ticketMessage.harassment_typeSpecified = true;
        ticketMessage.harassment_type = messageValue;
    }

    /// <summary>
    /// Only the name-report and general-content subtypes mark this field; every other subtype
    /// clears it.
    /// </summary>
    private void ParseOffensiveContentType(string category, ref dkprotocol.SubmitCSTicket ticketMessage)
    {
        TICKET_SUBTYPE predefinedValue;
        if (!m_formFormat.TicketSubtypesByCategory.TryGetValue(category, out predefinedValue))
        {
            ticketMessage.offensive_content_typeSpecified = false;
            return;
        }
        dkprotocol.SubmitCSTicket.OffensiveContentType messageValue;
        switch (predefinedValue)
        {
            case TICKET_SUBTYPE.OFFENSIVE_TYPE_BAD_DUNGEON_NAME:
                messageValue = dkprotocol.SubmitCSTicket.OffensiveContentType.OFFENSIVE_TYPE_BAD_DUNGEON_NAME;
                break;
            case TICKET_SUBTYPE.OFFENSIVE_TYPE_GENERAL:
                messageValue = dkprotocol.SubmitCSTicket.OffensiveContentType.OFFENSIVE_TYPE_GENERAL;
                break;
            default:
                ticketMessage.offensive_content_typeSpecified = false;
                return;
        }
        ticketMessage.offensive_content_typeSpecified = true;
        ticketMessage.offensive_content_type = messageValue;
    }

    /// <summary>
    /// Only the three feedback subtypes mark this field; every other subtype clears it.
    /// </summary>
    private void ParseFeedbackType(string category, ref dkprotocol.SubmitCSTicket ticketMessage)
    {
        TICKET_SUBTYPE predefinedValue;
        if (!m_formFormat.TicketSubtypesByCategory.TryGetValue(category, out predefinedValue))
        {
            ticketMessage.feedback_typeSpecified = false;
            return;
        }
        dkprotocol.SubmitCSTicket.FeedbackType messageValue;
        switch (predefinedValue)
        {
            case TICKET_SUBTYPE.FEEDBACK_TYPE_BUG_REPORT:
                messageValue = dkprotocol.SubmitCSTicket.FeedbackType.FEEDBACK_TYPE_BUG_REPORT;
                break;
            case TICKET_SUBTYPE.FEEDBACK_TYPE_POSITIVE:
                messageValue = dkprotocol.SubmitCSTicket.FeedbackType.FEEDBACK_TYPE_POSITIVE;
                break;
            case TICKET_SUBTYPE.FEEDBACK_TYPE_NEGATIVE:
                messageValue = dkprotocol.SubmitCSTicket.FeedbackType.FEEDBACK_TYPE_NEGATIVE;
                break;
            default:
                ticketMessage.feedback_typeSpecified = false;
                return;
        }
        ticketMessage.feedback_typeSpecified = true;
        ticketMessage.feedback_type = messageValue;
    }

    /// <summary>
    /// The name and its Specified flag follow the format's visibility, so a hidden field is not
    /// sent. The text goes out untrimmed.
    /// </summary>
    private void SetDungeonName(ref dkprotocol.SubmitCSTicket ticketMessage)
    {
        if (m_ticketFormat.m_showNameInput)
        {
            ticketMessage.target_dungeon_name = DungeonNameInput.text;
        }
        ticketMessage.target_dungeon_nameSpecified = m_ticketFormat.m_showNameInput;
    }

    /// <summary>
    /// Like SetDungeonName, but for the description box. Formats without a description prompt leave
    /// the field unset.
    /// </summary>
    private void SetDescription(ref dkprotocol.SubmitCSTicket ticketMessage)
    {
        if (m_ticketFormat.m_showDescriptionInput)
        {
            ticketMessage.description = DescriptionInput.text;
        }
        ticketMessage.descriptionSpecified = m_ticketFormat.m_showDescriptionInput;
    }

    /// <summary>
    /// On Android the time zone comes from java.util.TimeZone through the Android bridge, using the short
    /// display name without daylight time; other platforms use the system standard name.
    /// </summary>
    private static string GetTimeZone()
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            return TimeZone.CurrentTimeZone.StandardName;
        }
        // The using blocks release the Java class and object references once the name has been
        // read.
        using (AndroidJavaClass cls_TimeZone = new AndroidJavaClass("java.util.TimeZone"))
        {
            using (AndroidJavaObject timeZone = cls_TimeZone.CallStatic<AndroidJavaObject>("getDefault"))
            {
                return timeZone.Call<string>("getDisplayName", false, cls_TimeZone.GetStatic<int>("SHORT"));
            }
        }
    }

    #endregion
}
