using UnityEngine;

/// <summary>
/// On-screen stick: a touch that begins within radius pixels of it drags it, and position gives the
/// drag from its centre, -1 to 1 on each axis; it returns to zero when the touch ends.
/// </summary>
public class UIJoystick : MonoBehaviour
{
	public Vector2 position;
	/// <summary>
	/// Camera that draws the stick, to find it on the screen.
	/// </summary>
	public Camera uiCamera;
	public float radius = 100f;

	private int fingerId = -1;

	void Update()
	{
		Vector2 center = uiCamera.WorldToScreenPoint(transform.position);
		foreach(Touch touch in Input.touches)
		{
			if(fingerId < 0 && touch.phase == TouchPhase.Began && Vector2.Distance(touch.position, center) <= radius)
			{
				fingerId = touch.fingerId;
			}
			if(touch.fingerId != fingerId)
			{
				continue;
			}
			if(touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
			{
				fingerId = -1;
				position = Vector2.zero;
			}
			else
			{
				Vector2 drag = (touch.position - center) / radius;
				position = new Vector2(Mathf.Clamp(drag.x, -1f, 1f), Mathf.Clamp(drag.y, -1f, 1f));
			}
		}
	}
}
