/*
 * Holds the background sprite and number label of one column entry.
 */
using UnityEngine;

public class NumberedColumnEntryFormat : MonoBehaviour
{
    public UISprite Background;
    public UILabel NumberLabel;
}
