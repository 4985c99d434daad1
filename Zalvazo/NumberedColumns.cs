/*
 * Fills a UIGrid with numbered, color-striped entries and sorts them by the index in their names.
 */
using UnityEngine;

public class NumberedColumns : UIGrid
{
    public NumberedColumnEntryFormat Format;
    public int NumberOfColumns;
    public float StartingValue;
    public float ValueIncrement;
    public Color[] AlternatingBackgroundColors;


    void Awake()
    {
        SortFunction = Sort;
    }

    int Sort(Transform a, Transform b)
    {
        // Reads the three digits inside the parentheses, so "(007)" sorts as 7. This ordering
        // holds for indices 0 to 999.
        return int.Parse(a.name.Substring(1, 3)).CompareTo(int.Parse(b.name.Substring(1, 3)));
    }

    public void Initialize()
    {
        // Only an empty grid is filled, so repeated calls change nothing.
        if (transform.childCount == 0)
        {
            for (int i = 0; i < NumberOfColumns; i++)
            {
                NumberedColumnEntryFormat entry = Instantiate(Format) as NumberedColumnEntryFormat;
                entry.transform.parent = transform;
                entry.transform.localPosition = Vector3.zero;
                entry.transform.localScale = Vector3.one;
                entry.name = "(" + i.ToString().PadLeft(3, '0') + ")";
                // Colors cycle by index: with two colors, the even columns take the first color.
                entry.Background.color = AlternatingBackgroundColors[i % AlternatingBackgroundColors.Length];
                if (entry.NumberLabel != null)
                {
                    // For example, StartingValue 10 with ValueIncrement 5 labels column 3 as 25.
                    entry.NumberLabel.text = (StartingValue + (i * ValueIncrement)).ToString();
                }
            }

            Invoke("Reposition", 0);
        }
    }
}
