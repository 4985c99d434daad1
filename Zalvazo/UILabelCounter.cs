/*
 * Animates a label's number from the value shown now to a target value. It eases the change over a
 * time that grows with the distance but stays between a minimum and a maximum duration. Each frame
 * the value is formatted through a string table key and wrapped in the prefix and suffix. Starting
 * a new count while one is running continues from the number already shown.
 */
using UnityEngine;
using System.Collections;

public class UILabelCounter : MonoBehaviour {
    public UILabel Label;
    public int InitialValue;
    
    public string LabelPrefix  = string.Empty;
    public string LabelSuffix  = string.Empty;
    public float  counterRate  = 800.0f;     // rate in points/sec
	public float minInterpolateDuration = 0.25f;
	public float maxInterpolateDuration = 0.5f;

    // Max value for bignumber abbreviation
    public int    MaxValue     = int.MaxValue;

    // Format key for the value in the string table.
    // Example: "{0}" is default to insert the value, use extra keywords for additional units like: "GENERIC_NUMBER_FORMAT_K" or "GENERIC_NUMBER_FORMAT_M"
    public string FormatKey    = "GENERIC_NUMBER_FORMAT";

    // Stringtable to be used - "Text" for example for player ranks
    public string StringTableName = "ui";

    /// <summary>
    /// The target value. It holds long.MaxValue only until Awake copies InitialValue into it.
    /// </summary>
    long m_value = long.MaxValue;
    long m_interpolatedValue;

    public float Duration
    {
        get
        {
            // At 800 points/s a change of 400 takes 0.5 s. A change of 100 gives 0.125 s, which is
            // clamped up to 0.25 s. A change of 10000 is clamped down to 0.5 s.
            float duration = Mathf.Abs(m_interpolatedValue - m_value) / counterRate;
			duration = Mathf.Clamp(duration, minInterpolateDuration, maxInterpolateDuration);
            return duration;
        }
    }

    public void Awake()
    {
        m_value = InitialValue;
        m_interpolatedValue = InitialValue;

        if (StringTableName == string.Empty)
        {
            StringTableName = "ui";
        }
    }

    public void Start()
    {

    }

    public float BeginCounterFrom(long from, long to)
    {
        m_interpolatedValue = from;
        return BeginCounter(to);
    }

    public float BeginCounter(long to)
    {
        m_value = to;
        // Restarting by name means a new target takes over from the value shown right now. The
        // returned duration matches the one the coroutine reads when it starts.
        StopCoroutine("InterpolateLabelValue");
        StartCoroutine("InterpolateLabelValue");
        return Duration;
    }
    
    protected IEnumerator InterpolateLabelValue()
    {      
        long from = m_interpolatedValue;
        long to = m_value;
        float duration = Duration;
        float timeLeft = duration;

        while(timeLeft>0)            
        {
            // The progress runs from 0 towards 1 as time passes, and SmoothStep eases in and out.
            // The cast to long drops the fraction.
            m_interpolatedValue = (long)Mathf.SmoothStep(from, to, 1.0f - timeLeft/duration);
            SetLabel(m_interpolatedValue);

            yield return null;

            timeLeft -= Time.deltaTime;
        }

        // The last frame can fall short of the target, so the final value is set exactly.
        m_interpolatedValue = to;
        SetLabel(to);
    }

    public virtual void SetLabel(long amount)
    {
        if (null != Label)
        {
			// The table name is lowercased before lookup. If no table is found, the label keeps
			// its old text.
			StringTable table = StringTables.GetTableByName(StringTableName.ToLower());
            if (null != table)
            {
                Label.text = LabelPrefix + table[FormatKey, amount, MaxValue] + LabelSuffix;
            }
        }
    }
}
