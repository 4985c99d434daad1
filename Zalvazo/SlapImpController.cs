/*
 * Turns horizontal finger swipes across imps into slaps. Imps and a background collider share the
 * same press and drag handlers. Each drag step is projected onto every registered imp's depth
 * plane, and a step that crosses an imp's centre line within its height slaps it with animation,
 * effects and sound. Outside loading-screen mode, the first slap after StartTelemetry records how
 * much of the player's slap buff was left, and the first slap after each new press updates the
 * player's slap time and tells the server. StopSlapping, which also runs on disable, clears the
 * registered imps and logs that telemetry, while loading-screen mode instead counts releases to
 * advance the loading screen.
 */
using UnityEngine;
using System.Collections.Generic;

public class SlapImpController : MonoBehaviour
{
    /// <summary>
    /// When set, the controller only drives the loading-screen slap: there is no tutorial hook,
    /// voice line, telemetry, server message or tutorial ending, and releases count toward
    /// advancing the loading screen.
    /// </summary>
    public bool IsLoadingSlapController;
    /// <summary>
    /// Number of releases needed before the loading screen moves from ImpSlap to ImpPostSlap; with
    /// the default of 2, the second release advances it.
    /// </summary>
    public int LoadingScreenDummyProofNumTouchesToAdvance = 2;
    public GameObject BackgroundCollider;

    // Use this for initialization
    private void Awake()
    {
        if (!IsLoadingSlapController)
        {
            // Only the in-game controller reacts to the tutorial's slap step; the first slap after
            // that event ends the tutorial sequence.
            TutorialController.Instance.SlapImpsTutorial += StartSlapImpTutorial;
        }
    }

    private void OnDisable()
    {
        // Disabling drops every registered imp, so imps must be registered again after
        // re-enabling; it also logs any pending telemetry.
        StopSlapping();
    }

    private void OnEnable()
    {
        // Each enable starts the loading-screen release count from zero.
        m_dummyProofAdvanceTouchCount = 0;
    }

    // Use this for initialization
    void Start()
    {
        // add a trigger to the background so when an imp isn't being dragged we still slap him
        UIEventListener impsToSlapListener = UIEventListener.Get(BackgroundCollider);
        impsToSlapListener.onPress = OnUIPress;
        impsToSlapListener.onDrag = OnUIDrag;
    }

    public void RegisterImp(GameObject impObject, Collider collider = null)
    {
        if (collider == null)
        {
            // Without an explicit collider, the imp's own collider is used both for input and for
            // the bounds test in DoDrag.
            collider = impObject.collider;
        }

        UIEventListener impsToSlapListener = UIEventListener.Get(collider.gameObject);
        // Handlers are assigned, not added, so they replace any press or drag handler already on
        // that collider's listener.
        impsToSlapListener.onPress = OnUIPress;
        impsToSlapListener.onDrag = OnUIDrag;

        // Each call appends an entry; nothing checks whether the imp is already in the list.
        m_impColliders.Add(new ImpColliderData(impObject, collider));
    }

    public void StartTelemetry()
    {
        if (!IsLoadingSlapController)
        {
            // Marks the start of a slapping session; clearing the stored remaining time lets the
            // next slap capture it anew.
            m_startedSlappingTime = SyncClock.Current;
            m_remainingTimeBeforeSlap = null;
        }
    }

    private void StopTelemetry()
    {
        // Logs only if a slap happened since StartTelemetry, because DoSlap is what sets the
        // remaining time.
        if (!IsLoadingSlapController && m_remainingTimeBeforeSlap != null)
        {
            // Elapsed clock time is divided by 1000, giving the same seconds unit as the stored
            // remaining time; for example, 12,500 elapsed gives 12.
            long totalTimeSlapping = (SyncClock.Current - m_startedSlappingTime) / 1000L;
            TelemetryManager.LogImpSlapBuff((long)m_remainingTimeBeforeSlap, totalTimeSlapping);
            m_remainingTimeBeforeSlap = null;
        }
    }

    public void StopSlapping()
    {
        m_impColliders.Clear();
        StopTelemetry();
    }

    #region Helper Classes

    private class ImpColliderData
    {
        public GameObject ImpObj;
        public Collider ColliderObj;

        public ImpColliderData(GameObject impObj, Collider collider)
        {
            ImpObj      = impObj;
            ColliderObj = collider;
        }
    }

    #endregion
    //--------------------------------------------------------------------------------------
    public void StartSlapImpTutorial()
    {
        m_slapImpTutorialActive = true;
    }

    private void OnUIPress(GameObject go, bool isDown)
    {
        // Each press down re-arms the flag, so DoSlap sends one slap message to the server per
        // press, on that press's first slap.
        if (!m_isFirstSlap && isDown)
        {
            m_isFirstSlap = true;
        }

        UpdateDummyProofAdvanceTouchCount(isDown);
    }

    //----------------------------------------------------------------------------------------
    private void OnUIDrag(GameObject go, Vector2 delta)
    {
        DoDrag(delta);
    }

    private void UpdateDummyProofAdvanceTouchCount(bool isDown)
    {
        if (IsLoadingSlapController && !isDown)
        {
            // Only releases are counted, so a tap counts once.
            ++m_dummyProofAdvanceTouchCount;

            // The state check stops extra releases from setting the state again once it has left
            // ImpSlap.
            if (m_dummyProofAdvanceTouchCount >= LoadingScreenDummyProofNumTouchesToAdvance &&
                LoadingScreen.GetState() == LoadingScreen.State.ImpSlap)
            {
                LoadingScreen.SetState(LoadingScreen.State.ImpPostSlap);
            }
        }
    }

    //----------------------------------------------------------------------------------------
    private void EndSlapImpTutorial()
    {
        TutorialController.Instance.EndSlapImpTutorialSequence();
        m_slapImpTutorialActive = false;
    }

    //----------------------------------------------------------------------------------------	
    private void DoDrag(Vector2 delta)
    {
        foreach (ImpColliderData icd in m_impColliders)
        {
            Bounds collBounds = icd.ColliderObj.collider.bounds;

            // The drag step's start point is the current touch minus the screen delta; both ends
            // are projected onto a plane at the imp's centre depth so they can be compared with
            // its world bounds.
            Vector3 prevPos = ScreenPointToPlane(UICamera.lastTouchPosition - delta, collBounds.center.z);
            Vector3 currPos = ScreenPointToPlane(UICamera.lastTouchPosition, collBounds.center.z);
            // The step's midpoint must lie strictly between the bounds' bottom and top, otherwise
            // this imp is skipped.
            Vector3 position = (prevPos + currPos) / 2f;

            if (position.y <= collBounds.min.y) continue;
            if (position.y >= collBounds.max.y) continue;

            // A slap needs the two ends on opposite sides of the centre x; for example, centre 0
            // with previous x −0.3 and current x 0.2 gives signs 1 and −1. Mathf.Sign returns 1
            // for zero, so a point exactly on the centre counts as the right side.
            if (Mathf.Sign(collBounds.center.x - prevPos.x) != Mathf.Sign(collBounds.center.x - currPos.x))
            {
                DoSlap(icd.ImpObj, delta);
            }
        }
    }

    //----------------------------------------------------------------------------------------
    private void DoSlap(GameObject imp, Vector2 delta)
    {
        if (imp == null) return;

        ImpController impController = imp.GetComponent<ImpController>();
        if (impController == null) return;

        bool didSlap = false;
        AnimationClip clip = null;
        GameObject slapVfx = null;
        // A negative horizontal delta slaps left and a positive one slaps right; a step whose x
        // delta is zero does nothing.
        if (delta.x < 0f)
        {
            didSlap = true;
            slapVfx = impController.LeftSlapVfx;
            clip = impController.GetSlapAnimationClip(ImpController.SlapDirection.LeftSlap);
        }
        else if (delta.x > 0f)
        {
            didSlap = true;
            slapVfx = impController.RightSlapVfx;
            clip = impController.GetSlapAnimationClip(ImpController.SlapDirection.RightSlap);
        }

        if (didSlap)
        {
            if (clip != null)
            {
                Animation anim = impController.GetAnim();
                if (anim != null)
                {
                    // Stopping first makes the slap clip restart even if it is already playing.
                    anim.Stop();
                    anim.clip = clip;
                    anim.Play();
                    impController.OnPlaySlapAnimation();
                }
            }

            if (slapVfx != null)
            {
                EffectController.Play(slapVfx, imp);
            }

            AudioController.PostEvent(AudioController.Global.ImpSlapped, imp);

            if (!IsLoadingSlapController)
            {
                AudioController.PostEvent(AudioController.Voice.SlapImp);
            }

            if (!IsLoadingSlapController)
            {
                // Captured once per telemetry session. The buff ends at slap time plus duration,
                // and the remaining time is clamped at 0 and converted to seconds; for example, an
                // end 30,000 ahead of the clock stores 30.
                if (m_remainingTimeBeforeSlap == null)
                {
                    long endTime = GameManager.CurrentPlayer.imp_slap_time + GameManager.CurrentPlayer.imp_slap_duration_ms;

                    if (endTime > SyncClock.Current)
                    {
                        m_remainingTimeBeforeSlap = endTime - SyncClock.Current;
                    }
                    else
                    {
                        m_remainingTimeBeforeSlap = 0L;
                    }

                    m_remainingTimeBeforeSlap = m_remainingTimeBeforeSlap / 1000L;
                }

                // Resets the player's slap time to now and sends an empty ImpSlap message;
                // clearing the flag means later slaps in the same press send nothing.
                if (m_isFirstSlap)
                {
                    GameManager.CurrentPlayer.UpdateImpSlapTime(SyncClock.Current);
                    dkprotocol.ImpSlap impSlapProto = new dkprotocol.ImpSlap();
                    ClientNet.SendMessageToUEP(dkprotocol.MessageType.MsgType_ImpSlap, impSlapProto, ClientNet.Compression.None);
                    m_isFirstSlap = false;
                }
            }

            if (!IsLoadingSlapController)
            {
                if (m_slapImpTutorialActive)
                {
                    EndSlapImpTutorial();
                }
            }
        }
    }

    private Vector3 ScreenPointToPlane(Vector2 screenPos, float zDepth)
    {
        Ray cameraToPosition = UICamera.currentCamera.ScreenPointToRay(screenPos);
        // A normal of −forward with distance zDepth describes the plane z = zDepth, and enter is
        // the distance along the ray to that plane.
        Plane plane = new Plane(-1f * Vector3.forward, zDepth);
        float enter = 0f;
        plane.Raycast(cameraToPosition, out enter);
        return cameraToPosition.GetPoint(enter);
    }

    private bool m_slapImpTutorialActive;
    /// <summary>
    /// True from a press down until the next slap sends the server message.
    /// </summary>
    private bool m_isFirstSlap;

    private List<ImpColliderData> m_impColliders = new List<ImpColliderData>();
    private int m_dummyProofAdvanceTouchCount;
    private long m_startedSlappingTime;
    /// <summary>
    /// Null until the first slap of a telemetry session; after that it holds the buff time that was
    /// left, in seconds.
    /// </summary>
    private long? m_remainingTimeBeforeSlap;
}
