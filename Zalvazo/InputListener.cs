/*
 * Gives input listeners a default that ignores every event: each bool handler returns false, so it
 * never captures and the event passes to the next listener, and the void handlers do nothing, so
 * subclasses override only the events they use.
 */
using UnityEngine;

public class InputListener : MonoBehaviour, IInputListener
{
	public virtual bool OnTouchBegan(int touchId, Vector2 screenPos){ return false; }
	public virtual bool OnTouchContinued(int touchId, Vector2 screenPos, Vector2 delta, bool firstMove){ return false; }
	public virtual bool OnTouchMoved(int touchId, Vector2 screenPos, Vector2 delta, bool firstMove){ return false; }
	public virtual void  OnTouchEnded(int touchId){}
	public virtual bool OnTap(int touchId, Vector2 screenPos){ return false; }
	public virtual bool OnHold(int touchId, Vector2 screenPos){ return false; }
	public virtual void OnUIClick(){}
}
