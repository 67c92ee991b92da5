/*
 * Forwards press, release and drag on a button to the parent scroll view, so a drag that starts on
 * a button still scrolls the list.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(RectTransform))]
[RequireComponent(typeof(Button))]
public class PointerEvent : MonoBehaviour, UnityEngine.EventSystems.IPointerDownHandler , UnityEngine.EventSystems.IPointerUpHandler, UnityEngine.EventSystems.IDragHandler
{

	public ScrollRect scrollRect;                   // Reference to the parent’s scrollrect

	public GameObject content;

	// Use this for initialization
	void Start () {
	}


	public void OnPointerDown(UnityEngine.EventSystems.PointerEventData eventData)
	{
		// Pressing starts a scroll-view drag and releasing ends it; scrollRect must be assigned or
		// these calls throw.
		this.scrollRect.OnBeginDrag( eventData );
	}
	

	public void OnPointerUp(UnityEngine.EventSystems.PointerEventData eventData)
	{
		this.scrollRect.OnEndDrag( eventData );
	}

	public void OnDrag(UnityEngine.EventSystems.PointerEventData eventData)
	{
		this.scrollRect.OnDrag( eventData );
	}

}
