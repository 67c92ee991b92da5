using UnityEngine;

/// <summary>
/// Builds a Touch from plain fields, so InputHelper can turn the mouse into a touch.
/// </summary>
public class TouchCreator {
	public TouchPhase phase;
	public Vector2 position;
	public Vector2 deltaPosition;
	public int fingerId;

	public Touch Create() {
		Touch touch = new Touch ();
		touch.phase = phase;
		touch.position = position;
		touch.deltaPosition = deltaPosition;
		touch.fingerId = fingerId;
		return touch;
	}
}
