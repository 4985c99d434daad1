using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class DragonFireEffectController : MonoBehaviour
{
	public GameObject Emitter;							// Game object positioned on the owner's "mouth"
	public GameObject FingerTrail;						// Game object that follows the player's finger
	public GameObject EmitterVFX;						// Dragon fire vfx attached to emitter
	public GameObject FingerTrailVFX;					// Ash trail vfx attached to finger trail
	public Vector3 EnterOffset;							// Local position offset for entering/acting positions
	public float EnterDuration;							// Time to spend animating into positions
	public Vector2 DragonScreenPos;						// Screen position (percent) for the dragon to rest at
	
	public Transform DragonMeshParent;					// Where to attach the client's dragon mesh
	public GameObject DragonPrefab;						// Dragon prefab to use in use for this effect
	public string DragonOpenAnimation;					// Dragon character's open mouth animation
	public string DragonCloseAnimation;					// Dragon character's close mouth animation

	[HideInInspector]
	public bool AudioIsPlaying;		// Used to prevent StartAudioTouch and StopAudioTouch from being called multiple times
	
	private Dragon_Fire m_dragonFire;
	private ParticleSystem m_fire;
	private ParticleSystem m_fingerTrail;
	private Transform m_emitterTransform;
	private Transform m_fingerTrailTransform;
	private Animation m_dragonAnimation;
	private Quaternion m_desiredRotation;
	private Vector3 m_lastCameraPosition = Vector3.zero;

	public Vector3 EmitterPosition 
	{ 
		get { return Emitter.transform.position; }
	}
	
	private void Awake()
	{
		// record
		if( ReplayRecorder.Instance != null )
			ReplayRecorder.Instance.RecordDragonFireStart();
		
		// --- EMITTER ---
		GameObject emitterVFXObj = (GameObject)Instantiate(EmitterVFX);
		if (emitterVFXObj != null) 
		{		
			m_fire = emitterVFXObj.GetComponentInChildren<ParticleSystem>();
			
			m_emitterTransform = emitterVFXObj.transform;
			m_emitterTransform.parent = Emitter.transform;	
			m_emitterTransform.localRotation = Quaternion.identity;
			m_emitterTransform.localScale = Vector3.one;		
			m_emitterTransform.localPosition = Vector3.zero;
		}	
		
		// --- FINGER TRAIL ---
		GameObject fingerTrailVFXObj = (GameObject)Instantiate(FingerTrailVFX);
		if (fingerTrailVFXObj != null) 
		{		
			m_fingerTrail = fingerTrailVFXObj.GetComponentInChildren<ParticleSystem>();
			
			m_fingerTrailTransform = fingerTrailVFXObj.transform;
			m_fingerTrailTransform.parent = FingerTrail.transform;	
			m_fingerTrailTransform.localRotation = Quaternion.identity;
			m_fingerTrailTransform.localScale = Vector3.one;
			m_fingerTrailTransform.localPosition = Vector3.zero;
		}
		
		// --- DRAGON ---
		GameObject dragonInstance = (GameObject)Instantiate(DragonPrefab);
		if (dragonInstance != null) 
		{
			m_dragonAnimation = dragonInstance.GetComponentInChildren<Animation>();			
			dragonInstance.transform.parent = DragonMeshParent;		
			dragonInstance.transform.localPosition = Vector3.zero;
			dragonInstance.transform.localScale = Vector3.one;		
		}		
	}
	
	private void Start()
	{		
		// Turn off hit points and particles
		BeamStateChanged( false );

		// Start the beam straight ahead
		BeamEndpointChanged( InputController.ScreenPointToPlanePosition( new Vector2(0.5f * Screen.width, 0.5f * Screen.height), 1.0f), false);
	}

	/// <summary>
	/// While replaying, large turns of more than 45 degrees snap at once and smaller ones ease in
	/// at 180 degrees per second; live play applies the target rotation directly.
	/// </summary>
	private void Update()
	{
		if ( DkUtil.IsCurrentGameState<PvpReplayState>() )
		{
			// if we are rotating too much, just snap to the right angle
			if ( Quaternion.Angle( transform.rotation, m_desiredRotation ) > 45 )
				transform.rotation = m_desiredRotation;
			else
			{
				// smooth it out
				float degreeRotationPerSecond = Time.deltaTime * 180;
				transform.rotation = Quaternion.RotateTowards( transform.rotation, m_desiredRotation, degreeRotationPerSecond );
			}
		}
		else
		{
			transform.rotation = m_desiredRotation;
			
			// update dragon position when the camera moves/zooms
			if( CameraController.Instance != null )
			{
				Vector3 cameraPosition = CameraController.Instance.CachedTransform.position;
				// The dragon is only repositioned when the camera has moved since the last frame,
				// so a still camera costs no raycast each frame.
				if( ( m_lastCameraPosition - cameraPosition ).sqrMagnitude > 0.0f )
				{
					m_lastCameraPosition = cameraPosition;
					Vector3 dragonPosition = GetDesiredDragonPosition();
					transform.position = dragonPosition;
				}
			}
		}
	}
	
	public void SetSpell( Dragon_Fire dragonFire )
	{
		m_dragonFire = dragonFire;
		m_dragonFire.BeamEndpointChanged += BeamEndpointChanged;
		m_dragonFire.BeamStateChanged += BeamStateChanged;
		m_dragonFire.Elapsed += Elapsed;
		
		AnimateIn();
	}
	
	public void AnimateInReplay()
	{
		if ( GameManager.Layout == null )
			return;

		Building dungeonHeart = GameManager.Layout.GetDungeonHeart();
		if ( dungeonHeart != null )
		{
			// Layout positions are divided by 100 to get world units, then raised 3 units; a heart
			// at (1200, 0, 800) gives (12, 3, 8).
			var position = dungeonHeart.Position.ToVector3() / 100.0f + new Vector3( 0, 3, 0 );
			StartCoroutine( AnimatePosition( position + EnterOffset, position, EnterDuration ) );
		}
	}
	
	private Vector3 GetDesiredDragonPosition()
	{
		if( CameraController.Instance == null )
			return Vector3.zero;
		
		// convert from viewport (percent) coords to screen (pixel) coords
		var screenPos = new Vector2( DragonScreenPos.x* Screen.width, DragonScreenPos.y * Screen.height );
		// Find a position on a plane parallel to the ground that is positioned on the upper half of the screen
		float planeHeight = CameraController.Instance.CachedTransform.position.y * 0.5f;
		// convert from screen coords into world coords
		Vector3 dragonPosition = InputController.ScreenPointToPlanePosition( screenPos, planeHeight );
		return dragonPosition;
	}
	
	private void AnimateIn()
	{
		if( CameraController.Instance != null )
			m_lastCameraPosition = CameraController.Instance.CachedTransform.position;
		
		Vector3 dragonPosition = GetDesiredDragonPosition();
		StartCoroutine( AnimatePosition( dragonPosition + EnterOffset, dragonPosition, EnterDuration ) );
		
		// set minimum camera height so we get a good dragon kissing view
		if( CameraController.Instance != null )
			CameraController.Instance.SetTemporaryMinHeight( 18.0f );
	}
	
	private void AnimateOut()
	{
		// Leaving reverses the entry: it moves from the current spot out by EnterOffset, and the
		// object is destroyed after the same duration.
		StartCoroutine( AnimatePosition( transform.position, transform.position + EnterOffset, EnterDuration ) );
		StartCoroutine( DelayedDestroy( EnterDuration ) );
		
		// restore camera height
		if( CameraController.Instance != null )
			CameraController.Instance.EndTemporaryMinHeight();
	}
	
	// this gets called when the dragon's mouth is moving around
	// barring changing proximity to hero, it will probably get called a lot!
	public void BeamEndpointChanged( Vector3 beamEndpoint, bool canDamage )
	{
		if( ReplayRecorder.Instance != null )
			ReplayRecorder.Instance.RecordDragonFireBeamUpdate( beamEndpoint, canDamage );
		
		// The rotation is only stored here; Update applies it, smoothing it during replays.
		Vector3 direction = beamEndpoint - EmitterPosition;
		m_desiredRotation = Quaternion.LookRotation( Vector3.Normalize( direction ), Vector3.up);

		// The trail transform and particles are set in Awake only when the trail VFX instantiated,
		// so this assumes Awake succeeded.
		if (FingerTrail != null)		
		{
			m_fingerTrailTransform.position = beamEndpoint;
			m_fingerTrailTransform.rotation = Quaternion.identity;
			PlayParticles(m_fingerTrail, canDamage);
		}	
	}
	
	public void BeamStateChanged( bool touching )
	{
		if( ReplayRecorder.Instance != null )
			ReplayRecorder.Instance.RecordDragonFireStateUpdate( touching );
		
		// play/stop particle systems if touch state changes
		PlayParticles(m_fire, touching);
		PlayParticles(m_fingerTrail, touching);

		string animationName;
		// Only the mouth-open branch sets AudioIsPlaying, and the close branch posts the end
		// switch only when it is set, so repeated releases post no extra end event.
		if ( touching )
		{
			m_fire.Clear();
			animationName = DragonOpenAnimation;

			// The same loop event is posted with a begin or end switch set on the emitter
			// beforehand, so the switch must be set before the post.
			AudioController.SetSwitch(AudioController.Groups.Component, AudioController.Components.S1Begin, Emitter);
			AudioController.PostEvent(SpellsController.Instance.DragonFire.TouchAudioLoop, Emitter);
			AudioIsPlaying = true;
		}
		else
		{
			m_fingerTrail.Clear();
			animationName = DragonCloseAnimation;
			
			if( AudioIsPlaying )
			{
				AudioController.SetSwitch(AudioController.Groups.Component, AudioController.Components.S2End, Emitter);
				AudioController.PostEvent(SpellsController.Instance.DragonFire.TouchAudioLoop, Emitter);
				AudioIsPlaying = false;
			}
		}

		m_dragonAnimation.Play( animationName );
	}
	
	public void Elapsed()
	{
		if( ReplayRecorder.Instance != null )
			ReplayRecorder.Instance.RecordDragonFireEnd();

		// Unsubscribing before the final state change stops the spell from calling back into an
		// object that is about to be destroyed.
		if( m_dragonFire != null )
		{
			m_dragonFire.BeamEndpointChanged -= BeamEndpointChanged;
			m_dragonFire.BeamStateChanged -= BeamStateChanged;
			m_dragonFire.Elapsed -= Elapsed;
		}

		BeamStateChanged( false );
		m_fire.Clear();
		AnimateOut();
	}

	/// <summary>
	/// Moves from one point to another with SmoothStep easing over a duration, then ends exactly on
	/// the target. A duration at or below one frame jumps straight there.
	/// </summary>
	IEnumerator AnimatePosition( Vector3 from, Vector3 to, float duration, Action onFinished = null ) 
	{
		transform.position = from;
		
		float timeLeft = duration;
		// The loop stops when less than a frame remains, and the final assignment covers the
		// remainder so the end point is always reached.
		while (timeLeft > Time.deltaTime) 
		{
			timeLeft -= Time.deltaTime;
			float scaleFactor = 1.0f - (timeLeft / duration);
			float t = Mathf.SmoothStep( 0.0f, 1.0f, scaleFactor );
			transform.position = Vector3.Lerp( from, to, t );
			
			yield return null;
		}
		
		transform.position = to;

		if (onFinished != null)
			onFinished();
	}
	
	private IEnumerator DelayedDestroy( float delay )
	{
		yield return new WaitForSeconds( delay );
		Destroy( gameObject );
	}
	
	/// <summary>
	/// Starts or stops a particle system. A null system is not checked for.
	/// </summary>
	private static void PlayParticles( ParticleSystem particleSystem, bool playing )
	{
		if ( playing )
			particleSystem.Play();
		else
			particleSystem.Stop();		
	}
}
