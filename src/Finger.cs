using UnityEngine;

/// <summary>
/// The first touch, or the mouse where there is no touch: its phase and its place in the world.
/// </summary>
public class Finger
{
	public enum State
	{
		BEGAN,
		MOVED,
		STATIONARY,
		ENDED,
		CANCELED
	}

	/// <summary>
	/// ENDED while nothing touches the screen.
	/// </summary>
	public static State state
	{
		get
		{
			if (Input.touchCount > 0)
			{
				switch (Input.GetTouch(0).phase)
				{
					case TouchPhase.Began:
						return State.BEGAN;
					case TouchPhase.Ended:
						return State.ENDED;
					default:
						return State.MOVED;
				}
			}
			if (Input.GetMouseButtonDown(0))
			{
				return State.BEGAN;
			}
			if (Input.GetMouseButton(0))
			{
				return State.MOVED;
			}
			return State.ENDED;
		}
	}

	public static Vector3 realPosition
	{
		get
		{
			Vector3 screenPosition = Input.touchCount > 0 ? (Vector3)Input.GetTouch(0).position : Input.mousePosition;
			return Camera.main.ScreenToWorldPoint(screenPosition);
		}
	}
}
