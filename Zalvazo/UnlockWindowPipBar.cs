/*
 * Lays out and fills a segmented level bar built from fixed arrays of foreground and background
 * sprites. UpdatePips rebuilds the list of Pip helpers: a stretched left bar, evenly spaced middle
 * pips and a right cap at m_width. Filling is one 0–1 fraction pushed to every Pip, and each Pip
 * turns it into its own scale or fill amount. SetPipsFilled jumps straight to a level, while
 * AnimatePipsFilled tweens in a coroutine and then reveals the level indicator with an effect and
 * a sound. UpdatePips must have run before any fill call, because those calls index into the pip
 * list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[ExecuteInEditMode]
public class UnlockWindowPipBar : MonoBehaviour
{
    /// <summary>
    /// Wraps one foreground/background sprite pair and the span [m_min, m_max] it covers, as
    /// fractions of the bar width.
    /// </summary>
    protected class Pip 
    {
        public enum PipType
        {
            Left,
            Mid,
            Right,
        };
        private UISprite m_fg = null;
        private UISprite m_bg = null;
        private float m_min = 0f;
        private float m_max = 0f;
        private float m_totalWidth = 0f;
        private PipType m_type;

        public Pip(UISprite fg, UISprite bg, float min, float max, float totalWidth, PipType type)
        {
            m_fg = fg;
            m_bg = bg;
            m_min = min;
            m_max = max;
            m_totalWidth = totalWidth;
            m_type = type;
        }

        public float PercentWidth { get { return m_max - m_min; } }
        /// <summary>
        /// Centre of the span, e.g. min 0.2 and max 0.3 give 0.25; fill targets and the level
        /// indicator are placed from it.
        /// </summary>
        public float Percentage { get { return ((m_min + m_max) * 0.5f); } }

        public float Position { 
            set { 
                // Both sprites get the same local x, so the background stays under the foreground.
                Transform fgTrans = m_fg.transform;
                Vector3 pos = new Vector3(value, 0.0f, 0.0f);
                m_bg.transform.localPosition = pos;
                fgTrans.localPosition = pos;
            } 
        }

        public void SetBarPercent(float percent)
        {
            // The left pip is a bar that grows with the whole fill, scaled against the full width.
            // The cap means percent 1.0 reaches only 97% of that width.
            if(m_type == PipType.Left)
            {
                Vector3 s = m_fg.transform.localScale;
                s.x = m_totalWidth * Mathf.Min(percent, 0.97f);  // Scale down by 0.97 to allow for the peak of the pip
                m_fg.transform.localScale = s;
            }
            else
            {
                // Other pips fill proportionally inside their own span: below it they are empty,
                // above it full. For example, span 0.4–0.5 with percent 0.45 gives fill 0.5.
                if(percent < m_min)
                {
                    SetFillPercent(0.0f);
                }
                else if(percent > m_max)
                {
                    SetFillPercent(1.0f);
                }
                else
                {
                    SetFillPercent((percent - m_min) / (m_max - m_min));
                }
            }
        }

        private void SetFillPercent(float percent)
        {
            m_fg.fillAmount = percent;
        }

    }

    /// <summary>
    /// Used to push a level's fill target half a pip past that pip's centre.
    /// </summary>
    private const float PipDiameter = 28; // The width of the pip from edge to edge

    public UnityEngine.Transform LevelIndicator = null;
    public UILabel LevelIndicatorText = null;
    public UITweenGroup RevealLevelIndicator = null;
    public GameObject RevealLevelIndicatorVFX = null;

    /// <summary>
    /// Index 0 is always the left bar and index 9 the right cap, whatever PipCount is, so both
    /// arrays need ten entries.
    /// </summary>
    public UISprite[] BackgroundPips = new UISprite[10];
    public UISprite[] ForegroundPips = new UISprite[10];
    public int PipCount = 10;
    public int PipsFilled = 7;
    /// <summary>
    /// DoFillAnimation uses this as the duration of a whole fill animation, however many levels it
    /// spans.
    /// </summary>
    public float FillRate = 0.1f; // Represente the amount that of time it takes to fill one level (in seconds)
    /// <summary>
    /// With ExecuteInEditMode, ticking this in the inspector triggers one rebuild and refill, then
    /// it clears itself.
    /// </summary>
    public bool UpdateNow = false;

    public float m_width = 100f;
    private List<Pip> m_pips = new List<Pip>();
    private GameObject m_vfx = null;

    void Update()
    {
        if(UpdateNow)
        {
            UpdateNow = false;

            UpdatePips();
            SetWidth(m_width);
            SetPipsFilled(PipsFilled);
        }
    }
    
    void OnDisable()
    {
        // Halts a running fill animation, so its final reveal, effect and sound do not fire.
        StopAllCoroutines();
    }

    public void SetWidth(float width)
    {
        m_width = width;
        UpdatePips();
    }

    public void SetPipCount(int pips)
    {
        PipCount = pips;
        UpdatePips();
    }

    /// <summary>
    /// pipCount must be between 0 and PipCount. Zero hides the indicator; otherwise the indicator
    /// jumps to its last frame.
    /// </summary>
    public void SetPipsFilled(int pipCount)
    {
        float percent = GetPercentForPipsFilled(pipCount);
        SetPercentFilled(percent);
        if (pipCount == 0)
        {
            HideIndicator();
        }
        else
        {
            LevelIndicatorText.text = pipCount.ToString();
            RevealLevelIndicator.LastFrame();

            Vector3 pos = LevelIndicator.transform.localPosition;
            // The indicator sits over the centre of the last filled pip, e.g. level 3 uses
            // m_pips[2].
            pos.x = m_pips[pipCount - 1].Percentage * m_width;
            LevelIndicator.transform.localPosition = pos;
        }
    }

    public void SetPercentFilled(float percent)
    {
        foreach(Pip pip in m_pips)
        {
            pip.SetBarPercent(percent);
        }
    }

    /// <summary>
    /// to must be at least 1 because it indexes m_pips[to - 1]. The indicator is rewound here, and
    /// onFinished is attached to its reveal tween, which plays only when the fill coroutine ends.
    /// </summary>
    public void AnimatePipsFilled(int from, int to, System.Action onFinished = null)
    {
        float fromPercent = GetPercentForPipsFilled(from);
        float toPercent = GetPercentForPipsFilled(to);

        LevelIndicatorText.text = to.ToString();
        RevealLevelIndicator.FirstFrame();
        RevealLevelIndicator.Finished = onFinished;

        Vector3 pos = LevelIndicator.transform.localPosition;
        pos.x = m_pips[to - 1].Percentage * m_width;
        LevelIndicator.transform.localPosition = pos;

        AnimatePercentFilled(fromPercent, toPercent);
    }

    public void AnimatePercentFilled(float from, float to)
    {
        StartCoroutine(DoFillAnimation(from, to));
    }

    public void HideIndicator()
    {
        RevealLevelIndicator.FirstFrame();
        if (m_vfx != null)
        {
            EffectController.Stop(m_vfx);
            m_vfx = null;
        }
    }

    public void ShowIndicator()
    {
        RevealLevelIndicator.LastFrame();
    }

    /// <summary>
    /// 0 maps to empty and PipCount to full. Any level between maps to just past that pip's centre:
    /// a centre of 0.25 on a 280-wide bar gives 0.25 + 14/280 = 0.30.
    /// </summary>
    private float GetPercentForPipsFilled(int pipsFilled)
    {
        if(pipsFilled == 0)
        {
            return 0f;
        }
        else if(pipsFilled == PipCount)
        {
            return 1f;
        }
        else
        {
            return (m_pips[pipsFilled-1].Percentage + ((PipDiameter * 0.5f)/m_width));
        }
    }

    private void UpdatePips()
    {
        m_pips.Clear();

        // Get the ending x position
        float leftOldPos = 15f;
        float leftSpriteWidth = ForegroundPips[0].GetAtlasSprite().outer.width;
        Pip leftPip = new Pip(ForegroundPips[0], BackgroundPips[0], 0, (leftSpriteWidth / m_width), m_width, Pip.PipType.Left);
        leftPip.Position = 0f;
        Vector3 leftBarScale = BackgroundPips[0].transform.localScale;
        // The background bar runs nearly the full width, under every pip.
        leftBarScale.x = m_width - 10;
        BackgroundPips[0].transform.localScale = leftBarScale;
        float rightSpriteWidth = ForegroundPips[9].GetAtlasSprite().outer.width;
        Pip rightPip = new Pip(ForegroundPips[9], BackgroundPips[9], 1.0f - (rightSpriteWidth/m_width), 1.0f, m_width, Pip.PipType.Right);
        rightPip.Position = m_width;

        // Spacing for the middle pips. With width 300, end sprites of 40 and PipCount 5: 300 - (80
        // - 30) = 250, then 250 / 4 = 62.5 per step.
        float basePipWidth = m_width - (leftSpriteWidth + rightSpriteWidth - (leftOldPos * 2));
        float newPipOffset = basePipWidth / (PipCount - 1);
        m_pips.Add(leftPip);    // Add the left pip
        
        // Set middle pips
        int i = 1;
        for(; i < PipCount - 1; i++)
        {
            UISprite fgPip = ForegroundPips[i];
            UISprite bgPip = BackgroundPips[i];
            
            fgPip.gameObject.SetActive(true);
            fgPip.MarkAsChanged();
            bgPip.gameObject.SetActive(true);
            bgPip.MarkAsChanged();

            float pipWidth = fgPip.GetAtlasSprite().outer.width;
            // Centres the pip on its step and truncates to whole units. Continuing the example, i
            // = 1 with a 28-wide sprite gives 40 - 15 + 62.5 - 14 = 73.5, so 73.
            float pipPos = (int)((leftSpriteWidth - leftOldPos + (newPipOffset * i)) - (pipWidth * 0.5f));
            Pip newPip = new Pip(fgPip, bgPip, pipPos / m_width, (pipPos + pipWidth) / m_width, m_width, Pip.PipType.Mid);
            newPip.Position = pipPos;
            m_pips.Add(newPip);
        }
        m_pips.Add(rightPip);   // Add the right pip

        // Deactivate remaining pips
        for(; i < 9; i++)
        {
            UISprite fgPip = ForegroundPips[i];
            UISprite bgPip = BackgroundPips[i];
            
            fgPip.gameObject.SetActive(false);
            fgPip.MarkAsChanged();
            bgPip.gameObject.SetActive(false);
            bgPip.MarkAsChanged();
        }
    }

    private IEnumerator DoFillAnimation(float from, float to)
    {
        float duration = FillRate;

        // Animate!
        float timeLeft = duration;
        // Eases with SmoothStep over FillRate seconds and stops once the time left is no more than
        // one frame; the next line then snaps to the exact target.
        while (timeLeft > UnityEngine.Time.deltaTime)
        {
            SetPercentFilled(Mathf.SmoothStep(from, to, 1.0f - (timeLeft / duration)));
            yield return null;
            timeLeft -= UnityEngine.Time.deltaTime;
        }
        SetPercentFilled(to);
        RevealLevelIndicator.Play(0f);

        // The effect handle is kept so HideIndicator can stop it.
        m_vfx = EffectController.Play(RevealLevelIndicatorVFX, LevelIndicator.gameObject, new Vector3(0.0f, 0.0f, 1.0f), EffectController.EffectPriority.DEFAULT);
        AudioController.PostEvent(AudioController.Ui.LevelUp); // Play the generic level up sound
    }
}
