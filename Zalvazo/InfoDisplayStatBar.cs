/*
 * Draws one stat as an icon followed by a horizontal bar, with an optional second slider for the
 * next level's value and a delta label showing the plus or minus amount. The static RefreshBar and
 * RefreshRateBar decide whether a bar shows and pass current, next and max values to SetValue.
 * SetValue sets the slider fractions and texts and keeps the values for the getters. SetWidth then
 * lays out the backgrounds and foregrounds inside a total width, reading the slider values and
 * delta text that SetValue left, so it has to run after SetValue.
 */
using UnityEngine;

[ExecuteInEditMode]
public class InfoDisplayStatBar : MonoBehaviour
{
    public enum DisplayType
    {
        Current,
        Next,
        All
    }
    public UISlider Current;
    public UISlider Next;

    public UILabel CurrentValue;
    public UILabel DeltaValue;

    public UISprite Background;
    public UISprite InnerBackground;
    public UISprite Foreground;
    public UISprite NextLevelForeground;
    public UISprite Icon;

    public bool ShowNextLevel;
    public bool Logarithm;

    public float IconSpacing = 8f;
    public float OuterPadding = 3f;
    public float InnerPadding = 2f;

    public float Width = 290f;
    /// <summary>
    /// The fraction of the max value's base-10 log that is treated as the bar's empty point when
    /// Logarithm is on.
    /// </summary>
    public float LogarithmMin = .5f;

    private int m_currentValue;
    private int m_maxValue;
    private int? m_nextValue;

    public float Height
    {
        get
        {
            return Icon.transform.localScale.y;
        }
    }

    public void SetWidth(float width)
    {
        // Example with width 290, IconSpacing 8 and a 40 wide icon: the background gets 242 and
        // the inner background 242 - 2*3 = 236. The fill area is 236 - 2*2 = 232, and a slider
        // value of 0.5 gives a foreground 116 wide.
        width -= (IconSpacing + Icon.transform.localScale.x);

        if (ShowNextLevel == true && DeltaValue != null && !string.IsNullOrEmpty(DeltaValue.text))
        {
            // The delta's printed width scaled by the label's x scale, plus one more x scale as a
            // gap, is taken off the bar width.
            float deltaWidth = DeltaValue.font.CalculatePrintedSize(DeltaValue.text, false, UIFont.SymbolStyle.None).x;
            deltaWidth *= DeltaValue.transform.localScale.x;
            deltaWidth += DeltaValue.transform.localScale.x;

            width -= deltaWidth;
        }

        Vector3 backScale = Background.transform.localScale;
        backScale.x = width;
        Background.transform.localScale = backScale;

        Vector3 backPos = Background.transform.localPosition;
        backPos.x = Icon.transform.localPosition.x + Icon.transform.localScale.x + IconSpacing;
        Background.transform.localPosition = backPos;

        Vector3 inBackScale = backScale;
        inBackScale.x -= (OuterPadding * 2f);
        inBackScale.y -= (OuterPadding * 2f);
        InnerBackground.transform.localScale = inBackScale;

        Vector3 inBackPos = Background.transform.localPosition;
        inBackPos.x += OuterPadding;
        inBackPos.y -= OuterPadding;
        InnerBackground.transform.localPosition = inBackPos;

        Vector3 contentScale = inBackScale;
        contentScale.x -= (InnerPadding * 2f);
        contentScale.y -= (InnerPadding * 2f);

        Current.fullSize = contentScale;
        Next.fullSize = contentScale;

        if (ShowNextLevel)
        {
            Vector3 nextSize = contentScale;
            nextSize.x *= Next.sliderValue;

            NextLevelForeground.transform.localScale = nextSize;
        }

        contentScale.x *= Current.sliderValue;
        Foreground.transform.localScale = contentScale;

        Vector3 contentPos = inBackPos;
        contentPos.x += InnerPadding;
        contentPos.y -= InnerPadding;

        Foreground.transform.localPosition = contentPos;
        if (ShowNextLevel)
        {
            NextLevelForeground.transform.localPosition = contentPos;
        }
    }

    public void SetValue(int currentValue, int maxValue, int? nextLevelValue = null, string valueFormat = "GENERIC_NUMBER_FORMAT", string valueStringTableName = "ui")
    {
        m_currentValue = currentValue;
        m_maxValue = maxValue;
        m_nextValue = nextLevelValue;

        Current.sliderValue = GetValue(currentValue, maxValue);
        CurrentValue.text = StringTables.GetTableByName(valueStringTableName)[valueFormat, currentValue];

        if (ShowNextLevel && nextLevelValue != null)
        {
            int nextValue = (int)nextLevelValue;

            Next.foreground.gameObject.SetActive(true);
            Next.sliderValue = GetValue(nextValue, maxValue);

            string deltaValue = string.Empty;
            // A next value of 120 against a current value of 100 gives the plus format with the
            // short text of 20. Equal values leave the delta empty, so SetWidth reserves no room
            // for it.
            if (nextValue > currentValue)
            {
                string formatted = DkUtil.FormatShortAmountText(nextValue - currentValue);
                deltaValue = StringTables.Ui["GENERIC_PLUS_FORMAT", formatted];
            }
            else if (nextValue < currentValue)
            {
                string formatted = DkUtil.FormatShortAmountText(currentValue - nextValue);
                deltaValue = StringTables.Ui["GENERIC_MINUS_FORMAT", formatted];
            }

            DeltaValue.text = deltaValue;
        }
        else
        {
            Next.foreground.gameObject.SetActive(false);
            DeltaValue.text = string.Empty;
        }
    }

    public int GetCurrentValue()
    {
        return m_currentValue;
    }

    public int GetMaxValue()
    {
        return m_maxValue;
    }

    public int? GetNextValue()
    {
        return m_nextValue;
    }

    private float GetValue(float currentValue, float maxValue)
    {
        if (Logarithm)
        {
            // With max 1000 and LogarithmMin 0.5, logMax is 3 and logMin is 1.5. A current value
            // of 100 then maps to (2 - 1.5) / 1.5 ≈ 0.33, and a current value of 1000 maps to 1.
            float log1 = Mathf.Log10(currentValue);
            float logMax = Mathf.Log10(maxValue);
            float logMin = LogarithmMin * logMax;
            return (log1 - logMin) / (logMax - logMin);
        }
        else
        {
            // On the linear scale, 50 of 200 gives 0.25; a max of zero or less gives 0.
            return (maxValue > 0) ? (currentValue / maxValue) : 0;
        }
    }

    public static void RefreshRateBar(InfoDisplayStatBar bar, DisplayType displayType, DungeonCubeResourceType resource, BuildingData current, BuildingData next, BuildingData max)
    {
        uint currentValue = DkUtil.GetResourceDripRate(current.behaviors, resource);
        uint nextLevelValue = DkUtil.GetResourceDripRate(next.behaviors, resource);
        uint maxValue = DkUtil.GetResourceDripRate(max.behaviors, resource);

        string valueFormat = DkUtil.GetResourceDripFormat(resource);

        // A rate bar shows if the current rate is nonzero for Current display, and if the next
        // rate is nonzero otherwise. Its text uses the resource's drip format key from the
        // "building" table.
        bool active = displayType == DisplayType.Current ? (currentValue != 0) : (nextLevelValue != 0);
        RefreshBar(bar, displayType, active, currentValue, nextLevelValue, maxValue, valueFormat, "building");
    }

    public static void RefreshBar(InfoDisplayStatBar bar, DisplayType displayType, bool active, uint current, uint next, uint max, string format = "GENERIC_NUMBER_FORMAT", string table = "ui")
    {
        // Next display zeroes the current value, so the whole next value appears as a gain.
        if (displayType == DisplayType.Next)
        {
            current = 0;
        }

        bar.ShowNextLevel = displayType == DisplayType.Next || displayType == DisplayType.All;
        // With the next level shown and next equal to current, the bar is hidden. A hidden bar
        // skips SetValue and keeps its old values.
        if (next == current && bar.ShowNextLevel)
        {
            active = false;
        }

        bar.gameObject.SetActive(active);
        if (active)
        {
            bar.Icon.gameObject.SetActive(true);
            bar.SetValue((int)current, (int)max, (int)next, format, table);
        }
    }
}
