/*
 * Destroys its own game object as soon as Start runs.
 */
using UnityEngine;

public class CreatureCluckOffDeathController : MonoBehaviour 
{
	void Start () 
	{
		Destroy(gameObject);
	}
}
