/*
 * Tab for the player or guild view that toggles between two background objects and exposes its
 * label, whose text the view switcher compares against localized titles.
 */
using UnityEngine;


public class LeaderboardViewSelector : MonoBehaviour
{
    [SerializeField]
    private UILabel m_selectorLabel;

    [SerializeField]
    private GameObject m_selectedBackground;

    [SerializeField]
    private GameObject m_deselectedBackground;

    public UILabel ViewLabel
    {
        get { return m_selectorLabel; }
    }

    public void Select()
    {
        m_selectedBackground.SetActive(true);
        m_deselectedBackground.SetActive(false);
    }

    public void Deselect()
    {
        m_selectedBackground.SetActive(false);
        m_deselectedBackground.SetActive(true);
    }
}
