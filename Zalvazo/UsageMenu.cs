/*
 * Menu that turns usage-data sharing on and off. Start loads the setting from PlayerPrefs with on
 * as the default. Each change applies to Flurry at once. The setting is only saved and sent to the
 * Nimble controller when the menu is disabled.
 */
using System;
using UnityEngine;

public class UsageMenu : MonoBehaviour
{
  public UILabel SharingStatus;
  public UILabel Disclaimer;
  public UILabel BtnLabel;

  private String m_sharingIsEnabled;
  private String m_sharingIsDisabled;
  private String m_enableButton;
  private String m_disableButton;
  private bool   m_enabled;

  // Use this for initialization
  void Start ()
  {
    m_sharingIsEnabled = StringTables.Usage.GetValue("SHARING_IS_ENABLED");
    m_sharingIsDisabled = StringTables.Usage.GetValue("SHARING_IS_DISABLED");
    m_enableButton = StringTables.Usage.GetValue("ENABLE_BUTTON");
    m_disableButton = StringTables.Usage.GetValue("DISABLE_BUTTON");
    Disclaimer.text = StringTables.Usage.GetValue("DISCLAIMER");
    // A missing key yields 1, so sharing starts enabled; any positive stored value counts as on.
    m_enabled = PlayerPrefs.GetInt("Usage Sharing", 1) > 0;
    SetUsage(m_enabled);
  }

  void OnDisable()
  {
    WriteUsagePref();
  }

  private void OnButtonClicked()
  {
    ToggleUsage();
  }

  private void ToggleUsage()
  {
    SetUsage(!m_enabled);
  }

  private void SetUsage(bool on)
  {
    m_enabled = on;
    SharingStatus.text = on ? m_sharingIsEnabled : m_sharingIsDisabled;
    // The button offers the opposite action, e.g. while sharing is on it shows the disable text.
    BtnLabel.text = on ? m_disableButton : m_enableButton;
    Flurry.Instance.Enabled = m_enabled;
  }

  private void WriteUsagePref()
  {
    // Stored as 1 or 0, which matches the greater-than-zero check in Start.
    PlayerPrefs.SetInt("Usage Sharing", m_enabled ? 1 : 0);
    // With no controller instance, tracking is not updated, but the pref is still saved.
    if (MonoSingleton<NimbleController>.Instance != null)
      MonoSingleton<NimbleController>.Instance.SetTrackingEnable(m_enabled);
  }
}
