/*
 * Singleton HUD button; clicking it opens notifications through the build UI controller.
 */
using UnityEngine;

public class NotificationsHudButton : MonoSingleton<NotificationsHudButton> {
    [SerializeField]
    private GameObject m_badge;

    void Start() {
        UpdateBadge();
    }

    public void UpdateBadge() {
    }

    void OnClick() {
        BuildUIController.OpenNotificationsClicked();
    }
}
