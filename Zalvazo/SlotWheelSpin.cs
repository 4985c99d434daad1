using UnityEngine;

/// <summary>
/// Has no behaviour; it holds no state.
/// </summary>
public class SlotWheelSpin : MonoBehaviour 
{	
	// Use this for initialization
	void Start () 
	{ 
	}
	
	// Update is called once per frame
	void Update () 
	{ 
	}
}
