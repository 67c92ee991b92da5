/*
 * Turns the left mouse button into one synthetic Touch, so pointer input can run through the same
 * code as real touches. GetTouches is meant to be polled once per frame. It returns an empty list
 * while the button is up, and otherwise a single touch with fingerId 0.
 */
using System.Collections.Generic;
using UnityEngine;
public class InputHelper:MonoBehaviour {

	/// <summary>
	/// Shared across calls and set to null whenever the button is up, so each press starts from
	/// fresh state.
	/// </summary>
	private static TouchCreator lastFakeTouch;

	public static List<Touch> GetTouches() {
		List<Touch> t = new List<Touch>();
		// The TouchCreator is kept while the button is held, so deltaPosition on Moved and Ended
		// is the motion since the last call.
		if (lastFakeTouch == null) lastFakeTouch = new TouchCreator();
		
		// Down is checked before Up, so a frame in which both fire reports Began.
		if(Input.GetMouseButtonDown(0)) {
			lastFakeTouch.phase = TouchPhase.Began;
			lastFakeTouch.deltaPosition = new Vector2(0,0);
			lastFakeTouch.position = new Vector2(Input.mousePosition.x,Input.mousePosition.y);
			lastFakeTouch.fingerId = 0;
		} else if(Input.GetMouseButtonUp(0)) {
			lastFakeTouch.phase = TouchPhase.Ended;
			Vector2 mousePos = new Vector2(Input.mousePosition.x,Input.mousePosition.y);
			lastFakeTouch.deltaPosition = mousePos - lastFakeTouch.position;
			lastFakeTouch.position = mousePos;
			lastFakeTouch.fingerId = 0;
		} else if(Input.GetMouseButton(0)) {
			lastFakeTouch.phase = TouchPhase.Moved;
			Vector2 mousePos = new Vector2(Input.mousePosition.x,Input.mousePosition.y);
			lastFakeTouch.deltaPosition = mousePos - lastFakeTouch.position;
			lastFakeTouch.position = mousePos;
			lastFakeTouch.fingerId = 0;
		} else {
			lastFakeTouch = null;
		}
		if(lastFakeTouch!=null) {
			t.Add(lastFakeTouch.Create());
		}
		return t;
	}
}
