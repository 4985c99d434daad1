// Stand-in for the audio middleware's object tracker (AkGameObjectTracker): a component that keeps
// the sound engine informed of its object's position. There is no sound engine here, so it only
// marks the object.
using UnityEngine;

public class AkGameObjectTracker : MonoBehaviour
{
}
