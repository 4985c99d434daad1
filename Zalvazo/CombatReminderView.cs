/*
 * Guidance view for the combat reminder, whose button forwards to the raid-opening handler.
 */
using UnityEngine;

public class CombatReminderView : UserGuidanceWindowView
{
    public UserGuidanceWindow MainWindow;

    public void OpenRaidClicked()
    {
        BuildUIController.OpenRaidClicked();
    }
}
