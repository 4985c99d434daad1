using System;
using UnityEngine;


/// <summary>
/// Raised when an object gains hit points; delta is the amount gained, and damager is the object
/// that sent the healing.
/// </summary>
public delegate void HealingReceivedHandler(IDungeonObject obj, IDungeonObject damager, int delta);

/// <summary>
/// Tells ReceiveHealing where the healing came from. Values are fixed numbers, so keep existing
/// ones when adding more.
/// </summary>
public enum HealingType
{
	HEAL_NORMAL = 0,
	HEAL_LIFE_STEAL = 1
}

/// <summary>
/// For data that reports a time reduction in milliseconds. uint means it is never negative.
/// </summary>
public interface IAcceleratedData
{
	uint AcceleratedMS { get; }
}

/// <summary>
/// Describes the ability of an object to either lose or gain hit points (HP).
/// </summary>
public interface IDungeonObject
{
	/// <summary>
	/// Callback triggered when a dungeon object is destroyed (on server)
	/// </summary>
	event DungeonObjectDestroyedHandler DungeonObjectDestroyed;

	/// <summary>
	/// Callback triggered when a dungeon object receives damage (on server)
	/// </summary>
	event DamageReceivedHandler DamageReceived;

	/// <summary>
	/// Healing counterpart to DamageReceived, using the HealingReceivedHandler signature.
	/// </summary>
	event HealingReceivedHandler HealingReceived;

	/// <summary>
	/// A unique constant identifier for this object.
	/// </summary>
	uint CombatId { get; }
	
	/// <summary>
	/// The dungeon object's type as a string (from the Base.xml file).
	/// </summary>
	string Type { get; }

	/// <summary>
	/// Returns the tile position of this dungeon object.
	/// </summary>
	IntVector2 Tile { get; }

	/// <summary>
	/// Returns the object's footprint in tile size.
	/// </summary>
	IntVector2 TileFootprint { get; }

	/// <summary>
	/// Returns the position of this dungeon object in local coordinates.
	/// </summary>
	IntVector3 Position { get; }

	/// <summary>
	/// Returns the position and size of the objects spatial bounds.
	/// </summary>
	IntBounds Bounds { get; }

	/// <summary>
	/// Number of hit points this dungeon object has remaining.
	/// </summary>
	int HitPoints { get; }

	/// <summary>
	/// The total amount of hitpoints this dungeon object can have.
	/// </summary>
	int MaxHitPoints { get; }

	/// <summary>
	/// Returns true if the object has been destroyed by damage.
	/// </summary>
	bool Dead { get; }

	/// <summary>
	/// Settable, so both the object and outside code can record the last building it attacked; it
	/// may stay unset until one is attacked.
	/// </summary>
	IDungeonObject LastBuildingAttacked { get; set; }
	
	/// <summary>
	/// Posts an amount of damage for the object to process.  If this is on the server, this may cause
	/// the object to take damage.  This returns the amount of hitpoints that were empacted (reduced)
	/// after the adjustment.
	/// </summary>
	/// <param name="damage">The amount of hit points being subtracted</param>
	/// <param name="sender">The creator of the request to damage</param>
	/// <returns>The amount of hit points applied</returns>
	uint ReceiveDamage(uint damage, IDungeonObject sender = null, DamageType damageType = DamageType.DMG_NORMAL, string spellCast = "");

	/// <summary>
	/// Posts an amount of healing the object to process.  On the server this will cause the 
	/// objects health to go up by a certain amount (Point system not %)
	/// </summary>
	/// <param name="lifeGain">The amount of hit points being added</param>
	/// <param name="sender">The creator of the request to heal</param>
	/// <returns></returns>
	uint ReceiveHealing(uint lifeGain, IDungeonObject sender = null, HealingType healingType = HealingType.HEAL_NORMAL);

	/// <summary>
	/// Returns the tile location of the closest tile on this object, as if
	/// an object of the required size were attacking it's closest tile.
	/// </summary>
	/// <param name="requestor">The object that is requesting the target position</param>
	/// <returns>The closest attackable tile</returns>
	IntVector2 GetClosestAttackableTile(IDungeonObject requestor);

	/// <summary>
	/// Returns a 3d position somewhere along an object's border that is closest to the position of the requestor
	/// </summary>
	/// <param name="requestor">The object that is requesting the an attack position</param>
	/// <returns>The requestor's requested attack position</returns>
	IntVector2 GetAttackPosition(IDungeonObject requestor);

	/// <summary>
	/// Returns the closest untraversable tile and its associated quadrant area from this object that is closest to a given object.
	/// This is generally used as the navigation target for attackers
	/// </summary>
	/// <param name="targetTile">The closest attackable tile but not necessarily the quadrant that was found</param>
	/// <param name="targetArea">The closest quadrant to the requestor position</param>
	void GetPathingTarget(out IntVector2 targetTile, out IntVector2 targetArea);

	/// <summary>
	/// Creates and processes a projectile from the object towards another object.  It is owned by the
	/// sender and can damage the sender.
	/// </summary>
	/// <param name="projectile">The projectile being fired</param>
	void FireProjectile(Projectile projectile);
}

/// <summary>
/// For objects that can carry timed status effects and report flag changes to listeners.
/// </summary>
public interface IStatusObject
{
	/// <summary>
	/// Raised when a status flag turns on or off for this object.
	/// </summary>
	event StatusFlagChangedHandler StatusFlagChanged;

	/// <summary>
	/// Stats that the object's status effects act on.
	/// </summary>
	Stats Stats { get; }

	/// <summary>
	/// durationMS is a duration in milliseconds, given as a signed int.
	/// </summary>
	void AddStatusEffect(StatusFlag flag, int durationMS);

	/// <summary>
	/// count limits how many applications of the flag are removed. The int.MaxValue default removes
	/// every one of them. Returns whether anything was removed.
	/// </summary>
	bool RemoveStatusEffect(StatusFlag flag, int count = int.MaxValue);
}

/// <summary>
/// Lifecycle of one game state. OnStateBegin and OnStateEnd frame the active period of a state.
/// </summary>
public interface IGameState
{
	void OnStateBegin();

	void OnStateEnd();

	/// <summary>
	/// Lets a state react when the connection is lost while it is running.
	/// </summary>
	void OnDisconnect();

	/// <summary>
	/// Called to load the view belonging to this state.
	/// </summary>
	void OnLoadStateView();
}

/// <summary>
/// Describes the ability for a client object to receive game input through the tablet's surface.  These messages are broadcast
/// to all objects in the client root that support this interface
/// </summary>
public interface IInputListener
{
	/// <summary>
	/// Registers a new touch on the surface of the tablet anywhere on the screen
	/// </summary>
	/// <param name="touchId">The registered Unity pointer id for this touch</param>
	/// <param name="screenPos">The actual pixel position of the touch</param>
	/// <returns>True if the listener consumed the message</returns>
	bool OnTouchBegan(int touchId, Vector2 screenPos);

	/// <summary>
	/// Called once per frame with either the same information as OnTouchMoved
	/// if the pointer moved, or delta and firstMove as 0 if the pointer did
	/// not move (your finger is still on the screen but didn't move).
	/// </summary>
	/// <param name="touchId">The registered Unity pointer id for this touch.</param>
	/// <param name="screenPos">The actual pixel position of the touch.</param>
	/// <param name="delta">The pixel distance of the movement.</param>
	/// <param name="firstMove">True if this is the first time the touch has moved this frame.</param>
	/// <returns>True if the listener consumed the message.</returns>
	bool OnTouchContinued(int touchId, Vector2 screenPos, Vector2 delta, bool firstMove);

	/// <summary>
	/// A continued touch (in which the mouse or finger has moved), useful for dragging.
	/// </summary>
	/// <param name="touchId">The registered Unity pointer id for this touch.</param>
	/// <param name="screenPos">The actual pixel position of the touch.</param>
	/// <param name="delta">The pixel distance of the movement.</param>
	/// <param name="firstMove">True if the first move in this group.</param>
	/// <returns>True if the listener consumed the message.</returns>
	bool OnTouchMoved(int touchId, Vector2 screenPos, Vector2 delta, bool firstMove);
	
	/// <summary>
	/// A previosly registered touch has ended.
	/// </summary>
	/// <param name="touchId">The original id from OnTouchBegan.</param>
	void OnTouchEnded(int touchId);
	
	/// <summary>
	/// Registers a key/finger tap on the surface of the tablet at a specific point
	/// </summary>
	/// <param name="touchId">The registered Unity pointer id for this touch</param>
	/// <param name="screenPos">The actual pixel position of the touch</param>
	/// <returns>True if the listener consumed the message</returns>
	bool OnTap(int touchId, Vector2 screenPos);

	/// <summary>
	/// A touch and hold on the object.
	/// </summary>
	/// <param name="touchId">The registered Unity pointer id for this touch.</param>
	/// <param name="screenPos">The actual pixel position of the touch.</param>
	/// <returns>True if the listener consumed the message.</returns>
	bool OnHold(int touchId, Vector2 screenPos);

	/// <summary>
	/// UI click notification
	/// </summary>
	void OnUIClick();
}

/// <summary>
/// Describes the ability for an object to be updated on two types of ticks: 
/// variable ticks that occur once per frame; and logic ticks that occur
/// on a global time-controlled interval.
/// </summary>
public interface ITurnObject
{
	/// <summary>
	/// Updates the object.  This can occur once per frame if part of the dynamic update cycle.
	/// </summary>
	/// <param name="turnDeltaMS">The amount of time since the last frame.  This value is
	/// scaled by the unit's respective timescale, so it is not the same value as Unity's
	/// Time.deltaTime (so don't use that).</param>
	void UpkeepUpdate(int turnDeltaMS);

	/// <summary>
	/// Same scaled delta as UpkeepUpdate, used for the movement step.
	/// </summary>
	void MovementUpdate(int turnDeltaMS);

	/// <summary>
	/// Same scaled delta as UpkeepUpdate, used for the combat step.
	/// </summary>
	void CombatUpdate(int turnDeltaMS);

	/// <summary>
	/// Same scaled delta as UpkeepUpdate, used when playing back a replay.
	/// </summary>
	void ReplayUpdate(int turnDeltaMS);
}

/// <summary>
/// View contract for the guild window. Refresh redraws it from the given GuildData.
/// </summary>
public interface IGuildWindowView
{
	void Refresh(GuildData data);

	void Hide();

	void Show();
}


/// <summary>
/// View contract for raid selection. StartRaid starts the chosen raid.
/// </summary>
public interface IRaidSelectView
{
	void Hide();
	void Show();
	void StartRaid(SelectedRaid data);
}

/// <summary>
/// Result widget shown after combat. SetContent fills it from the summary before it is shown or
/// revealed.
/// </summary>
public interface IVictoryDefeatWidget 
{
	void SetContent(CombatSummary summary);

	void HideWidget();

	void ShowWidget();

	void RevealWidget();

	/// <summary>
	/// Jumps straight to the revealed state.
	/// </summary>
	void SkipReveal();
}
