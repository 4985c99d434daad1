/*
 * Floating resource-collection text. Play picks a random drift direction within the configured
 * ranges, resets the label and starts the object's tweens. Update then moves the label until
 * TweenFinished clears the active flag.
 */
using UnityEngine;

[AddComponentMenu("Scripts/ResourceCollectionText")]
public class ResourceCollectionText : MonoBehaviour
{
	public UILabel label;
	public bool shouldChangeColor = true;
	public Color goldColor = Color.white;
	public Color stoneColor = Color.white;
	public Color manaColor = Color.white;
	public Vector2 moveRangeX;
	public Vector2 moveRangeY;
	public float moveSpeed = 1.0f;

	private bool m_active = false;

	private Vector2 m_movementDirection;
	private Vector2 m_movementOffset;

	public void Play()
	{
		m_movementDirection.x = Random.Range(moveRangeX.x, moveRangeX.y);
		m_movementDirection.y = Random.Range(moveRangeY.x, moveRangeY.y);
		m_movementOffset = Vector2.zero;
		label.transform.localPosition = Vector3.zero;
		m_active = true;
		TweenHelper.StartTweens(gameObject);
	}

	void TweenFinished()
	{
		m_active = false;
	}

	void Update()
	{
		if (m_active == false)
		{
			return;
		}

		// The offset grows each frame and is added to the position again, so the label speeds up.
		// With direction (0,10), speed 1 and deltaTime 0.1, frames move it 1, 2 and then 3 units.
		m_movementOffset += m_movementDirection * Time.deltaTime * moveSpeed;
		var localPosition = label.transform.localPosition;
		localPosition += (Vector3) m_movementOffset;
		label.transform.localPosition = localPosition;
	}
}
