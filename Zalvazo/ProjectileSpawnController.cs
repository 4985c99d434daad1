using UnityEngine;

/// <summary>
/// Creates projectile objects as children of this object and registers itself globally in Awake.
/// </summary>
public class ProjectileSpawnController : MonoBehaviour 
{
	void Awake()
	{
		GameManager.ProjectileSpawnController = this;
	}

	public ProjectileController CreateProjectileController(Projectile projectile, GameObject projectilePrefab, 
		                                                        GameObject projectileHitEffect, float yOffset = 0.5f)
	{
		// Get the world position based on the projectile's location.
		Vector3 worldPos = new Vector3(projectile.Position.x / 100f, yOffset, projectile.Position.z / 100f);
		GameObject projectileObj = Instantiate(projectilePrefab, worldPos, Quaternion.identity) as GameObject;
		
		// We need to name it the same name that the projectile prefab is,
		// so that we can do property override stuff in the level editor.
		projectileObj.name = projectilePrefab.name;
		
		projectileObj.transform.parent = this.transform;

		ProjectileController projectileController = projectileObj.GetComponent<ProjectileController>();
		
		// This is a new prefab, so there may not be a ProjectileController on it yet.
		if (projectileController == null)
			projectileController = projectileObj.AddComponent<ProjectileController>();

		projectileController.HitEffect = projectileHitEffect;
		// Set before InitialYOffset, so the Projectile setter places the object using the field's
		// current value, not yOffset.
		projectileController.Projectile = projectile;
		projectileController.InitialYOffset = yOffset;

		// Adds the audio tracker component when the prefab lacks it, so ImpactAudio can be posted
		// on this object.
		if (projectileObj.GetComponent<AkGameObjectTracker>() == null)
			projectileObj.AddComponent<AkGameObjectTracker>();

		return projectileController;
	}
}
