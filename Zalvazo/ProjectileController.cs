/*
 * Moves a projectile's object between the positions its Projectile reports, interpolating across
 * each turn interval and adding a separately simulated vertical offset for arcs or air targets.
 * Assigning Projectile moves the event subscriptions to the new projectile and snaps the object to
 * its position. Each PositionChanged starts a new interpolation leg from where the object is now.
 * When the projectile is destroyed, the controller waits the reported time, then plays camera
 * shake, the hit effect and impact audio, and destroys itself.
 */
using UnityEngine;

public class ProjectileController : MonoBehaviour 
{
	public GameObject HitEffect;
	public float InitialYOffset;

	[AudioEvent]
	public string ImpactAudio;

	private Projectile m_projectile;
	public Projectile Projectile
	{
		get { return m_projectile; }
		set
		{
			// Unsubscribing from the old projectile first means the controller listens to at most
			// one projectile.
			RegisterForEvents(false);
			m_projectile = value;
			if (m_projectile != null)
			{
				RegisterForEvents(true);

				// Calculate from the Projectile's position.
				m_lastPosUpdate = Time.time;
				transform.position = GetCreatureWorldVector(m_projectile.Position);

				m_lastWorldPos = transform.position;

				// Place the actor and calculate futher updates.
				m_worldPos = transform.position;
			}
		}
	}

	/// <summary>
	/// Start time and start position of the current leg, the latter without height offset;
	/// m_worldPos is the leg's end.
	/// </summary>
	private float m_lastPosUpdate;
	private Vector3 m_lastWorldPos;

	private Vector3 m_worldPos;

    // Arcing shot variables
    private float maxHeightOffset;
    /// <summary>
    /// Vertical offset added on top of the ground path; it is integrated each frame with constant
    /// acceleration and capped at maxHeightOffset.
    /// </summary>
    private Vector3 heightOffset = Vector3.zero;
	private Vector3 heightOffsetVelocity = Vector3.zero;
	private Vector3 heightOffsetAcceleration = Vector3.zero;

	public void Update()
	{
		// If the TurnController is skipping ahead, we don't need to do 
		// any interpolation. We can just jump to the final position.
		if (TurnController.Instance.SkipInterpolation)
		{
			// Snaps to the leg end without any height offset.
			transform.position = m_worldPos;
			m_lastWorldPos = m_worldPos;
		}
		else
		{
			// Figure out how much time has passed since we got here 
			// and what the timer is measuring to find the total threshold

			float elapsedPercent = (Time.time - m_lastPosUpdate) / TurnController.Instance.GetCurrentTurnInterval();
			// Capped at 1 so the object waits at the leg end if the next position arrives late.
			elapsedPercent = Mathf.Min(elapsedPercent, 1.0f);

			// Our origin, plus the elapsed share of the difference between where we originated from
			// and where we're going.
			Vector3 newPos = m_lastWorldPos + (m_worldPos - m_lastWorldPos) * elapsedPercent;
			// Height follows y += v·dt + ½·a·dt², advanced with frame time regardless of the turn
			// interval.
			heightOffset += heightOffsetVelocity * Time.deltaTime + 0.5f * heightOffsetAcceleration * Time.deltaTime * Time.deltaTime;
			heightOffsetVelocity += heightOffsetAcceleration * Time.deltaTime;

			heightOffset.y = Mathf.Min(heightOffset.y, maxHeightOffset);

			newPos = newPos + heightOffset;

			Vector3 direction = newPos - transform.position;

			transform.position = newPos;
			// Faces along this frame's movement, vertical part included.
			transform.LookAt(transform.position + direction);
		}
    }

	public void OnDestroy()
	{
		RegisterForEvents(false);
	}

	public void AdjustArc(float startHeight, float destHeight, ArcProjectile projectile)
	{
		// Air time loses 250 ms but never drops below 250 ms, so 1000 gives 750 and 400 gives 250.
		float airTimeMs = Mathf.Max(projectile.AirTime - 250, 250);

		if (projectile.MaxHeight > 0)
		{
			// Holds the whole adjusted air time in seconds.
			float halfAirTime = airTimeMs / 1000f;

			float h = projectile.MaxHeight - startHeight;
			float g = destHeight - startHeight;

			// Chosen so the height peaks at exactly MaxHeight and lands on destHeight at the end.
			// For start 0, peak 1, destination 0 and 1 s, velocity is 4 and acceleration -8, which
			// peaks at 1 after 0.5 s and returns to 0 at 1 s.
			float velocity = (2 * Mathf.Sqrt(h * h - h * g) + 2 * h) / halfAirTime;
			float acceleration = (2 * h * g - 4 * Mathf.Pow(h, 1.5f) * Mathf.Sqrt(h - g) - 4 * h * h) / (h * halfAirTime * halfAirTime);

			heightOffset = new Vector3(0, startHeight, 0);
			heightOffsetVelocity = new Vector3(0, velocity, 0);
			heightOffsetAcceleration = new Vector3(0, acceleration, 0);
			maxHeightOffset = projectile.MaxHeight;
		}
		else
		{
			// Without a peak, height moves linearly from start to destination.
			heightOffset = new Vector3(0, startHeight, 0);
			heightOffsetVelocity = new Vector3(0, (destHeight - startHeight) / (airTimeMs / 1000f), 0);
			heightOffsetAcceleration = Vector3.zero;
			maxHeightOffset = Mathf.Max(startHeight, destHeight);
		}

		Vector3 tempPos = transform.position;
		tempPos.y = heightOffset.y;
		transform.position = tempPos;
	}
	
	public void AdjustForAirTarget(CreatureController targetCreatureController)
	{
		Vector3 targetPos = targetCreatureController.transform.position - transform.position;
		targetPos.y = 0;
		// Time to reach the target is horizontal distance over speed, with Velocity divided by 100
		// to match the 1/100 position scale.
		float timeToTarget = targetPos.magnitude / (m_projectile.Velocity.ToVector3() / 100).magnitude;

		// Rises at constant speed to reach the target's height offset on arrival, capped there.
		heightOffsetVelocity = new Vector3(0, targetCreatureController.heightOffset / timeToTarget, 0);
		maxHeightOffset = targetCreatureController.heightOffset;
	}
	
	void m_projectile_PositionChanged(Projectile projectile)
	{
		m_lastPosUpdate = Time.time;
		m_lastWorldPos = transform.position;
		// Removing the height keeps the new leg on the ground path, so heightOffset is not added
		// twice.
		m_lastWorldPos.y -= heightOffset.y;

		m_worldPos = GetCreatureWorldVector(m_projectile.Position);

		Vector3 pointDelta = m_worldPos - m_lastWorldPos;
		pointDelta.y = 0;
		// Signed yaw from forward: (1,0,1) gives 45° and (-1,0,1) gives -45°.
		float angle = Mathf.Sign(pointDelta.x) * Vector3.Angle(Vector3.forward, pointDelta);

		transform.rotation = Quaternion.Euler(0, angle, 0);
	}

	void m_projectile_ProjectileDestroyed(Projectile projectile, int timeInMs)
	{
		// The delay is converted to seconds, so 300 ms becomes 0.3 s.
		Invoke("DestroyProjectile", timeInMs / 1000f); 
	}

	private Vector3 GetCreatureWorldVector(IntVector3 position)
	{
		// Positions are divided by 100, so (250, _, -150) becomes (2.5, InitialYOffset, -1.5).
		return new Vector3(m_projectile.Position.x / 100.0f, InitialYOffset, m_projectile.Position.z / 100.0f);
	}

	private void DestroyProjectile()
	{
		CameraController.Instance.StartShakeEffect(m_projectile.ImpactCameraShake, transform.position);
		if (HitEffect != null)
		{
			Vector3 hitEffectPosition = transform.position;
			
			if (hitEffectPosition.y < 0.0f) //Protect against the hit effect being in the floor (HalfBishops)
				hitEffectPosition.y = 0.0f;

			EffectController.Play(HitEffect, hitEffectPosition);
		}

		AudioController.PostEvent(ImpactAudio, gameObject);

		// Renderers are hidden at once, since Destroy takes effect only at the end of the frame.
		foreach (Renderer renderer in GetComponentsInChildren<Renderer>())
			renderer.enabled = false;

		Destroy(gameObject);
	}

	private void RegisterForEvents(bool register)
	{
		if (m_projectile == null)
			return;

		if (register)
		{
			m_projectile.PositionChanged += m_projectile_PositionChanged;
			m_projectile.ProjectileDestroyed += m_projectile_ProjectileDestroyed;
		} else {
			m_projectile.PositionChanged -= m_projectile_PositionChanged;
			m_projectile.ProjectileDestroyed -= m_projectile_ProjectileDestroyed;
		}
	}
}
