using UnityEngine;
using System.Linq;

/// <summary>
/// Scrolls the credits text upward until it has passed its whole height, then stops and disables
/// clicking.
/// </summary>
public class CreditsMenu : MonoBehaviour
{
    public UILabel Label;
    public UIDraggablePanel Panel;

    // Cached Prefab Components
    private Collider m_collider;
    private UIButtonMessage m_clickedMessage;

    // Instance Variables
    private float m_displacement;

    float c_FONT_SCALE = 30f;
    float c_INITIAL_DELAY = 0.05f;
    float c_SCROLL_REPEAT_RATE = 0.005f;

    private void Start()
    {
        Label.text = StringTables.TextBlobs["info_credits"].Trim();
        m_collider = Label.GetComponent<Collider>();
        m_clickedMessage = Label.GetComponent<UIButtonMessage>();

        // Multiplying by the VALUE of the label below is causing issues for the scrolling.
        // This way makes it so that you don't have to edit the look of the label to make the credit scroll correctly.
        m_displacement = Label.text.Count(x => x == '\n') * c_FONT_SCALE;
    }

    private void OnEnable()
    {
        // A zero delay Invoke runs the reset on a later frame rather than inside OnEnable.
        Invoke("ResetCredits", 0.0f);
    }

    /// <summary>
    /// Reset After the credits have played. This means that you need to click out of the description in order to reset credits
    /// </summary>
    private void ResetCredits()
    {
        // Reset enablers
        if (m_clickedMessage != null)
            m_clickedMessage.enabled = true;

        if (m_collider != null)
            m_collider.enabled = true;

        Panel.MoveAbsolute(Vector3.down * 1.2f);

        // Each repeat moves the panel one unit, so the speed depends on the repeat rate and frame
        // rate.
        InvokeRepeating("RollCredits", c_INITIAL_DELAY, c_SCROLL_REPEAT_RATE);
    }

    private void OnDisable()
    {
        // Cancelling here keeps the repeating scroll from resuming alongside a new one on the next
        // enable.
        CancelInvoke("RollCredits");
        Panel.ResetPosition();
    }

    private void RollCredits()
    {
        Panel.MoveRelative(Vector3.up);
        if (Panel.transform.localPosition.y >= m_displacement)
        {
            OnClick();
            Panel.RestrictWithinBounds(false);
        }
    }

    private void OnClick()
    {
        CancelInvoke("RollCredits");

        // Disable the object message and the collider of the menu
        if (m_clickedMessage != null)
            m_clickedMessage.enabled = false;

        if (m_collider != null)
            m_collider.enabled = false;
    }
}
