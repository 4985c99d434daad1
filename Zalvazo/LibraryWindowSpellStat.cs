/*
 * One key and value row in the library stats table, with a background that can be toggled for
 * alternating rows.
 */
using UnityEngine;

public class LibraryWindowSpellStat : MonoBehaviour {
    public UILabel Key   = null;
    public UILabel Value = null;

    public UISprite Background = null;

    // ----------------------

    public void SetText(string key, string value) {
        Key.text   = key;
        Value.text = value;
    }

    public void ShowBackground(bool showing) {
        Background.gameObject.SetActive(showing);
    }
}
