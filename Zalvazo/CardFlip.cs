/*
 * Flips a two-sided card by tweening its x scale between 1 and -1; a negative x scale on this
 * transform means the back is showing. Flip plays the tween a given number of legs, chaining each
 * new leg from the tween's finished event until the count is reached. While a flip plays, Update
 * shows whichever side matches the scale's sign. Spin plays twice the count so the card lands on
 * its starting face. FlipTo snaps to the opposite face and animates one leg into the requested
 * one, and setting Face directly snaps the scale and stops any running flip.
 */
using UnityEngine;

public class CardFlip : MonoBehaviour
{
    public enum SwapMode
    {
        OnFlip,
        None
    }

    public enum CardFace
    {
        Front,
        Back
    }
    #region Inspector

    public GameObject BackParent;
    public GameObject FrontParent;
    public TweenScale Animation;

    #endregion

    private bool m_isPlaying = false;
    private uint m_flipCount = 0;
    private uint m_maxFlips = 0;

    private void Awake()
    {
        RegisterForEvents(true);
    }

    private void OnDestroy()
    {
        RegisterForEvents(false);
    }

    private void Update()
    {
        // A Spin started from the back uses None, so the two sides are not swapped during it.
        if (Mode == SwapMode.OnFlip && m_isPlaying)
        {
            bool isfront = Face == CardFace.Front;
            FrontParent.SetActive(isfront);
            BackParent.SetActive(!isfront);
        }
    }

    private SwapMode Mode
    {
        get;
        set;
    }

    public void Stop()
    {
        m_isPlaying = false;
        Animation.enabled = false;
        Mode = SwapMode.OnFlip;
    }

    public void Spin(uint count = 1)
    {
        if (m_isPlaying)
            return;

        Mode = Face == CardFace.Front ? SwapMode.OnFlip : SwapMode.None;

        // Spin(3) plays six legs.
        Flip(count * 2);
    }

    public void Flip(uint count = 1)
    {
        if (m_isPlaying)
            return;

        m_flipCount = 0;
        m_maxFlips = count;

        PlayFlip();
    }

    public void FlipTo(CardFace face)
    {
        // The Face setter calls Stop, so FlipTo interrupts a running flip, whereas Flip and Spin
        // return while one is playing.
        if (Face == face)
            return;

        m_flipCount = 0;
        m_maxFlips = 0;

        switch (face)
        {
            case CardFace.Back:
                Face = CardFace.Front;
                break;
            case CardFace.Front:
                Face = CardFace.Back;
                break;
        }

        Flip();
    }

    public CardFace Face
    {
        get
        {
            return (transform.localScale.x < 0) ? CardFace.Back : CardFace.Front;
        }
        set
        {
            Vector3 newScale = transform.localScale;
            switch (value)
            {
                case CardFace.Back:
                    BackParent.SetActive(true);
                    FrontParent.SetActive(false);
                    newScale.x = -1;
                    break;
                case CardFace.Front:
                    BackParent.SetActive(false);
                    FrontParent.SetActive(true);
                    newScale.x = 1;
                    break;
            }

            transform.localScale = newScale;

            Stop();
        }
    }

    private void RegisterForEvents(bool register)
    {
        if (register)
        {
            Animation.onFinished += OnAnimationComplete;
        }
        else
        {
            Animation.onFinished -= OnAnimationComplete;
        }
    }

    private void PlayFlip()
    {
        Animation.style = UITweener.Style.Once;

        // The sign of the tween's current x scale picks the direction, so each leg runs from the
        // present side to the opposite one.
        float direction = Mathf.Sign(Animation.scale.x);

        Animation.from.x = direction;
        Animation.to.x = -direction;

        Animation.Reset();
        Animation.Play(true);
        m_isPlaying = true;
    }

    private void OnAnimationComplete(UITweener tween)
    {
        // The count is checked after a leg finishes, so Flip(0) still plays one leg.
        if ((++m_flipCount) >= m_maxFlips)
        {
            Stop();
        }
        else
        {
            PlayFlip();
        }
    }
}
