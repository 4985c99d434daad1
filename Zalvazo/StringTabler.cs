/*
 * Fills a label from a named string table and key, with optional format parameters. At runtime it
 * applies once in Start and then removes itself; in the editor, setting ApplyNow reapplies it on
 * the next Update.
 */
using UnityEngine;

[ExecuteInEditMode]
public class StringTabler : MonoBehaviour
{
    public UILabel Target = null;

    public string Table = null;
    public string Key = null;
    public string[] Params;
    public bool ApplyNow = false;

	private void Start()
	{
		Apply();
		Destroy(this);
	}
	
    private void Update()
    {
        if (ApplyNow)
        {
            Apply();
            ApplyNow = false;
        }
    }

    public void Apply()
    {
        if (Target == null || string.IsNullOrEmpty(Table) || string.IsNullOrEmpty(Key)) return;

        if (!StringTables.IsInitialized)
        {
            StringTables.LoadTables();
        }

        // Table names are looked up in lower case.
        StringTable stringTable = StringTables.GetTableByName(Table.ToLower());

        if (Params != null && Params.Length > 0)
        {
            Target.text = stringTable[Key, Params];
        }
        else
        {
            Target.text = stringTable[Key];
        }
    }
}
