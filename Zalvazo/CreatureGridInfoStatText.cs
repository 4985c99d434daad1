/*
 * Drives one key/value row: SetText writes both labels in one call, and ShowBackground activates
 * or deactivates the background sprite's GameObject.
 */
using UnityEngine;

//------------------------------------------------------------
//  Script for controlling a creature's info row
//------------------------------------------------------------
public class CreatureGridInfoStatText : MonoBehaviour 
{
    public UILabel Key;
    public UILabel Value;
    public UISprite Background;

    public void SetText( string key, string value )
    {
        Key.text = key;
        Value.text = value;
    }

    public void ShowBackground(bool showing)
    {
        Background.gameObject.SetActive(showing);
    }
}
