/*
 * Turns NGUI press and drag events that reach no UI widget into touch events for game controllers,
 * and maps screen points onto the dungeon grid. Each touch keeps a TouchInfo in m_touches.
 * HandleTouch and Update send begin, move, continue, hold, tap and end events to m_listeners in
 * order; the first listener that returns true captures the event, which stops the rest and
 * suppresses that touch's hold and tap. Tutorials use LockControls and RestoreControls to narrow
 * input to one listener and then bring the full list back. Static helpers cast camera rays onto
 * planes to pick tiles, and search nearby tiles for deploy spots, traps and creatures.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class InputController : MonoBehaviour
{
    /// <summary>
    /// Per-touch state: a touch is added on press and removed on release, and its flags decide
    /// whether hold and tap events are still sent.
    /// </summary>
    private class TouchInfo
    {
        public int touchId;
        public float beganTime;
        public bool hasMoved;
        /// <summary>
        /// Set once OnHold has gone out, so a hold fires only once per touch and the release then
        /// sends no tap.
        /// </summary>
        public bool holdEventSent;
        /// <summary>
        /// True once any listener has returned true for this touch; a captured touch gets no hold
        /// and no tap.
        /// </summary>
        public bool captured;
        /// <summary>
        /// Set when HandleTouch passes a move this frame so that Update sends no extra continue;
        /// Update clears it at the end of every frame.
        /// </summary>
        public bool continueSentThisFrame;
        public Vector3 pos;
        
        public TouchInfo(int touchId, Vector3 pos)
        {
            this.touchId = touchId;
            beganTime = Time.timeSinceLevelLoad;
            this.pos = pos;
        }
    }
    
    /// <summary>
    /// Order matters: listeners are asked in the order Start registers them, and the first one to
    /// return true stops the rest.
    /// </summary>
    private List<IInputListener> m_listeners = new List<IInputListener>();
    private List<TouchInfo> m_touches = new List<TouchInfo>(10);
    /// <summary>
    /// Seconds of real, unscaled time after which a still, uncaptured touch gets OnHold.
    /// </summary>
    public float MinTimeForHold = 0.5f;
    /// <summary>
    /// False while the loading screen shows; the NGUI callbacks drop every event while it is false.
    /// </summary>
    private bool m_enabled = true;
    
    #region Monobehaviours Functions
    
    private void Start(){
        // NGUI sends events that hit no UI widget to the fall-through object, which is how OnPress
        // and OnDrag here receive touches on the game world.
        UICamera.fallThrough = this.gameObject;
        LoadingScreen.OnShow += DisableInput;
        LoadingScreen.OnHide += EnableInput;
        MonoSingleton<TutorialController>.Instance.PinchToZoomTutorial += OnPinchToZoomTutorial;
        MonoSingleton<TutorialController>.Instance.DigTutorial += OnDigTutorial;
        
        // This order sets priority: the help dialog is asked first and the camera last, so the
        // camera only drags when no other controller takes the touch.
        this.RegisterListener<HelpDialogController>();
        this.RegisterListener<BuildUIController>();
        this.RegisterListener<SpellsController>();
        this.RegisterListener<HarvestController>();
        this.RegisterListener<BuildController>();
        this.RegisterListener<CombatController>();
        this.RegisterListener<DigController>();
        this.RegisterListener<CameraController>();
    }

    private void Update(){
        
        // A touch that got no move event this frame still gets OnTouchContinued with zero delta,
        // so listeners see a held finger every frame.
        foreach (TouchInfo touchInfo in m_touches)
        {
            if (!touchInfo.continueSentThisFrame)
            {
                if (NotifyListeners( (listener) => {return listener.OnTouchContinued(touchInfo.touchId, touchInfo.pos, Vector2.zero, false); } ))
                {
                    touchInfo.captured = true;
                }
            }
            
            // if the touch hasn't moved and been held, send a hold event
            if (!touchInfo.captured && !touchInfo.hasMoved && !touchInfo.holdEventSent)
            {
                float holdTime = 0;
                if(Time.timeScale > 0) {
                    // timeSinceLevelLoad runs at game speed, so dividing by timeScale gives real
                    // seconds: at timeScale 0.5, 0.3 game seconds count as 0.6 and pass the 0.5
                    // default. At timeScale 0 the hold time stays 0, so no hold fires while the
                    // game is paused.
                    holdTime = (Time.timeSinceLevelLoad - touchInfo.beganTime) / Time.timeScale;
                }
                if (holdTime > MinTimeForHold)
                {
                    touchInfo.holdEventSent = true;
                    // Returning true from OnHold only stops later listeners from getting the hold;
                    // nothing else reads the result.
                    NotifyListeners( (listener) => { return listener.OnHold(touchInfo.touchId, touchInfo.pos); } );
                }
            }

            touchInfo.continueSentThisFrame = false;
        }
    }

    private void OnDestroy(){
        LoadingScreen.OnShow -= DisableInput;
        LoadingScreen.OnHide -= EnableInput;
    }
    
    #endregion

    #region Input Functions

    private void DisableInput(){
        m_enabled = false;
    }

    private void EnableInput(){
        m_enabled = true;
    }

    private void RegisterListener<T>() where T : IInputListener
    {
        // FindObjectOfType returns an active object of that type, so a controller missing from the
        // scene at Start is skipped and never gets input.
        IInputListener listener = FindObjectOfType(typeof(T)) as IInputListener;
        if (listener != null)
        {
            m_listeners.Add(listener);
        }
    }

    private void OnPinchToZoomTutorial( bool start ){
        if(start) {
            // During the pinch tutorial only the camera keeps receiving input; the saved list
            // comes back when the tutorial ends.
            CameraController cameraController = LockControls(typeof(CameraController)) as CameraController;
            cameraController.StartPinchToZoomTutorial();
        } else {
            RestoreControls();
        }
        UICamera.State = start ? UICamera.UIState.TUTORIAL : UICamera.UIState.NORMAL;
    }
    
    /// <summary>
    /// Returns what StartDigTutorial reports when starting, and always true when ending.
    /// </summary>
    private bool OnDigTutorial( bool start, TutorialSequenceID sequence )
    {
        bool result = true;
        if(start) {
            DigController digController = LockControls(typeof(DigController)) as DigController;
            result = digController.StartDigTutorial( sequence );
        } else {
            // The controller is looked up in the saved full list, because RestoreControls clears
            // that copy next.
            foreach(IInputListener listener in m_listenersCopy) {
                if(listener.GetType() == typeof(DigController)) {
                    DigController digController = listener as DigController;
                    digController.EndDigTutorial( sequence );
                    break;
                }
            }
            RestoreControls();

        }
        UICamera.State = start ? UICamera.UIState.TUTORIAL : UICamera.UIState.NORMAL;
        return result;
    }
    
    private List<IInputListener> m_listenersCopy = null;
    /// <summary>
    /// Must be paired with RestoreControls before any further lock, since a second call would save
    /// the already reduced list as the copy. Returns the first listener whose exact runtime type
    /// matches, or null; a subclass doesn't match.
    /// </summary>
    private IInputListener LockControls( Type listenerType )
    {
       // Release all captured touches
       List<TouchInfo> touches = new List<TouchInfo>(m_touches);
       // The list is cleared before notifying, so a later release of these touches finds no
       // TouchInfo and sends no second end and no tap; every listener gets OnTouchEnded for each
       // touch.
       m_touches.Clear();
       foreach(TouchInfo touch in touches) {
           NotifyListeners( (listener) => { listener.OnTouchEnded(touch.touchId); } );
       }
       
       // Make a copy of the listeners
       m_listenersCopy = new List<IInputListener>(m_listeners);

       // Clear the listener list
       m_listeners = new List<IInputListener>();

       // Add only the provided listener
       foreach(IInputListener listener in m_listenersCopy) {
           if(listener.GetType() == listenerType) {
               m_listeners.Add(listener);
               return listener;
           }
       }
       return null;
    }
    
    private void RestoreControls()
    {
        // Requires an earlier LockControls; with no saved copy the List constructor throws on the
        // null argument.
        m_listeners = new List<IInputListener>(m_listenersCopy);
        m_listenersCopy = null;
    }
    
    #endregion

    #region NGUI Input Callbacks
    
    // This is listening to the on press event for the full screen UI button (OnPressFullScreenButton)
    public void OnPress(bool isDown)
    {
        if (!m_enabled)
        {
            return;
        }

        // A press becomes a begin and a release becomes an end; whether a tap happens is decided
        // from the touch's flags when it ends.
        if (isDown)
        {
            HandleTouch(UICamera.currentTouch, TouchPhase.Began, UICamera.currentTouchID);
        }
        else
        {
            HandleTouch(UICamera.currentTouch, TouchPhase.Ended, UICamera.currentTouchID);
        }
    }

    // This is listening to the on drag event for the full screen UI button (OnDragFullScreenButton)
    public void OnDrag(Vector2 delta)
    {
        if (!m_enabled)
        {
            return;
        }

        // HandleTouch reads the position and delta from the current NGUI touch, not from the delta
        // argument.
        HandleTouch(UICamera.currentTouch, TouchPhase.Moved, UICamera.currentTouchID);
    }
    
    public void OnUIClick()
    {
        if (!m_enabled)
        {
            return;
        }
        
        // Goes to every listener, because the void overload has no capture.
        NotifyListeners( (listener) => { listener.OnUIClick(); } );
    }

    private void HandleTouch(UICamera.MouseOrTouch nguiTouch, TouchPhase phase, int fingerId)
    {
        // A negative ID such as -1 is stored as 1, so every phase looks the touch up by the
        // positive value.
        if (fingerId < 0)
        {
            fingerId = -fingerId;
        }
        
        if (phase == TouchPhase.Began)
        {
            // The TouchInfo is added before listeners are asked, so a later move or release finds
            // it even when the press was captured.
            TouchInfo info = new TouchInfo(fingerId, nguiTouch.pos);
            m_touches.Add(info);
            
            if (NotifyListeners( (listener) => { return listener.OnTouchBegan(fingerId, nguiTouch.pos); } ))
            {
                info.captured = true;
            }
        }
        else if (phase == TouchPhase.Moved || phase == TouchPhase.Stationary)
        {
            bool firstMove = false;
            TouchInfo info = GetTouch(fingerId);
            if (info != null)
            {
                // hasMoved is set only after NGUI reports that the drag has started, so small
                // jitter before that still allows a tap or hold; firstMove is true on that single
                // event.
                if (nguiTouch.dragStarted && !info.hasMoved)
                {
                    info.hasMoved = true;
                    firstMove = true;
                }
                info.pos = nguiTouch.pos;
                
                bool captured = false;
                // Each listener gets OnTouchMoved and, if it doesn't take that, OnTouchContinued
                // before the next listener is asked; the loop stops at the first true. Capture
                // doesn't narrow routing, so every move starts again at the first listener.
                foreach(IInputListener l in m_listeners)
                {
                    captured = l.OnTouchMoved(fingerId, nguiTouch.pos, nguiTouch.delta, firstMove);
                    if(!captured)
                    {
                        captured = l.OnTouchContinued(fingerId, nguiTouch.pos, nguiTouch.delta, firstMove);
                    }
                    
                    if (captured)
                    {
                        break;
                    }
                }
                
                if(captured) {
                    info.captured = true; 
                }

                info.continueSentThisFrame = true;
            }
            
        }
        else if (phase == TouchPhase.Ended || phase == TouchPhase.Canceled)
        {
            TouchInfo info = GetTouch(fingerId);
            if (info != null)
            {
                // Every listener gets the end, whether or not one of them captured the touch.
                NotifyListeners( (listener) => { listener.OnTouchEnded(fingerId); } );
                
                // A tap needs a touch that never dragged, never held and was never captured; OnTap
                // then uses the capturing overload, so the first listener that returns true keeps
                // it.
                if (!info.hasMoved && !info.holdEventSent && !info.captured)
                {
                    NotifyListeners( (listener) => { return listener.OnTap(fingerId, nguiTouch.pos); } );
                }
                
                RemoveTouch(fingerId);
            }
        }
    }

    #endregion

    #region Touch Management

    private TouchInfo GetTouch(int touchId)
    {
        // Returns null when no touch has this ID, which makes HandleTouch ignore moves and
        // releases of unknown touches.
        return m_touches.Find(t => t.touchId == touchId);
    }

    private void RemoveTouch(int touchId)
    {
        // Removes every entry with this ID, duplicates included.
        m_touches.RemoveAll(t => t.touchId == touchId);
    }
    
    private delegate bool NotifyDelegate( IInputListener listener );
    /// <summary>
    /// The overload is picked by the lambda body: a lambda that returns a bool goes to the
    /// capturing version, and one with no return goes to the broadcast version.
    /// </summary>
    private delegate void VoidNotifyDelegate( IInputListener listener );

    // If a listener returns true, we send the event and don't send it to any more until the next update
    // returns that was captured by someone
    private bool NotifyListeners( NotifyDelegate notifyDelegate )
    {
        // Captured stays false when no listener returns true, including when the list is empty.
        bool captured = false;
        foreach (IInputListener listener in m_listeners)
        {
            captured = notifyDelegate(listener);
            if (captured)
            {
                break;
            }
        }
        return captured;
    }
    
    private void NotifyListeners( VoidNotifyDelegate notifyDelegate )
    {
        foreach (IInputListener listener in m_listeners)
        {
            notifyDelegate(listener);
        }
    }
    
    #endregion
    #region Helper Functions
    
    public static bool GetTileFromScreenPos(Vector2 screenPos, out IntVector2 tilePos)
    {
        Vector3 hitPos;
        return GetTileFromScreenPos(screenPos, out tilePos, out hitPos);
    }

    public static bool GetTileFromScreenPos(Vector2 screenPos, out Vector3 hitPos)
    {
        IntVector2 tilePos;
        return GetTileFromScreenPos(screenPos, out tilePos, out hitPos);
    }

    /// <summary>
    /// Returns false with zeroed outputs when there is no layout or a hit lands on no cube;
    /// otherwise returns true with a tile. The ray is cast onto the horizontal planes at height 1
    /// and height 0, and where the two hits fall on different tiles the side faces of raised cubes
    /// are checked.
    /// </summary>
    public static bool GetTileFromScreenPos(Vector2 screenPos, out IntVector2 tilePos, out Vector3 hitPos)
    {
        tilePos = IntVector2.Zero;
        hitPos = Vector3.zero;
        if (GameManager.Layout == null)
        {
            return false;
        }

        // Check tile at center of ray's hit on ground for a raised tile
        Vector3 groundHitPos = ScreenPointToPlanePosition(screenPos, 1);
        // Casting to int truncates x and z, so a hit at (3.7, 1, 5.2) maps to tile (3, 5);
        // IntVector2's y holds the z coordinate.
        IntVector2 groundHitPosPos = new IntVector2((int) groundHitPos.x, (int) groundHitPos.z);
        DungeonCube groundActionCube = GameManager.Layout[groundHitPosPos];
        if (groundActionCube == null)
        {
            return false;
        }

        // A raised tile under the height-1 hit is the target, since the player sees its top face
        // there.
        if (IsCubeRaisedForTouch(groundActionCube))
        {
            tilePos = groundHitPosPos;
            hitPos = groundHitPos;
            return true;
        }
        
        // Check tile at center of ray's hit on cube
        Vector3 cubeHitPos = ScreenPointToPlanePosition(screenPos, 0);
        IntVector2 cubeHitPosPos = new IntVector2((int) cubeHitPos.x, (int) cubeHitPos.z);
        DungeonCube cubeActionCube = GameManager.Layout[cubeHitPosPos];
        if (cubeActionCube == null)
        {
            return false;
        }
        // When both heights land on the same cube the ray crosses no side face, so the height-0
        // hit is used.
        if (groundActionCube == cubeActionCube)
        {
            tilePos = cubeHitPosPos;
            hitPos = cubeHitPos;
            return true;
        }

        // Hacky code for checking raised cubes extending in x and z directions
        if (cubeHitPosPos.y != groundHitPosPos.y)
        {
            // Collide with the back face plane
            Plane rightPlane = new Plane(Vector3.back, new Vector3(0, 0, groundHitPosPos.y + 1));
            // The two hits lie in different rows, so the ray may cross the back face at the far z
            // edge of the height-1 tile. The hit there gives the column, and that tile counts only
            // if it is raised and its IntVector2.Down neighbor isn't.
            Vector3 rightPlaneHitPos = ScreenPointToPlanePosition(screenPos, rightPlane);
            IntVector2 boundaryPos = new IntVector2((int) rightPlaneHitPos.x, cubeHitPosPos.y);
            DungeonCube boundaryAction = GameManager.Layout[boundaryPos];
            DungeonCube southBoundaryAction = GameManager.Layout[boundaryPos + IntVector2.Down];

            if (IsCubeRaisedForTouch(boundaryAction) && !IsCubeRaisedForTouch(southBoundaryAction))
            {
                tilePos = boundaryPos;
                hitPos = rightPlaneHitPos;
                return true;
            }
        }

        // When the height-0 hit lies left of the height-1 tile, the face at that tile's low x edge
        // is checked; the tile found there counts only if it is raised and its IntVector2.Right
        // neighbor isn't.
        if (cubeHitPosPos.x < groundHitPosPos.x)
        {
            // Collide with the left face plane
            Plane rightPlane = new Plane(Vector3.right, new Vector3(groundHitPosPos.x, 0, 0));
            Vector3 rightPlaneHitPos = ScreenPointToPlanePosition(screenPos, rightPlane);
            IntVector2 boundaryPos = new IntVector2(cubeHitPosPos.x, (int) rightPlaneHitPos.z);
            DungeonCube boundaryAction = GameManager.Layout[boundaryPos];
            DungeonCube eastBoundaryAction = GameManager.Layout[boundaryPos + IntVector2.Right];

            if (IsCubeRaisedForTouch(boundaryAction) && !IsCubeRaisedForTouch(eastBoundaryAction))
            {
                tilePos = boundaryPos;
                hitPos = rightPlaneHitPos;
                return true;
            }
        }

        // Mirror case: the face at the high x edge, where the IntVector2.Left neighbor must not be
        // raised.
        if (cubeHitPosPos.x > groundHitPosPos.x)
        {
            // Collide with the right face plane
            Plane rightPlane = new Plane(Vector3.left, new Vector3(groundHitPosPos.x + 1, 0, 0));
            Vector3 rightPlaneHitPos = ScreenPointToPlanePosition(screenPos, rightPlane);
            IntVector2 boundaryPos = new IntVector2(cubeHitPosPos.x, (int) rightPlaneHitPos.z);
            DungeonCube boundaryAction = GameManager.Layout[boundaryPos];
            DungeonCube westBoundaryAction = GameManager.Layout[boundaryPos + IntVector2.Left];

            if (IsCubeRaisedForTouch(boundaryAction) && !IsCubeRaisedForTouch(westBoundaryAction))
            {
                tilePos = boundaryPos;
                hitPos = rightPlaneHitPos;
                return true;
            }
        }

        // No raised side face was hit, so the flat hit at height 0 is the target.
        tilePos = cubeHitPosPos;
        hitPos = cubeHitPos;
        return true;
    }

    /// <summary>
    /// Returns null when the screen point maps to no tile.
    /// </summary>
    public static DungeonCube GetCubeFromScreenPos(Vector2 screenPos)
    {
        DungeonCube dungeonCube = null;
        IntVector2 tilePos;
        if (GetTileFromScreenPos(screenPos, out tilePos))
        {
            dungeonCube = GameManager.Layout[tilePos];
        }
        return dungeonCube;
    }
    
    public static DungeonCube GetDeployCubeFromScreenPos(Vector2 screenPos)
    {
        IntVector2 tilePos;
        Vector3 hitPos;
        if (!GetTileFromScreenPos(screenPos, out tilePos, out hitPos)) {
            return null;
        }
        // The filter accepts a cube already marked as a deploy spot. Otherwise, outside a defense
        // raid, it needs a claimed building on the cube, and then stores IsPassable in
        // IsValidDeployLoc, so later taps pass the first check at once.
        return FuzzyGetCubeFromHitPos( tilePos, hitPos, delegate(DungeonCube dc) {
            if(dc.IsValidDeployLoc) {
                return true;
            }
            
            if(GameManager.DefenseRaid == null) {
                Building b = GameManager.Layout.GetBuildingOn(dc.Position);
                if(b == null) {
                    return false;
                }
                
                if(b.State != Building.BuildingState.Claimed) {
                    return false;
                }
            }

            dc.IsValidDeployLoc = dc.IsPassable;
            return dc.IsValidDeployLoc;                                    
        });
    }
    
    public static Building FuzzyGetDisableableTrapFromScreenPos(Vector2 screenPos)
    {
        if (GameManager.Layout == null)
        {
            return null;
        }
        IntVector2 tilePos;
        Vector3 hitPos;
        if (!GetTileFromScreenPos(screenPos, out tilePos, out hitPos))
        {
            return null;
        }

        // Set by the filter, because the fuzzy search returns the cube, not the building on it.
        Building foundTrap = null;

        FuzzyGetCubeFromHitPos(tilePos, hitPos,
                               delegate(DungeonCube dc) {
                                   Building b = GameManager.Layout.GetBuildingOn(dc.Position);
                                   if(b != null && !b.Disabled && b.FlaggedForDisableTap) {
                                       foundTrap = b;
                                       return true;
                                   }

                                   return false;
                               });

        return foundTrap;
    }

    public static Creature FuzzyGetLiveCreatureFromScreenPos(Vector2 screenPos)
    {
        Creature foundCreature = null;
        List<Creature> creatureList = null;
        
        // First pass: only live flying creatures with a controller count, found through a ray cast
        // to height 2.5.
        Func<DungeonCube, bool> filterFunc = delegate(DungeonCube dc)
        {
            creatureList = GameManager.Layout.CreatureGrid.GetCreaturesAt(dc.Position);
            if (creatureList != null)
            {
                // Try to find a non-dead one first, dead ones are probably auto
                for (int i = 0; i < creatureList.Count; i++)
                {
                    Creature creature = creatureList[i];
                    if (creature.IsFlying && !creature.Dead && creature.CreatureController != null)
                    {
                        foundCreature = creature;
                        return true;
                    }
                }
            }
            return false;
        };

        // Flydude at 2.5
        Vector3 flyingHitPos = ScreenPointToPlanePosition(screenPos, 2.5f);
        IntVector2 flyingTilePos = new IntVector2((int) flyingHitPos.x, (int) flyingHitPos.z);
        FuzzyGetCubeFromHitPos(flyingTilePos, flyingHitPos, filterFunc);
        if (foundCreature != null)
        {
            return foundCreature;
        }

        // Ground guy height
        Func<DungeonCube, bool> groundedFilterFunc = delegate(DungeonCube dc)
        {
            // The second pass, at height 0.75, runs only when the first found nothing, and takes
            // any live creature with a controller, flying or not.
            creatureList = GameManager.Layout.CreatureGrid.GetCreaturesAt(dc.Position);
            if (creatureList != null)
            {
                for (int i = 0; i < creatureList.Count; i++)
                {
                    Creature creature = creatureList[i];
                    if (!creature.Dead && creature.CreatureController != null)
                    {
                        foundCreature = creature;
                        return true;
                    }
                }
            }
            return false;
        };

        Vector3 groundedHitPos = ScreenPointToPlanePosition(screenPos, 0.75f);
        IntVector2 groundedTilePos = new IntVector2((int)groundedHitPos.x, (int)groundedHitPos.z);
        FuzzyGetCubeFromHitPos(groundedTilePos, groundedHitPos, groundedFilterFunc);
        // Null when neither pass found a creature.
        return foundCreature;
    }
    
    #endregion
    
    /// <summary>
    /// Tries the hit tile first, then the neighbors nearest the hit point, then the diagonal, and
    /// in a defense raid one random border tile of a border-passable building on the hit tile. The
    /// first cube the filter accepts is returned; if none passes, the result is null.
    /// </summary>
    private static DungeonCube FuzzyGetCubeFromHitPos(IntVector2 tilePos, Vector3 hitPos, Func<DungeonCube, bool> filterFunc)
    {
        if (GameManager.Layout == null)
        {
            return null;
        }
        
        DungeonCube myCube = GameManager.Layout[tilePos];
        if (myCube == null) {
            return null;
        }
        
        if(filterFunc(myCube)) {
            return GameManager.Layout[tilePos];
        }

        // done calculating on number line;
        Vector2 fracTilePos = new Vector2(hitPos.x%1, hitPos.z%1) - new Vector2 (0.5f, 0.5f);
        // The hit's offset from the tile center runs from -0.5 to 0.5 on each axis, and Mathf.Sign
        // turns it into a neighbor direction, an exact center counting as positive. For a hit at x
        // 3.8, z 5.3 on tile (3, 5), the offset is (0.3, -0.2) and the direction is (1, -1).
        IntVector2 boundaryOffset = new IntVector2 ((int)Mathf.Sign(fracTilePos.x),(int)Mathf.Sign(fracTilePos.y));
			
        DungeonCube dcAcrossX = GameManager.Layout[tilePos + new IntVector2(boundaryOffset.x,0)];
        DungeonCube dcAcrossZ = GameManager.Layout[tilePos + new IntVector2(0,boundaryOffset.y)];
        DungeonCube dcAcrossResult = GameManager.Layout[tilePos + new IntVector2(boundaryOffset.x,boundaryOffset.y)];

        // The axis with the larger offset is tried first: in that example tile (4, 5) across x,
        // then (3, 4) across z, then the diagonal (4, 4).
        if (Mathf.Abs (fracTilePos.x) > Mathf.Abs (fracTilePos.y)){
            if(dcAcrossX != null && filterFunc(dcAcrossX)) {
                return dcAcrossX;
            }
            if(dcAcrossZ != null && filterFunc(dcAcrossZ)) {
                return dcAcrossZ;
            }
        }
        else{
            if(dcAcrossZ != null && filterFunc(dcAcrossZ)) {
                return dcAcrossZ;
            }
            if(dcAcrossX != null && filterFunc(dcAcrossX)) {
                return dcAcrossX;
            }
        }
        
        if(dcAcrossResult != null && filterFunc(dcAcrossResult)) {
            return dcAcrossResult;
        }
        
        if (GameManager.DefenseRaid != null && myCube.ContainsBuilding) {
            Building myBuilding = GameManager.Layout.GetBuildingOn (myCube.Position);
            if (myBuilding != null && myBuilding.FloorType == BuildingFloorType.BFT_BORDER_PASSABLE) {
                // The border tile is picked at random, so repeated calls on the same point can
                // return different cubes or null.
                int randomIndex = UnityEngine.Random.Range (0, myBuilding.GetNumBorderTiles ());
                DungeonCube dungeonCube = GameManager.Layout[myBuilding.GetBorderTileByIndex (randomIndex)];
                if (dungeonCube != null && filterFunc(dungeonCube)) {
                    return dungeonCube;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Gives tile (0, 0) when the screen center maps to no tile, because the lookup zeroes its
    /// output first.
    /// </summary>
    public static IntVector2 GetCenterScreenTile()
    {
        IntVector2 tilePos;
        Vector2 pos = new Vector2(Screen.width * 0.5f, Screen.height * 0.5f);
        GetTileFromScreenPos(pos, out tilePos);
        return tilePos;
    }

    public static Vector3 ScreenPointToPlanePosition(Vector2 screenPoint, float planeHeight = 0f)
    {
        Plane plane = new Plane(Vector3.up, new Vector3(0, planeHeight, 0));
        return ScreenPointToPlanePosition(screenPoint, plane);
    }
    
    /// <summary>
    /// Works for any plane: the tile lookup uses it for both horizontal levels and the vertical
    /// side faces of raised cubes. Needs Camera.main.
    /// </summary>
    public static Vector3 ScreenPointToPlanePosition(Vector2 screenPoint, Plane plane)
    {
        Ray ray = Camera.main.ScreenPointToRay(screenPoint);
        float dis;
        plane.Raycast(ray, out dis);
        return ray.GetPoint(dis);
    }

    /// <summary>
    /// A cube counts as raised if it is raised itself or holds a building whose controller asks to
    /// be treated as raised; a building without a controller counts as flat.
    /// </summary>
    public static bool IsCubeRaisedForTouch(DungeonCube cube)
    {	
        if (cube == null){
            return false;
        }

        if (cube.IsRaised){
            return true;
        }

        if (cube.ContainsBuilding)
        {
            Building building = GameManager.Layout.GetBuildingOn(cube.Position);
            if (building.BuildingController != null)
            {
                return building.BuildingController.TreatAsRaisedForTouch;
            }
        }

        return false;
	}

    /// <summary>
    /// Tests whether the touch, projected to height 1, falls in one of four 1-by-1 boxes centered
    /// on the sides of the building's footprint. For a building at tile (10, 4) with footprint (2,
    /// 2) the center is (11, 5): the west box spans x 9 to 10 and z 4.5 to 5.5, and the north box
    /// spans x 10.5 to 11.5 and z 6 to 7.
    /// </summary>
    public static bool IsTouchOnMoveArrows(Vector2 screenPos, IntVector2 buildingTile, IntVector2 buildingFootprint)
    {
        Vector3 posOnGround = ScreenPointToPlanePosition(screenPos, 1.0f);
        Vector2 touchPos = new Vector2(posOnGround.x, posOnGround.z);

        Vector2 halfFootprint = new Vector2(buildingFootprint.x / 2.0f, buildingFootprint.y / 2.0f);
        Vector2 footprintCenter = new Vector2((float) buildingTile.x, (float)buildingTile.y) + halfFootprint;

        Rect westTileHitBox = new Rect(footprintCenter.x - halfFootprint.x - 1.0f,
                                      footprintCenter.y - 0.5f, 1.0f, 1.0f);
        if (westTileHitBox.Contains(touchPos))
        {
            return true;
        }

        Rect eastTileHitBox = new Rect(footprintCenter.x + halfFootprint.x,
                                       footprintCenter.y - 0.5f, 1.0f, 1.0f);
        if (eastTileHitBox.Contains(touchPos))
        {
            return true;
        }

        Rect northTileHitBox = new Rect(footprintCenter.x - 0.5f,
                                        footprintCenter.y + halfFootprint.y, 1.0f, 1.0f);
        if (northTileHitBox.Contains(touchPos))
        {
            return true;
        }

        Rect southTileHitBox = new Rect(footprintCenter.x - 0.5f,
                                        footprintCenter.y - halfFootprint.y - 1.0f, 1.0f, 1.0f);
        if (southTileHitBox.Contains(touchPos))
        {
            return true;
        }

        return false;
    }
}
