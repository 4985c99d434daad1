/*
 * Builds one row per player notification each time the window is enabled and destroys the rows
 * when it is disabled. Each row is a clone of a hidden template, parented to a UITable. The row's
 * text comes from the UI string table and is passed to the row's NotificationsItem. Closing the
 * window also marks every notification read and refreshes the HUD button's badge.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NotificationsWindow : MonoBehaviour
{
    [SerializeField] private GameObject m_noteTemplate;
    [SerializeField] private UITable m_noteParent;
    [SerializeField] private UILabel m_noNotesLabel;

    /// <summary>
    /// Rows built by OnEnable. OnDisable destroys and clears them so that reopening the window does
    /// not stack duplicates.
    /// </summary>
    private List<GameObject> m_noteObjects = new List<GameObject>();

    private void Awake()
    {
        if (m_noteTemplate != null)
        {
            // Hidden so that only the clones show. Clones of an inactive template start inactive,
            // which is why each clone is activated after setup.
            m_noteTemplate.SetActive(false);
        }
    }

    private void OnEnable()
    {
        if (GameManager.CurrentPlayer == null)
        {
            // With no player, no rows are built and the empty-state label keeps whatever state it
            // had before.
            return;
        }

        var notifications = GameManager.CurrentPlayer.CollectAllNotificationMessages();

        if (m_noNotesLabel != null)
        {
            m_noNotesLabel.gameObject.SetActive(notifications.Count == 0);
        }

        int index = 0;
        // Every row starts at the template's local position until the table repositions the rows.
        Vector3 localPosition = m_noteTemplate.transform.localPosition;
        foreach (NotificationData.Message notif in notifications)
        {
            GameObject note = Instantiate(m_noteTemplate) as GameObject;
            note.name = string.Format("note {0}", index++);
            note.transform.parent = m_noteParent.transform;
            note.transform.localScale = Vector3.one;
            note.transform.localPosition = localPosition;
            note.SetActive(true);
            m_noteObjects.Add(note);

            NotificationsItem item = note.GetComponent<NotificationsItem>();

            //Title
            string notifTitle = string.Empty;
            if (!string.IsNullOrEmpty(notif.string_id) && StringTables.Ui.HasValue(notif.string_id))
            {
                notifTitle = StringTables.Ui.GetValue(notif.string_id, notif.string_params);
            }

            //Message
            string notifMessage = string.Empty;
            // A missing or unknown detail id falls back to the message's localized raw string. An
            // unresolved title simply stays empty.
            if (!string.IsNullOrEmpty(notif.detail_string_id) && StringTables.Ui.HasValue(notif.detail_string_id))
            {
                notifMessage = StringTables.Ui.GetValue(notif.detail_string_id, notif.detail_string_params);
            }
            //Backwards compatibility, support recieving legacy "raw text" details
            else
            {
                notifMessage = notif.GetLocalizedRawString();
            }

            item.Populate(notifTitle, notifMessage, notif.icon_id, notif.forum_url, notif.deep_link, notif.badge);
        }

        StartCoroutine(RepositionCR());
    }

    private void OnDisable()
    {
        foreach (GameObject i in m_noteObjects)
        {
            Destroy(i);
        }

        m_noteObjects.Clear();

        if (GameManager.CurrentPlayer != null)
        {
            GameManager.CurrentPlayer.MarkAllNotificationsRead();
        }

        if(MonoSingleton<NotificationsHudButton>.Instance != null)
        {
            MonoSingleton<NotificationsHudButton>.Instance.UpdateBadge();
        }
    }

    private IEnumerator RepositionCR()
    {
        // Waiting for the end of the frame lets the new rows settle before the table is told to
        // reposition them.
        yield return new WaitForEndOfFrame();

        if (m_noteParent)
        {
            m_noteParent.repositionNow = true;
        }
    }

    //UI Callbacks
    private void OnBackButtonClicked()
    {
        BackKeyController.GoBack(BackKeyController.BackKeyCallbackKey.NONE);
    }
}
