/*
 * Holds one perk pip for a grid column, drawn as a left cap, a middle pip, a right cap or an
 * enlarged level indicator. PerkPip stores only a Format, not its type. Initialize picks the
 * Format for a type and applies its anchor offset, pivot, rotation and scale. Fill then picks the
 * sprite and depth, and Show toggles visibility. TypeByFormat recovers the type by comparing the
 * stored Format with the four static ones. The entry's Filled, Enabled and Type setters forward to
 * the pip, and CompareTo orders entries by x so PerkPipBar can sort them into column order.
 */
using System;
using UnityEngine;

public class PerkPipBarEntryFormat : NumberedColumnEntryFormat, IComparable<PerkPipBarEntryFormat>
{
    [Serializable]
    public class PerkPip
    {
        /// <summary>
        /// Layout for one pip type; the constructor turns the two enums into the Mirrored and
        /// Magnified flags.
        /// </summary>
        private struct Format
        {
            public enum Rotation
            {
                NONE,
                MIRRORED
            }

            public enum Size
            {
                STANDARD,
                MAGNIFIED
            }

            public Vector2 AnchorOffset { get; private set; }

            public UIWidget.Pivot IconPivot { get; private set; }

            public bool Mirrored { get; private set; }

            public bool Magnified { get; private set; }

            public Format(Vector2 anchorOffset, UIWidget.Pivot iconPivot, PerkPipBarEntryFormat.PerkPip.Format.Rotation rotation, PerkPipBarEntryFormat.PerkPip.Format.Size size)
            {
                this.AnchorOffset = anchorOffset;
                this.IconPivot = iconPivot;
                this.Mirrored = (rotation == PerkPipBarEntryFormat.PerkPip.Format.Rotation.MIRRORED);
                this.Magnified = (size == PerkPipBarEntryFormat.PerkPip.Format.Size.MAGNIFIED);
            }
        }

        public enum PipType
        {
            LEFT,
            MIDDLE,
            RIGHT,
            INDICATOR
        }

        private const string c_SPRITE_PREFIX = "icon_levelup_";

        private const string c_FILL_SUFFIX = "_fill";

        private const string c_END_INFIX = "cap";

        private const string c_MIDDLE_INFIX = "pip";

        private const string c_INDICATOR_SUFFIX = "level";

        /// <summary>
        /// The four formats must stay different from each other, because TypeByFormat tells types
        /// apart only by struct equality. At present each one differs at least in its anchor
        /// offset.
        /// </summary>
        private static readonly PerkPipBarEntryFormat.PerkPip.Format s_FormatLeft = new PerkPipBarEntryFormat.PerkPip.Format(new Vector2(29f, 0f), UIWidget.Pivot.Center, PerkPipBarEntryFormat.PerkPip.Format.Rotation.NONE, PerkPipBarEntryFormat.PerkPip.Format.Size.STANDARD);

        private static readonly PerkPipBarEntryFormat.PerkPip.Format s_FormatMiddle = new PerkPipBarEntryFormat.PerkPip.Format(Vector2.zero, UIWidget.Pivot.Center, PerkPipBarEntryFormat.PerkPip.Format.Rotation.NONE, PerkPipBarEntryFormat.PerkPip.Format.Size.STANDARD);

        /// <summary>
        /// RIGHT uses the same cap sprite as LEFT, turned 180° about Y and pivoted on its right
        /// edge.
        /// </summary>
        private static readonly PerkPipBarEntryFormat.PerkPip.Format s_FormatRight = new PerkPipBarEntryFormat.PerkPip.Format(new Vector2(-22f, 0f), UIWidget.Pivot.Right, PerkPipBarEntryFormat.PerkPip.Format.Rotation.MIRRORED, PerkPipBarEntryFormat.PerkPip.Format.Size.STANDARD);

        private static readonly PerkPipBarEntryFormat.PerkPip.Format s_FormatIndicator = new PerkPipBarEntryFormat.PerkPip.Format(new Vector2(0f, 4f), UIWidget.Pivot.Center, PerkPipBarEntryFormat.PerkPip.Format.Rotation.NONE, PerkPipBarEntryFormat.PerkPip.Format.Size.MAGNIFIED);

        private static readonly Vector3 c_STANDARD_SCALE = new Vector3(46.5f, 40f, 1f);

        private static readonly Vector3 c_MAGNIFIED_SCALE = new Vector3(75f, 84f, 1f);

        /// <summary>
        /// Filled pips draw at depth 4, above unfilled ones at depth 2.
        /// </summary>
        private const int c_FILL_DEPTH = 4;

        private const int c_NO_FILL_DEPTH = 2;

        private static readonly Quaternion c_STANDARD_ROTATION = Quaternion.identity;

        private static readonly Quaternion c_MIRROR_ROTATION = Quaternion.Euler(0f, 180f, 0f);

        public UISprite Icon;

        public GameObject MiddleFillIcon;

        public UIAnchor Anchor;

        private PerkPipBarEntryFormat.PerkPip.Format m_format;

        /// <summary>
        /// Every call resets the pip. It ends hidden unless show is passed. It is unfilled unless
        /// fill is passed or the type is INDICATOR, which is always filled.
        /// </summary>
        public void Initialize(PerkPipBarEntryFormat.PerkPip.PipType type, bool show = false, bool fill = false)
        {
            this.m_format = PerkPipBarEntryFormat.PerkPip.FormatByType(type);
            this.Anchor.absoluteOffset = this.m_format.AnchorOffset;
            this.Icon.pivot = this.m_format.IconPivot;
            this.SetRotation();
            this.SetScale();
            this.Fill(fill || type == PerkPipBarEntryFormat.PerkPip.PipType.INDICATOR);
            this.Show(show);
        }

        public void Show(bool show)
        {
            this.Icon.gameObject.SetActive(show);
        }

        public void Fill(bool fill)
        {
            this.Icon.spriteName = PerkPipBarEntryFormat.PerkPip.SpriteName(fill, this.m_format);
            this.Icon.depth = ((!fill) ? PerkPipBarEntryFormat.PerkPip.c_NO_FILL_DEPTH : PerkPipBarEntryFormat.PerkPip.c_FILL_DEPTH);
            this.Icon.MakePixelPerfect();
            this.Icon.MarkAsChanged();
            // The extra MiddleFillIcon is active only for a filled MIDDLE pip, and is switched off
            // in every other case.
            if (fill && PerkPipBarEntryFormat.PerkPip.TypeByFormat(this.m_format) == PerkPipBarEntryFormat.PerkPip.PipType.MIDDLE)
            {
                this.MiddleFillIcon.SetActive(true);
            }
            else
            {
                this.MiddleFillIcon.SetActive(false);
            }
        }

        private void SetRotation()
        {
            if (this.m_format.Mirrored)
            {
                this.Icon.transform.localRotation = PerkPipBarEntryFormat.PerkPip.c_MIRROR_ROTATION;
            }
            else
            {
                this.Icon.transform.localRotation = PerkPipBarEntryFormat.PerkPip.c_STANDARD_ROTATION;
            }
        }

        private void SetScale()
        {
            if (this.m_format.Magnified)
            {
                this.Icon.transform.localScale = PerkPipBarEntryFormat.PerkPip.c_MAGNIFIED_SCALE;
            }
            else
            {
                this.Icon.transform.localScale = PerkPipBarEntryFormat.PerkPip.c_STANDARD_SCALE;
            }
        }

        /// <summary>
        /// Builds the prefix, then the infix, then an optional "_fill". A filled cap gives
        /// "icon_levelup_cap_fill", and an unfilled middle pip gives "icon_levelup_pip". The
        /// indicator gets one fixed name whatever its fill.
        /// </summary>
        private static string SpriteName(bool filled, PerkPipBarEntryFormat.PerkPip.Format format)
        {
            string text = (!filled) ? string.Empty : PerkPipBarEntryFormat.PerkPip.c_FILL_SUFFIX;
            switch (PerkPipBarEntryFormat.PerkPip.TypeByFormat(format))
            {
                case PerkPipBarEntryFormat.PerkPip.PipType.LEFT:
                case PerkPipBarEntryFormat.PerkPip.PipType.RIGHT:
                    text = PerkPipBarEntryFormat.PerkPip.c_END_INFIX + text;
                    break;
                case PerkPipBarEntryFormat.PerkPip.PipType.MIDDLE:
                    // The fill suffix is added after the middle infix, so filled and
                    // unfilled middle pips use different names.
                    text = PerkPipBarEntryFormat.PerkPip.c_MIDDLE_INFIX + text;
                    break;
                default:
                    return "icon_levelup_horny";
            }
            return PerkPipBarEntryFormat.PerkPip.c_SPRITE_PREFIX + text;
        }

        /// <summary>
        /// Any type other than LEFT, MIDDLE or RIGHT gets the indicator format.
        /// </summary>
        private static PerkPipBarEntryFormat.PerkPip.Format FormatByType(PerkPipBarEntryFormat.PerkPip.PipType type)
        {
            switch (type)
            {
                case PerkPipBarEntryFormat.PerkPip.PipType.LEFT:
                    return PerkPipBarEntryFormat.PerkPip.s_FormatLeft;
                case PerkPipBarEntryFormat.PerkPip.PipType.MIDDLE:
                    return PerkPipBarEntryFormat.PerkPip.s_FormatMiddle;
                case PerkPipBarEntryFormat.PerkPip.PipType.RIGHT:
                    return PerkPipBarEntryFormat.PerkPip.s_FormatRight;
            }
            return PerkPipBarEntryFormat.PerkPip.s_FormatIndicator;
        }

        /// <summary>
        /// Falls back to INDICATOR for any Format that matches none of the first three.
        /// </summary>
        private static PerkPipBarEntryFormat.PerkPip.PipType TypeByFormat(PerkPipBarEntryFormat.PerkPip.Format format)
        {
            if (format.Equals(PerkPipBarEntryFormat.PerkPip.s_FormatLeft))
            {
                return PerkPipBarEntryFormat.PerkPip.PipType.LEFT;
            }
            if (format.Equals(PerkPipBarEntryFormat.PerkPip.s_FormatMiddle))
            {
                return PerkPipBarEntryFormat.PerkPip.PipType.MIDDLE;
            }
            if (format.Equals(PerkPipBarEntryFormat.PerkPip.s_FormatRight))
            {
                return PerkPipBarEntryFormat.PerkPip.PipType.RIGHT;
            }
            return PerkPipBarEntryFormat.PerkPip.PipType.INDICATOR;
        }
    }

    public PerkPipBarEntryFormat.PerkPip Pip;

    /// <summary>
    /// Write-only; it changes only the sprite and depth, not the type or visibility.
    /// </summary>
    public bool Filled
    {
        set
        {
            this.Pip.Fill(value);
        }
    }

    public bool Enabled
    {
        set
        {
            this.Pip.Show(value);
        }
    }

    /// <summary>
    /// Write-only; setting it re-runs Initialize, so the pip comes out hidden and unfilled, except
    /// that an INDICATOR comes out filled.
    /// </summary>
    public PerkPipBarEntryFormat.PerkPip.PipType Type
    {
        set
        {
            this.Pip.Initialize(value, false, false);
        }
    }

    /// <summary>
    /// Orders by local x, which matches on-screen order only between entries under the same parent.
    /// </summary>
    public int CompareTo(PerkPipBarEntryFormat notMe)
    {
        Vector3 localPosition = base.transform.localPosition;
        return localPosition.x.CompareTo(notMe.transform.localPosition.x);
    }
}
