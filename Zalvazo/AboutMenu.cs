/*
 * Formats the about text with the client version, its newlines turned into dots.
 */
using UnityEngine;

public class AboutMenu : MonoBehaviour
{
    public UILabel AboutLabel;

    private void Start()
    {
        AboutLabel.text = string.Format(StringTables.NumberFormat, StringTables.TextBlobs["info_about"], ClientNet.VersionString.Replace("\n", "."));
    }
}
