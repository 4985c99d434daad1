/*
 * Moves a camera above a tile grid by keeping a ground look-at point and a distance back along the
 * view ray, tilting between two pitch angles as that distance runs from minimum to maximum.
 * Touches come in through the InputListener overrides: one tracked finger drags the look-at point
 * toward a target that Update eases in with SmoothDamp, two fingers pinch-zoom, and after release
 * the leftover velocity coasts and decays. Coroutines animate center-and-zoom, screen-focus
 * shifts, yaw and shake. The autopilot flag stops Update and new touch handling while
 * center-and-zoom or a rotation runs. Position changes go through LimitCameraPan, which keeps the
 * visible ground inside PanLimit, and RecalculateCameraLocation, which places the transform.
 */
using System.Collections.Generic;
using UnityEngine;

public class CameraController : InputListener
{
    public float StartingBuildCameraHeight = 14.0f;
    public float StartingRaidCameraHeight = 30.0f;
    /// <summary>
    /// Uses the build height when the current game state is BuildModeState, and the raid height
    /// otherwise.
    /// </summary>
    public float StartingCameraHeight { get { return DkUtil.IsCurrentGameState<BuildModeState>() ? StartingBuildCameraHeight : StartingRaidCameraHeight; } }

    /// <summary>
    /// Fraction of the layout width that should fit across the screen at maximum height; Start
    /// derives m_maxCameraHeight from it.
    /// </summary>
    public float DesiredViewWidth = 0.8f;
    public float MinCameraHeight  = 5.0f;
    /// <summary>
    /// Indexed by quarter turn of yaw (0 to 3) in LimitCameraPan; entries past the array end count
    /// as zero, and for indices 1 and 3 the x and y values are applied to the other world axis.
    /// </summary>
    public Vector2[] boundingOffsets;

    public float TransitionZoomOutAmount = 5.0f;      // zoom out this amount when transitioning
    public float EditorZoomSpeed = 2.5f;

    /// <summary>
    /// Ground bounds in world x/z: x runs from -1 to 31 and z (the rect's y) from -2 to 33, so the
    /// rect's center is (15, 15.5).
    /// </summary>
    public Rect PanLimit = new Rect(
        -1.0f,
        -2.0f,
        32.0f,
        35.0f);

    /// <summary>
    /// Pitch in degrees, blended by zoom fraction in RecalculateCameraLocation: 70 at minimum
    /// height, 80 at maximum.
    /// </summary>
    public float CamRotationAtMinHeight = 70.0f;
    public float CamRotationAtMaxHeight = 80.0f;

    /// <summary>
    /// SmoothTime drives SmoothDamp while dragging; Drag is the share of velocity removed per
    /// second while coasting.
    /// </summary>
    public float SmoothTime = 0.1f;
    public float Drag = 0.7f;

    /// <summary>
    /// Bounds for the durations computed by CenterAndZoom and ShiftScreenFocus, in seconds.
    /// </summary>
    public float MaxInterpolateDuration = 1.0f;
    public float MinInterpolateDuration = 0.5f;

    /// <summary>
    /// InterpolateRotateY stops easing once yaw is within this many degrees below the target, then
    /// snaps.
    /// </summary>
    public float RotationTolerance = 0.1f;

    /// <summary>
    /// When false, RenderOn and RenderOff do nothing.
    /// </summary>
    public bool AllowRenderOff = true;

    /// <summary>
    /// Pan speeds under 0.5 units per second (0.25 squared) count as stopped.
    /// </summary>
    private const float MIN_CAM_SPEED_SQUARED = 0.25f;

    /// <summary>
    /// True while any touch is tracked, including during a pinch.
    /// </summary>
    public bool IsDragging { get { return m_touches.Count > 0; } }

    private bool m_allowInput = true;
    public bool AllowInput { get { return m_allowInput; } set { m_allowInput = value; } }

    private Camera m_camera;
    private Transform m_cameraTransform;

    /// <summary>
    /// Tracked touches in the order they were added; PinchToZoom reads entries 0 and 1.
    /// </summary>
    private List<TouchInfo> m_touches = new List<TouchInfo>(2);

    private float m_cameraHeight = 8.0f;
    /// <summary>
    /// Holds the minimum height saved by SetTemporaryMinHeight; values below 1 mean nothing is
    /// saved, and EndTemporaryMinHeight sets it back to 0.
    /// </summary>
    private float m_originalMinHeight;
    private float m_maxCameraHeight = 27.5f;
    /// <summary>
    /// Normalized screen point (0 to 1 on each axis) where the look-at point is drawn; (0.5, 0.5)
    /// is the screen center.
    /// </summary>
    private Vector2 m_screenFocus = Vector2.one * 0.5f;
    private Vector3 m_shakeOffset = Vector3.zero;

    /// <summary>
    /// World-space pan velocity, written by SmoothDamp while dragging and used for coasting after
    /// release.
    /// </summary>
    private Vector3 m_velocity;

    private Vector3 m_lookAtPoint;
    /// <summary>
    /// Target that m_lookAtPoint is eased toward while dragging; kept equal to it at other times so
    /// no easing resumes.
    /// </summary>
    private Vector3 m_desiredLookAtPoint;
    /// <summary>
    /// Strength of the running shake; 0 when none, and a new shake must match or exceed it to
    /// replace the current one.
    /// </summary>
    private float m_shakeScale;

    /// <summary>
    /// Values from the last Update that repositioned the camera, so frames with no change skip the
    /// work.
    /// </summary>
    private Vector3 m_lastLookAtPoint;
    private float m_lastCameraHeight;

    /// <summary>
    /// While set, Update returns early and the began, moved and continued touch handlers return
    /// false; OnTouchEnded still removes touches.
    /// </summary>
    private bool m_autoPilot;

    /// <summary>
    /// Yaw in degrees, applied directly in RecalculateCameraLocation and used to pick the bounds
    /// case in LimitCameraPan.
    /// </summary>
    private float m_desiredRotationY;

    private bool m_pinchToZoomTutorialActive = false;

    private HarvestController m_harvestController;

    /// <summary>
    /// Culling mask saved by RenderOff; 0 means nothing is saved and rendering is on.
    /// </summary>
    private int m_cullingMask;

    /// <summary>
    /// Set in Awake, so the most recently awakened controller is the one returned.
    /// </summary>
    private static CameraController s_instance = null; public static CameraController Instance { get { return s_instance; } }

    // properties
    public float Height { get{ return m_cameraHeight; } }
    public float MaxCameraHeight { get{ return m_maxCameraHeight; } }
    public Vector3 LookAt { get{ return m_lookAtPoint; } }
    public Vector2 ScreenFocus { get{ return m_screenFocus; } }
    public bool AutoPilot { get{ return m_autoPilot; } }

    // get the cached transform
    public Transform CachedTransform { get{ return m_cameraTransform; } }

    /// <summary>
    /// initialWorldPos is the ground point grabbed when tracking began; a one-finger drag keeps it
    /// under the finger, and PinchToZoom re-anchors it every frame.
    /// </summary>
    private class TouchInfo
    {
        public int     touchId;
        public Vector2 screenPos;
        public Vector3 initialWorldPos;

        public TouchInfo( int touchId, Vector2 screenPos, Vector3 initialWorldPos )
        {
            this.touchId = touchId;
            this.screenPos = screenPos;
            this.initialWorldPos = initialWorldPos;
        }
    }

    /// <summary>
    /// Expects a Camera component on the same object; the cached camera and transform are used by
    /// every placement call.
    /// </summary>
    private void Awake()
    {
        m_camera = GetComponent<Camera>();
        m_cameraTransform = m_camera.transform;

        m_screenFocus = new Vector2( 0.5f, 0.5f );

        s_instance = this;
    }

    private void Start()
    {
        // update the max height to reflect the desired screen width
        float x = 0.5f * DesiredViewWidth * GameManager.Layout.Width;
        // Sizes the height so half the desired width fits the horizontal half field of view, plus
        // 1: width 40 and view width 0.8 give x = 16; a 60-degree field of view and aspect 1.5
        // give 0.577 × 1.5 ≈ 0.866, so max ≈ 16 / 0.866 + 1 ≈ 19.5.
        m_maxCameraHeight = x / (Mathf.Tan(m_camera.fieldOfView * 0.5f * Mathf.Deg2Rad) * m_camera.aspect) + 1.0f;

        // Start from the mode's height, clamped to the min/max range before the first placement.
        m_cameraHeight = StartingCameraHeight;

        // update the camera location
        LimitCameraHeight();
        RecalculateCameraLocation();

        // Paired with the unregister in OnDestroy.
        RegisterForEvents(true);
        
        // May stay null; OnTouchBegan checks before using it.
        m_harvestController = FindObjectOfType(typeof(HarvestController)) as HarvestController;
    }

    private void Update()
    {
        if( m_autoPilot )
        {
            // center and zoom view interpolation in progress -- take no other actions
            return;
        }

        // While a finger is down, ease toward the target set by OnTouchMoved; SmoothDamp also
        // fills m_velocity, which drives coasting after release.
        if( IsDragging )
        {
            if( m_lookAtPoint != m_desiredLookAtPoint )
            {
                m_lookAtPoint = Vector3.SmoothDamp( m_lookAtPoint, m_desiredLookAtPoint, ref m_velocity, SmoothTime );
            }
        }
        else
        {
            // Coasting: each frame moves by velocity and removes Drag × deltaTime of it, so with
            // Drag 0.7 at 60 fps speed drops about 1.2% per frame until under 0.5 units per
            // second.
            if( m_velocity.sqrMagnitude > MIN_CAM_SPEED_SQUARED )
            {
                   // move the camera
                m_lookAtPoint += m_velocity * Time.deltaTime;
                // dampen velocity
                m_velocity = m_velocity - m_velocity * Drag * Time.deltaTime;
                // Keeps the drag target on the coasting point so a new drag starts from where the
                // camera is.
                m_desiredLookAtPoint = m_lookAtPoint;                
            }
            else
            {
                m_velocity = Vector3.zero;
            }
        }
    
        // Clamping and placement run only when look-at or height changed since the last pass.
        if( m_lastLookAtPoint != m_lookAtPoint || m_lastCameraHeight != m_cameraHeight )
        {
            // bound within the legal pan limits of the grid
            LimitCameraPan();
            // update the camera location
            RecalculateCameraLocation();
        
            m_lastLookAtPoint = m_lookAtPoint;
            m_lastCameraHeight = m_cameraHeight;
        }

    }

    private void OnDestroy()
    {
        RegisterForEvents( false );
    }

    /// <summary>
    /// Can only raise the minimum: the request is clamped to the current minimum and maximum. The
    /// first value is kept as long as it is at least 1. If the camera is below the new minimum, it
    /// zooms out at rate 100, which nearly always clamps to MinInterpolateDuration.
    /// </summary>
    public void SetTemporaryMinHeight(float minHeight)
    {
        if (m_originalMinHeight < 1.0f)
        {
            m_originalMinHeight = MinCameraHeight;
        }

        minHeight = Mathf.Clamp(minHeight, MinCameraHeight, MaxCameraHeight);
        if (m_cameraHeight < minHeight)
        {
            CenterAndZoom(m_lookAtPoint, minHeight, 100.0f);
        }

        MinCameraHeight = minHeight;
    }

    /// <summary>
    /// Restores the saved minimum only if one was stored; the current height is not changed.
    /// </summary>
    public void EndTemporaryMinHeight()
    {
        if (m_originalMinHeight > 0.0f)
        {
            MinCameraHeight = m_originalMinHeight;
            m_originalMinHeight = 0.0f;
        }
    }

    /// <summary>
    /// Ends any drag or pinch without telling UICamera; velocity is left alone, so the camera may
    /// coast.
    /// </summary>
    public void ClearTouches()
    {
        if( m_touches != null && m_touches.Count > 0 )
        {
            m_touches.Clear();
        }
    }

    /// <summary>
    /// Jumps immediately with no animation and stops coasting; tile x/y map to world x/z on the y =
    /// 0 plane. The pan clamp runs on the next Update because the look-at point changed.
    /// </summary>
    public void CenterOn( Vector2 tilePos )
    {
        m_desiredLookAtPoint = new Vector3( tilePos.x, 0.0f, tilePos.y );
        m_lookAtPoint = m_desiredLookAtPoint;
        m_velocity = Vector3.zero;

        LimitCameraHeight();
        RecalculateCameraLocation();
    }

    public void CenterOn(IntVector2 tile)
    {
        // Offsets x by half a tile and passes y unchanged.
        CenterOn(new Vector2(tile.x + 0.5f, tile.y));
    }

    /// <summary>
    /// Centers on the building footprint: position (4, 6) with size 3×2 gives (5.5, 7). A null
    /// building is ignored.
    /// </summary>
    public void CenterOn( DungeonData.Building building )
    {
        if( building != null )
        {
            TieredBuildingData ti = GameManager.CoreData.GetTieredBuildingData( building.type );
            Vector2 pos = new Vector2( building.position.x, building.position.y );
            pos.x += ti.size_x / 2.0f;
            pos.y += ti.size_y / 2.0f;
            CenterOn( pos );
        }
    }

    public float CenterAndZoom(IntVector2 tilePos, float height, float rate, System.Action onFinished = null)
    {
        // Targets the tile center, adding 0.5 on both axes.
        return CenterAndZoom(new Vector3(tilePos.x + 0.5f, 0, tilePos.y + 0.5f), height, rate, onFinished);
    }

    public void ZoomToInitialCameraHeight()
    {
        // Runs through a coroutine so the zoom starts one frame later.
        StartCoroutine(ZoomToInitialCameraHeightCR());
    }

    public System.Collections.IEnumerator ZoomToInitialCameraHeightCR()
    {
        yield return null;
        
        // Jumps out by TransitionZoomOutAmount, then animates back at rate 1: a distance of 5
        // gives 5 seconds, clamped to MaxInterpolateDuration.
        m_cameraHeight = StartingCameraHeight + TransitionZoomOutAmount;
        CenterAndZoom( m_lookAtPoint, StartingCameraHeight, 1.0f );
    }

    public float CenterAndZoom( Vector3 pos, float height, float rate, System.Action onFinished = null )
    {
        // Exact equality only; in that case the callback runs synchronously and 0 is returned.
        if( m_cameraHeight == height && m_lookAtPoint == pos )
        {
            if (onFinished != null)
            {
                onFinished();
            }

            return 0.0f;                   // early-out if nothing to do
        }

        // set the desired look at = look at, so we stop any smoothdamping
        m_desiredLookAtPoint = m_lookAtPoint;
        m_velocity = Vector3.zero;

        // Duration comes from the larger of zoom change and pan distance over rate: height 20 to
        // 10 with a 4-unit pan at rate 20 gives 0.5 s. A rate of 0 gives infinity, which clamps to
        // the maximum.
        float zoomDist = Mathf.Abs(height - m_cameraHeight);
        float centerDist = (pos - m_lookAtPoint).magnitude;

        float duration = Mathf.Max(zoomDist, centerDist) / rate;
        duration = Mathf.Clamp(duration, MinInterpolateDuration, MaxInterpolateDuration);

        // Returns at once with the duration so callers can time other actions; onFinished fires
        // from the coroutine when the move ends.
        StartCoroutine( InterpolateZoomAndPosition( pos, height, duration, onFinished ) );

        return duration;
    }

    System.Collections.IEnumerator InterpolateZoomAndPosition( Vector3 centerTo, float zoomTo, float duration, System.Action onFinished )
    {
        // Start values are captured once, so each frame interpolates from them rather than from
        // the clamped position of the last frame.
        Vector3 centerFrom = m_lookAtPoint;
        float   zoomFrom   = m_cameraHeight;

        if( duration > 0.0f )
        {
            m_autoPilot = true;

            float timeLeft = duration;
            // Loops while more than one frame of time remains; SmoothStep eases in and out:
            // duration 0.5 with 0.25 s left gives progress 0.5 and t 0.5.
            while( timeLeft > Time.deltaTime )
            {
                timeLeft -= Time.deltaTime;

                float t = Mathf.SmoothStep( 0.0f, 1.0f, 1.0f - timeLeft / duration );

                // Setting the drag target too keeps Update from pulling the camera back when input
                // resumes.
                m_desiredLookAtPoint = m_lookAtPoint = Vector3.Lerp( centerFrom, centerTo, t );
                
                m_cameraHeight = Mathf.Lerp( zoomFrom, zoomTo, t );

                // The clamp may shift the look-at point off the lerp path; the next frame
                // recomputes from centerFrom, so the shift does not build up.
                LimitCameraPan();
                RecalculateCameraLocation();

                yield return null;
            }

            // Snaps exactly to the targets, since the loop ends up to one frame early.
            m_desiredLookAtPoint = m_lookAtPoint = centerTo;
            m_cameraHeight   = zoomTo;
            LimitCameraPan();
            RecalculateCameraLocation();

            // If duration is not positive, nothing moves, autopilot is never set, and only the
            // callback runs.
            m_autoPilot = false;
        }

        if( onFinished != null )
        {
            onFinished();
        }
    }

    public float ShiftScreenFocus( Vector2 focusTo, float rate, System.Action onFinished = null )
    {
        if( m_screenFocus == focusTo )
        {
            if (onFinished != null)
            {
                onFinished();
            }

            return 0.0f;   // early-out if nothing to do
        }
        
        // Distance is in normalized screen units: (0.5, 0.5) to (0.5, 0.3) is 0.2, which at rate
        // 0.5 gives 0.4 s, clamped up to 0.5.
        float distance = (m_screenFocus - focusTo).magnitude;

        float duration = distance / rate;
        duration = Mathf.Clamp(duration, MinInterpolateDuration, MaxInterpolateDuration);

        StartCoroutine( InterpolateScreenFocus( focusTo, duration, onFinished ) );

        return duration;
    }

    /// <summary>
    /// Does not set autopilot or apply the pan clamp, so touch input continues during the shift.
    /// </summary>
    System.Collections.IEnumerator InterpolateScreenFocus( Vector2 focusTo, float duration, System.Action onFinished )
    {
        Vector3 focusFrom = m_screenFocus;

        if( duration > 0.0f )
        {
            float timeLeft = duration;
            while( timeLeft > Time.deltaTime )
            {
                timeLeft -= Time.deltaTime;

                float t = Mathf.SmoothStep( 0.0f, 1.0f, 1.0f - timeLeft / duration );

                m_screenFocus = Vector2.Lerp( focusFrom, focusTo, t );

                RecalculateCameraLocation();

                yield return null;
            }

            m_screenFocus = focusTo;
            RecalculateCameraLocation();
        }

        if( onFinished != null )
        {
            onFinished();
        }
    }

    public void StartShakeEffect( CameraShakeData shakeData, Vector3 shakeSource )
    {
        if( shakeData == null )
        {
            return;
        }

        // compute the scale/strength of the shake effect based on distance
        float scale = 1.0f;
        // With a falloff distance, strength falls linearly from 1 at the source, with a floor of
        // 0.2, and sources at or past the falloff are ignored: falloff 20 at distance 12 gives
        // 0.4; distance 19 gives 0.05, raised to 0.2. Without falloff, strength is 1.
        if( shakeData.falloff_distance > 0.0f )
        {
            Vector3 delta = m_cameraTransform.position - shakeSource;
            float distance = delta.magnitude;

            if( distance >= shakeData.falloff_distance )
            {
                // too far away
                return;
            }
            
            scale = Mathf.Max( 1.0f - (distance / shakeData.falloff_distance), 0.2f ); // linear fall-off scale
        }

        // test if this shake event is more impactful than the existing event
        if( scale >= m_shakeScale )
        {
            m_shakeScale = scale;
            StopCoroutine("DoShakeEffect");
            StartCoroutine( "DoShakeEffect", shakeData );
        }
    }

    System.Collections.IEnumerator DoShakeEffect( CameraShakeData shake )
    {
        // The scale is read once at start; later changes to m_shakeScale do not change this
        // shake's amplitude.
        Vector3 magnitude = new Vector3( shake.x_magnitude, shake.y_magnitude, shake.z_magnitude ) * m_shakeScale;

        // Flips each axis independently so repeated shakes vary in direction.
        if( shake.random_direction )
        {
            magnitude.x *= MathI.RandomSign();
            magnitude.y *= MathI.RandomSign();
            magnitude.z *= MathI.RandomSign();
        }

        if( shake.delay > 0.0f )
        {
            yield return new WaitForSeconds( shake.delay	);
        }

        float timeElapsed = 0.0f;
        do
        {
            // Cosine oscillation whose amplitude shrinks linearly to zero over the duration;
            // halfway through it is half strength. The frequency multiplies elapsed seconds, so it
            // is in radians per second.
            m_shakeOffset = magnitude * Mathf.Cos( timeElapsed * shake.frequency ) * (1.0f - timeElapsed / shake.duration);

            RecalculateCameraLocation();
            
            // The do-while applies at least one frame of offset before checking the duration.
            yield return null;
            timeElapsed += Time.deltaTime;

        }while( timeElapsed < shake.duration );

        // shake is done, clean things up
        m_shakeOffset = Vector3.zero;
        // Resetting the scale lets any later shake start.
        m_shakeScale  = 0.0f;
        RecalculateCameraLocation();
    }

    public void RotateCameraY( float targetRotationY, float smoothTime, System.Action onFinished )
    {
        StartCoroutine( InterpolateRotateY( targetRotationY, smoothTime, onFinished ) );
    }

    System.Collections.IEnumerator InterpolateRotateY( float targetRotationY, float smoothTime, System.Action onFinished )
    {
        if( smoothTime > 0.0f )
        {
            m_autoPilot = true;

            float velocity = 0.0f;
            // Eases only upward toward the target; if the target is at or below the current yaw,
            // the loop is skipped and the yaw snaps.
            while( m_desiredRotationY < targetRotationY - RotationTolerance )
            {
                m_desiredRotationY = Mathf.SmoothDampAngle( m_desiredRotationY, targetRotationY, ref velocity, smoothTime );

                LimitCameraPan();
                RecalculateCameraLocation();

                yield return null;
            }
        }

        // snap to the final position
        m_desiredRotationY = targetRotationY % 360.0f;
        LimitCameraPan();
        RecalculateCameraLocation();

        // Cleared even when smoothTime was not positive and it was never set here.
        m_autoPilot = false;

        if( onFinished != null )
        {
            onFinished();
        }
    }

    /// <summary>
    /// While active, one-finger drags don't pan; pinching still zooms, and reaching the tutorial
    /// height ends it.
    /// </summary>
    public void StartPinchToZoomTutorial()
    {
        m_pinchToZoomTutorialActive = true;
    }

    private void EndPinchToZoomTutorial()
    {
        // Ends the current tutorial sequence, then releases the tracked fingers through UICamera
        // so they stop driving the camera.
        MonoSingleton<TutorialController>.Instance.EndCurrentTutorialSequence(TutorialController.EndTutorialSequenceType.NORMAL);

        m_pinchToZoomTutorialActive = false;
        
        // make sure touches from the tutorial get cleared
        foreach (var touch in m_touches)
        {
            UICamera.RemoveTouch(touch.touchId);
        }
        m_touches.Clear();
    }

    /// <summary>
    /// Returns true when the camera takes the touch. With no tracked touches, a tap only stops
    /// coasting and forwards the tap to the harvest controller; the finger is not tracked, since
    /// tracking starts on its first move. A touch that arrives while one is tracked becomes the
    /// second pinch finger and stops momentum.
    /// </summary>
    public override bool OnTouchBegan( int touchId, Vector2 screenPos )
    {
        if(!m_autoPilot && AllowInput )
        {
            bool hitGrid = false;

            if( m_touches.Count == 0 )
            {
                if( m_velocity.sqrMagnitude > MIN_CAM_SPEED_SQUARED )
                {
                    m_desiredLookAtPoint = m_lookAtPoint;
                    m_velocity = Vector3.zero;
                    hitGrid = true;

                    if( m_harvestController != null )
                    {
                        //If tapping to stop the grid from panning on a loot tile, then also try interrupting a visit
                        m_harvestController.OnTap( touchId, screenPos );
                    }
                }
            }
            else if( m_touches.Count == 1 )
            {
                HandleNewTouch( touchId, screenPos );
                m_desiredLookAtPoint = m_lookAtPoint;
                m_velocity = Vector3.zero;
                hitGrid = true;
            }

            return hitGrid;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// A move adds an untracked touch only on its first move and only while fewer than two are
    /// tracked.
    /// </summary>
    public override bool OnTouchMoved( int touchId, Vector2 screenPos, Vector2 delta, bool firstMove )
    {
        if(!m_autoPilot && AllowInput )
        {
            bool hitGrid = false;

            // find my touch
            TouchInfo touch = m_touches.Find( t => t.touchId == touchId );
            if( touch == null )
            {
                if( firstMove && m_touches.Count < 2 )
                {
                    // this is probably a glance-tap movement -- begin panning without a UITouchBegan event
                    HandleNewTouch( touchId, screenPos );
                    hitGrid = true;

                }
            }
            else
            {
                touch.screenPos = screenPos;

                if( m_touches.Count < 2 )
                {
                    // don't move the camera for pinch-to-zoom tutorial
                    if( !m_pinchToZoomTutorialActive )
                    {
                        // Projects the finger onto the horizontal plane at the grabbed point's
                        // height and shifts the target by the difference: grabbed (10, 1, 10) now
                        // under the finger at (12, 1, 10) moves the target by (-2, 0, 0), keeping
                        // the grabbed point under the finger.
                        Vector3 locationToHere = InputController.ScreenPointToPlanePosition( screenPos, touch.initialWorldPos.y );
                        m_desiredLookAtPoint = m_lookAtPoint + (touch.initialWorldPos - locationToHere);
                        touch.screenPos = screenPos;
                    }
                }
                else
                {
                    // With two tracked touches, every move of either finger recomputes the pinch.
                    PinchToZoom();
                }

                hitGrid = true;
            }

            return hitGrid;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Adds an untracked touch as the second finger when exactly one is tracked.
    /// </summary>
    public override bool OnTouchContinued (int touchId, Vector2 screenPos, Vector2 delta, bool firstMove )
    {
        if(!m_autoPilot && AllowInput )
        {
            bool hitGrid = false;

            // find my touch
            TouchInfo touch = m_touches.Find( t => t.touchId == touchId );
            if( touch == null )
            {
                if( m_touches.Count == 1 )
                {
                    HandleNewTouch( touchId, screenPos );
                    hitGrid = true;
                }
            }

            return hitGrid;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Runs regardless of autopilot and AllowInput so touches are always released; unknown ids are
    /// ignored. When the last one ends, IsDragging turns false and Update starts coasting.
    /// </summary>
    public override void OnTouchEnded( int touchId )
    {
        // find my touch
        TouchInfo touch = m_touches.Find( t => t.touchId == touchId );
        if( touch != null )
        {
            m_touches.Remove( touch );
        }
    }

    private void HandleNewTouch( int touchId, Vector2 screenPos )
    {
        // transform to a point on the ground plane
        Vector3 tilePos;
        // Prefers the tile hit point; otherwise uses the y = 0 plane. The chosen y becomes the
        // plane height for later projections of this touch.
        bool fHit = InputController.GetTileFromScreenPos( screenPos, out tilePos );

        if( !fHit )
        {
            tilePos = InputController.ScreenPointToPlanePosition( screenPos, 0.0f );
        }

        // start tracking this touch
        TouchInfo info = new TouchInfo( touchId, screenPos, tilePos );
        m_touches.Add( info );
    }

    /// <summary>
    /// Restores the saved mask with OR and clears the saved value; does nothing if nothing is
    /// saved.
    /// </summary>
    public void RenderOn()
    {
        if( !AllowRenderOff )
            return;

        if( m_cullingMask != 0 )
        {
            camera.cullingMask |= m_cullingMask;
            m_cullingMask = 0;
        }
    }

    public void RenderOff()
    {
        if( !AllowRenderOff )
            return;

        // Saves only when nothing is saved, so a second RenderOff cannot overwrite the saved mask
        // with 0.
        if( m_cullingMask == 0 )
        {
            m_cullingMask = camera.cullingMask;
            camera.cullingMask = 0;
        }
    }

    private void RecalculateCameraLocation()
    {
        // calculate the zoom alpha
        float zoomAlpha = 0.0f;
        if( m_cameraHeight > MinCameraHeight )
        {
            // Fraction of the way from minimum to maximum height: min 5, max 27.5 and height 16.25
            // give 0.5, so pitch is 75. Mathf.Lerp clamps the fraction, so heights above the
            // maximum keep 80.
            zoomAlpha = (m_cameraHeight - MinCameraHeight) / (m_maxCameraHeight - MinCameraHeight);
        }

        float camRotationX = Mathf.Lerp( CamRotationAtMinHeight, CamRotationAtMaxHeight, zoomAlpha );
        // Rotation is set first because the placement ray below uses the new forward direction.
        m_cameraTransform.rotation =  Quaternion.Euler( new Vector3( camRotationX, m_desiredRotationY, 0.0f ) );

        // calculate a plane to screen point
        Vector3 lookAtPoint = m_lookAtPoint;
        // For an off-center focus, projects the screen center and focus point to the y = 1 plane
        // and shifts the look-at by their difference, so the look-at point appears at the focus
        // point.
        if( m_screenFocus.x != 0.5f || m_screenFocus.y != 0.5f )
        {
            // compute the shift from screen center
            Vector3 center     = InputController.ScreenPointToPlanePosition(new Vector2(0.5f*Screen.width, 0.5f*Screen.height), 1.0f);	// center of the screen (shifted to the ground for ease of computation
            Vector3 curLoc     = InputController.ScreenPointToPlanePosition( new Vector2(m_screenFocus.x*Screen.width, m_screenFocus.y*Screen.height), 1.0f );   // where we are currently
            lookAtPoint -= (curLoc - center); //desired loc is where you are currently, need to counteract
        }

        // compute the new position
        Ray  ray      = new Ray( lookAtPoint, -m_cameraTransform.TransformDirection(Vector3.forward) );
        // Places the camera m_cameraHeight units back along its view ray, so the height is a
        // distance along the ray: at 70 degrees pitch the vertical height is about 0.94 of it.
        m_cameraTransform.position = ray.GetPoint(m_cameraHeight);

        // add the shake offset
        m_cameraTransform.localPosition += m_shakeOffset;
    }

    private void LimitCameraHeight()
    {
        // Keeps the height between MinCameraHeight and the maximum derived in Start.
        m_cameraHeight = Mathf.Clamp(m_cameraHeight, MinCameraHeight, m_maxCameraHeight);
    }

    private void LimitCameraPan()
    {
        // make sure camera location is up to date
        RecalculateCameraLocation();

        float minScreenCenterTileX = 0.0f;
        float maxScreenCenterTileX = 0.0f;
        float minScreenCenterTileY = 0.0f;
        float maxScreenCenterTileZ = 0.0f;

        // compute the location in the center of the grid
        Vector3 center = InputController.ScreenPointToPlanePosition(new Vector2(Screen.width / 2, Screen.height / 2), 1.0f);  // assume the locations have a y = 1

        // Quarter-turn index: yaw 0 to 89.9 gives 0, 90 gives 1, 180 gives 2 and 270 gives 3.
        // Other indices match no branch, so all extents stay 0.
        int boundingOffsetIndex = (int) (m_desiredRotationY / 90.0f);
        float extraOffsetX = (boundingOffsetIndex < boundingOffsets.Length) ? boundingOffsets[ boundingOffsetIndex ].x : 0;
        float extraOffsetY = (boundingOffsetIndex < boundingOffsets.Length) ? boundingOffsets[ boundingOffsetIndex ].y : 0;
        
        // For each quarter turn, picks the screen edges that map to the ground's low and high x
        // and z; at 180 and 270 degrees min and max swap because the view faces the opposite way.
        if (boundingOffsetIndex == 0)
        {
            minScreenCenterTileX = InputController.ScreenPointToPlanePosition(new Vector2(0.0f, 0.0f), 1.0f).x + extraOffsetX;
            maxScreenCenterTileX = InputController.ScreenPointToPlanePosition(new Vector2(Screen.width-1, 0.0f), 1.0f).x + extraOffsetX;
            minScreenCenterTileY = InputController.ScreenPointToPlanePosition(new Vector2(Screen.width/2, 0.0f), 1.0f).z + extraOffsetY;
            maxScreenCenterTileZ = InputController.ScreenPointToPlanePosition(new Vector2(Screen.width/2, Screen.height), 1.0f).z + extraOffsetY;
        }
        else if (boundingOffsetIndex == 1)
        {
            minScreenCenterTileX = InputController.ScreenPointToPlanePosition(new Vector2(Screen.width-1, 0.0f), 1.0f).x + extraOffsetY;
            maxScreenCenterTileX = InputController.ScreenPointToPlanePosition(new Vector2(Screen.width-1, Screen.height), 1.0f).x + extraOffsetY;
            minScreenCenterTileY = InputController.ScreenPointToPlanePosition(new Vector2(Screen.width-1, Screen.height/2), 1.0f).z + extraOffsetX;
            maxScreenCenterTileZ = InputController.ScreenPointToPlanePosition(new Vector2(0.0f, Screen.height/2), 1.0f).z + extraOffsetX;
        }
        else if (boundingOffsetIndex == 2)
        {
            maxScreenCenterTileX = InputController.ScreenPointToPlanePosition(new Vector2(0.0f, 0.0f), 1.0f).x + extraOffsetX;
            minScreenCenterTileX = InputController.ScreenPointToPlanePosition(new Vector2(Screen.width-1, 0.0f), 1.0f).x + extraOffsetX;
            maxScreenCenterTileZ = InputController.ScreenPointToPlanePosition(new Vector2(Screen.width/2, 0.0f), 1.0f).z + extraOffsetY;
            minScreenCenterTileY = InputController.ScreenPointToPlanePosition(new Vector2(Screen.width/2, Screen.height), 1.0f).z + extraOffsetY;
        }
        else if (boundingOffsetIndex == 3)
        {
            maxScreenCenterTileX = InputController.ScreenPointToPlanePosition(new Vector2(Screen.width-1, 0.0f), 1.0f).x + extraOffsetY;
            minScreenCenterTileX = InputController.ScreenPointToPlanePosition(new Vector2(Screen.width-1, Screen.height), 1.0f).x + extraOffsetY;
            maxScreenCenterTileZ = InputController.ScreenPointToPlanePosition(new Vector2(Screen.width-1, Screen.height/2), 1.0f).z + extraOffsetX;
            minScreenCenterTileY = InputController.ScreenPointToPlanePosition(new Vector2(0.0f, Screen.height/2), 1.0f).z + extraOffsetX;
        }

        // pan the camera as necessary
        Vector2 pan = Vector2.zero;

        // x
        {
            // If the visible span fits in the limit, pushes back inside: visible x from -3 to 15
            // against xMin -1 gives pan.x = 2. If it does not fit, centers the view on the limit
            // (x center 15).
            if( (maxScreenCenterTileX - minScreenCenterTileX) < PanLimit.width )
            {
                // lock to the center of the grid
                if( minScreenCenterTileX < PanLimit.xMin)
                {
                    pan.x = PanLimit.xMin - minScreenCenterTileX;
                }
                else if( maxScreenCenterTileX > PanLimit.xMax )
                {
                    pan.x = PanLimit.xMax - maxScreenCenterTileX;
                }
            }
            else
            {
                //PanLimit is too small for the max column
                pan.x = PanLimit.center.x - center.x;
            }
        }

        // y
        {
            // Same rule along world z, using the rect's y range (center 15.5).
            if( (maxScreenCenterTileZ - minScreenCenterTileY) < PanLimit.height )
            {
                // lock to the center of the grid
                if( minScreenCenterTileY < PanLimit.yMin)
                {
                    pan.y = PanLimit.yMin - minScreenCenterTileY;
                }
                else if( maxScreenCenterTileZ > PanLimit.yMax )
                {
                    pan.y = PanLimit.yMax - maxScreenCenterTileZ;
                }
            }
            else
            {
                //PanLimit is too small for the max column
                pan.y = PanLimit.center.y - center.z;
            }
        }

        // pan the map
        m_lookAtPoint += new Vector3( pan.x, 0, pan.y );

        // if we've hit the bounds, make sure we zero out our velocity
        // otherwise we get an abrupt bounce
        if (pan.x != 0.0f)
        {
            // Only the clamped axis is stopped, so sliding along the other edge can continue.
            m_velocity.x = 0.0f;
            m_desiredLookAtPoint.x = m_lookAtPoint.x;
        }
        if (pan.y != 0.0f)
        {
            m_velocity.z = 0.0f;
            m_desiredLookAtPoint.z = m_lookAtPoint.z;
        }
    }

    private void PinchToZoom()
    {
        // compute the location on the screen
        Vector3 here = InputController.ScreenPointToPlanePosition( m_touches[0].screenPos, m_touches[0].initialWorldPos.y );
        Vector3 there = InputController.ScreenPointToPlanePosition( m_touches[1].screenPos, m_touches[1].initialWorldPos.y );

        // compute the true center of the screen
        Vector3 center = InputController.ScreenPointToPlanePosition( new Vector2( Screen.width/2, Screen.height/2 ), 0.0f );
        Vector3 camToCenter = center - m_cameraTransform.position;

        // determine the height necessary to fit the two locations on the screen
        float initLen = Vector3.Distance( m_touches[0].initialWorldPos, m_touches[1].initialWorldPos ) / 2.0f;
        float pinchLen = Vector3.Distance( here, there ) / 2.0f;

        // compute the necessary height change
        float camCenterLen = camToCenter.magnitude;
        // Finds the distance at which the current half-span fills the same angle that the grabbed
        // half-span fills now, which equals pinchLen × camCenterLen / initLen. With distance 20,
        // initLen 4 and pinchLen 5, that gives 25, so height drops by 5 and the camera zooms in as
        // fingers spread.
        float tanAngle = Mathf.Atan( initLen / camCenterLen );
        float heightForTileDist = pinchLen / Mathf.Tan( tanAngle );

        // apply the pinch zoom
        m_cameraHeight += camCenterLen - heightForTileDist;

        // re-establish all the limits
        LimitCameraHeight();    // do this first to make sure the panning algorithm has all the right data
        LimitCameraPan();

        RecalculateCameraLocation();

        // calculate a panning delta
        here = InputController.ScreenPointToPlanePosition( m_touches[0].screenPos, m_touches[0].initialWorldPos.y );
        there = InputController.ScreenPointToPlanePosition( m_touches[1].screenPos, m_touches[1].initialWorldPos.y );
        Vector3 currentMidpoint = (here + there) / 2.0f;
        Vector3 initMidpoint = (m_touches[0].initialWorldPos + m_touches[1].initialWorldPos) / 2.0f;
        Vector3 delta = initMidpoint - currentMidpoint;
        delta.y = 0;
        m_lookAtPoint += delta;
        // Keeps the drag target in step so Update's SmoothDamp does not pull the view back.
        m_desiredLookAtPoint = m_lookAtPoint;

        RecalculateCameraLocation();

        // Re-anchors both grabbed points where the fingers now map, so the next frame measures
        // only the change since this one.
        m_touches[0].initialWorldPos = InputController.ScreenPointToPlanePosition( m_touches[0].screenPos, m_touches[0].initialWorldPos.y );
        m_touches[1].initialWorldPos = InputController.ScreenPointToPlanePosition( m_touches[1].screenPos, m_touches[1].initialWorldPos.y );

        // Finishes the tutorial once the zoom reaches its target height or lower.
        if (m_pinchToZoomTutorialActive && m_cameraHeight <= TutorialController.Instance.PinchToZoomHeight)
        {
            EndPinchToZoomTutorial();
        }
    }

    private void TutorialWindow_FullscreenColliderEnabled()
    {
        // Drops tracked fingers when the tutorial's full-screen collider turns on, ending any drag
        // or pinch.
        m_touches.Clear();
    }

    /// <summary>
    /// The event is static, so OnDestroy's removal keeps it from calling into a destroyed
    /// controller.
    /// </summary>
    private void RegisterForEvents( bool register )
    {
        if( register )
        {
            TutorialWindow.FullscreenColliderEnabled += TutorialWindow_FullscreenColliderEnabled;
        }
        else
        {
            TutorialWindow.FullscreenColliderEnabled -= TutorialWindow_FullscreenColliderEnabled;
        }
    }
}
