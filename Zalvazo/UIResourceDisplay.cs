/*
 * Shows a row of resource amounts laid out left to right, each made of an icon and a label under
 * its own parent transform. SetResource and ResetValues only change stored amounts and mark the
 * display dirty, so the next Update runs Refresh once however many changes came in. Refresh
 * formats and places each element, hides zero amounts when asked, shifts the row to match
 * Alignment, and may scale the display to fit ScaleToBounds. It shows the free label when nothing
 * is displayed. Ticking UpdateNow forces a refresh, also in edit mode.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
public class UIResourceDisplay : MonoBehaviour
{
    public static Color AffordableColor = Color.white;
    public static Color UnaffordableColor = Color.red;
    public enum Align
    {
        Left,
        Middle,
        Right
    }

    [Serializable]
    public class ResourceDisplayElement
    {
        public Transform Parent;
        public UISprite Icon;
        public UILabel Text;
        public bool AutoUpdateColor;

        public ResourceMeter.Resource Resource;
        public int Amount;
        public int Savings;

        public bool AutoFormat = true;
    }

    public Align Alignment;
    public int IconSpacing = 2;
    public int ElementSpacing = 6;
    public Vector2 Padding = Vector2.zero;
    public bool UpdateNow;
    public Transform ScaleToBounds;
    public bool UseShortAmounts = true;
    public bool ShowSignedValue;
    public bool ShowSavings;
    public string SavingsStringTable;
    public string SavingsStringKey;
    public bool HideZeroAmounts = true;
    public ResourceDisplayElement[] Elements;

    private bool m_dirty;
    [SerializeField]
    private bool m_displayZeroCostAsFree;
    [SerializeField]
    private UILabel m_freeLabel;

    private void Update()
    {
        if (UpdateNow)
        {
            UpdateNow = false;
            Refresh();
        }

        if (m_dirty)
        {
            m_dirty = false;
            Refresh();
        }
    }

    public void SetResource(Currency currency, int savings = 0)
    {
        SetResource(currency.currencyType, (int)currency.amount, savings);
    }

    public void SetResource(ResourceMeter.Resource resource, int amount, int savings = 0)
    {
        // A resource with no element is ignored.
        ResourceDisplayElement element = GetElement(resource);
        if (element != null)
        {
            element.Amount = amount;
            element.Savings = savings;
            if (element.AutoUpdateColor)
            {
                // The text turns the unaffordable color when the player holds less than the
                // amount, for example 500 held against a cost of 800.
                SetResourceTextColor(resource, DkUtil.GetResourceQuantity(resource) < amount ? UnaffordableColor : AffordableColor);
            }

            m_dirty = true;
        }
    }

    public int GetResource(ResourceMeter.Resource resource)
    {
        ResourceDisplayElement element = GetElement(resource);
        return element == null ? 0 : element.Amount;
    }
    public void SetResourceTextColor(ResourceMeter.Resource resource, Color color)
    {
        ResourceDisplayElement element = GetElement(resource);
        if (element != null && element.Text != null)
        {
            element.Text.color = color;
        }
    }

    public void ResetValues()
    {
        foreach (ResourceDisplayElement e in Elements)
        {
            e.Amount = 0;
        }

        m_dirty = true;
    }

    private ResourceDisplayElement GetElement(ResourceMeter.Resource resource)
    {
        foreach (ResourceDisplayElement e in Elements)
        {
            if (e.Resource == resource)
            {
                return e;
            }
        }

        return null;
    }

    private void Refresh()
    {
        Vector3 currentOffset = Vector3.zero;
        // A default Bounds sits at the origin with zero size, so the total always includes the
        // origin.
        Bounds totalBounds = new Bounds();

        bool displayed = false;

        foreach (ResourceDisplayElement e in Elements)
        {
            // RefreshElement resets each parent to the local origin first, so adding currentOffset
            // places it afresh each refresh. With ElementSpacing 6, a first element 50 wide puts
            // the second at x 56.
            RefreshElement(e);
            if (HideZeroAmounts && e.Amount == 0)
                e.Parent.gameObject.SetActive(false);
            else
            {
                e.Parent.gameObject.SetActive(true);
                displayed = true;

                e.Parent.localPosition += currentOffset;
                Bounds newBounds = NGUIMath.CalculateRelativeWidgetBounds(e.Parent);

                if (newBounds.size.x > 0f)
                {
                    currentOffset.x += newBounds.size.x + ElementSpacing;

                    newBounds.center += e.Parent.localPosition;
                }

                totalBounds.Encapsulate(newBounds);
            }
        }

        Vector3 shiftOffset = Vector3.zero;

        // Left keeps x as laid out from 0 and only centers vertically, and Middle only centers
        // horizontally. Right puts the right edge at 0 and centers vertically. The shift is
        // applied to hidden elements too.
        if (Alignment == Align.Left)
        {
            shiftOffset.y = -totalBounds.center.y;
        }
        if (Alignment == Align.Middle)
        {
            shiftOffset.x = -totalBounds.center.x;
        }
        else if (Alignment == Align.Right)
        {
            shiftOffset.x = -totalBounds.max.x;
            shiftOffset.y = -totalBounds.center.y;
        }

        foreach (ResourceDisplayElement e in Elements)
        {
            e.Parent.localPosition += shiftOffset;
        }

        if (ScaleToBounds != null)
        {
            // scaleMod starts at 1 and changes only when the row is larger than ScaleToBounds'
            // scale minus padding on both sides. A 200 wide target with Padding.x 10 leaves 180,
            // so a 240 wide row gets 0.75. If the height also overflows, the smaller factor wins.
            float scaleMod = 1f;

            Vector2 dsize = totalBounds.size;

            Vector2 newScale = ScaleToBounds.localScale;
            newScale.x -= Padding.x * 2f;
            newScale.y -= Padding.y * 2f;

            if (dsize.x > newScale.x && dsize.x != 0f)
            {
                scaleMod = newScale.x / dsize.x;
            }

            if (dsize.y > newScale.y && dsize.y != 0f)
            {
                scaleMod = Mathf.Min(newScale.y / dsize.y, scaleMod);
            }

            transform.localScale = Vector3.one * scaleMod;
        }

        if (!displayed && m_displayZeroCostAsFree && m_freeLabel != null)
        {
            m_freeLabel.gameObject.SetActive(true);
        }
        else if (m_freeLabel != null)
        {
            m_freeLabel.gameObject.SetActive(false);
        }
    }
    private void RefreshElement(ResourceDisplayElement e)
    {
        // A missing parent is created under this transform and named after the resource.
        if (e.Parent == null)
        {
            e.Parent = new GameObject().transform;
            e.Parent.parent = this.transform;
            e.Parent.name = e.Resource.ToString();
        }
        e.Parent.transform.localPosition = Vector3.zero;
        e.Parent.transform.localScale = Vector3.one;

        if (e.Icon != null && e.AutoFormat)
        {
            e.Icon.transform.parent = e.Parent;
            e.Icon.pivot = UIWidget.Pivot.Left;
            Vector3 pos = e.Icon.transform.localPosition;
            pos.x = 0;
            e.Icon.transform.localPosition = pos;
        }

        if (e.Text != null)
        {
            if (e.AutoFormat)
            {
                e.Text.transform.parent = e.Parent;
                e.Text.pivot = UIWidget.Pivot.Left;
                Vector3 pos = e.Text.transform.localPosition;
                if (e.Icon != null)
                {
                    pos.x = e.Icon.transform.localScale.x + IconSpacing;
                }
                else
                {
                    pos.x = 0;
                }

                e.Text.transform.localPosition = pos;
            }

            string formatText = string.Empty;
            // Gems always use the full amount text, while other resources use the short form when
            // UseShortAmounts is set. With ShowSavings and positive savings, the text comes from
            // the savings table key, filled with the amount and the savings.
            formatText = e.Resource != ResourceMeter.Resource.Gems && UseShortAmounts ? DkUtil.FormatShortAmountText(e.Amount, ShowSignedValue) : DkUtil.FormatAmountText(e.Amount, ShowSignedValue);
            if (ShowSavings && e.Savings > 0)
            {
                e.Text.text = StringTables.GetTableByName(SavingsStringTable)[SavingsStringKey, formatText, e.Savings];
            }
            else
            {
                e.Text.text = formatText;
            }
        }
    }
}
