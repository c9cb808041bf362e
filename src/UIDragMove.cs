/*
 * Lets a UI element be dragged within a tagged canvas and reports each pointer event. Every
 * handler returns early when DragAble is false. Otherwise it records the event in state, calls the
 * matching public Action if one is set, then calls a protected virtual hook that subclasses
 * override. Pointer down lifts the element onto the canvas and records where it was grabbed, and
 * drag moves it by that offset.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System;

public class UIDragMove : MonoBehaviour , IPointerDownHandler, IDragHandler, IPointerUpHandler, IEndDragHandler,IPointerEnterHandler, IPointerExitHandler
{
	public string canvasTag = string.Empty;
	public bool DragAble = true;
	public Action<PointerEventData> OnPointerUpCallback;
	public Action<PointerEventData> OnDragCallback;
	public Action<PointerEventData> OnPointerDownCallback;
	public Action<PointerEventData> OnEndDragCallback;

	private Vector2 offset = default(Vector2);
	private RectTransform canvas;
	private RectTransform uiRect;

	private DragMoveState state = DragMoveState.wait;


	void Start()
	{
		uiRect = this.GetComponent<RectTransform> ();
		// canvasTag must name a tagged object with a RectTransform when Start runs, because all
		// pointer math is done in that canvas's local space.
		canvas = GameObject.FindGameObjectWithTag (canvasTag).GetComponent<RectTransform>();
	}

    public void OnPointerDown(PointerEventData eventData)
    {
        if (!DragAble) { return; }

        state = DragMoveState.pointerDown;

        // Reparenting to the canvas puts the element in the same space as the pointer coordinates;
        // subclasses can return false to keep the current parent.
        if (IsBreakFromParent()) {
			this.transform.SetParent (canvas.transform);
		}

		this.GetComponent<RectTransform>().localScale = new Vector3(1,1,1);
        Vector2 screenPos = eventData.position;
		Vector2 position;
		bool isSucceed = RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas, screenPos, eventData.enterEventCamera, out position);
		if (isSucceed) {
			// The offset is the gap between element and pointer. An element at (100, 50) with the
			// pointer at (90, 40) gives (10, 10), and dragging the pointer to (200, 0) then places
			// the element at (210, 10). If the conversion fails, the previous offset stays.
			offset = uiRect.anchoredPosition - position;
		}

		if (OnPointerDownCallback != null) {
			OnPointerDownCallback(eventData);
		}

        OnPointerDownEnd(eventData);
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (!DragAble) { return; }
        state = DragMoveState.drag;

        Vector2 screenPos = eventData.position;
		Vector2 position;
		bool isSucceed = RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas, screenPos, eventData.enterEventCamera, out position);
		if (isSucceed) {
			uiRect.anchoredPosition = offset + position;
		}

		if (OnDragCallback != null) {
			OnDragCallback(eventData);
		}

        OnDragEnd(eventData);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (!DragAble) { return; }

        state = DragMoveState.pointerUp;
        // Both pointer up and end of drag reset the offset, and the next pointer down computes a
        // fresh one.
        offset = Vector2.zero;

		if (OnPointerUpCallback != null) {
			OnPointerUpCallback(eventData);
		}

        OnPointerUpEnd(eventData);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (!DragAble) { return; }

        state = DragMoveState.endDrag;

        offset = Vector2.zero;

		if (OnEndDragCallback != null) {
			OnEndDragCallback(eventData);
		}

        OnEndDragEnd(eventData);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (!DragAble) { return; }

        state = DragMoveState.pointerEnter;

        if (OnPointerEnterCallback != null)
        {
            OnPointerEnterCallback(eventData);
        }

        OnPointerEnterEnd(eventData);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (!DragAble) { return; }

        state = DragMoveState.pointerExit;

        if (OnPointerExitCallback != null)
        {
            OnPointerExitCallback(eventData);
        }

        OnPointerExitEnd(eventData);
    }


    protected virtual void OnPointerDownEnd(PointerEventData eventData)
    {
    }
    protected virtual void OnDragEnd(PointerEventData eventData)
    {
    }
    protected virtual void OnPointerUpEnd(PointerEventData eventData)
    {
    }
    protected virtual void OnEndDragEnd(PointerEventData eventData)
    {
    }
     protected virtual void OnPointerEnterEnd(PointerEventData eventData)
    {
    }
    protected virtual void OnPointerExitEnd(PointerEventData eventData)
    {
    }
    protected virtual bool IsBreakFromParent()
    {
        return true;
    }
    /// <summary>
    /// The last pointer event handled; it starts at wait.
    /// </summary>
    public DragMoveState DragState
    {
        get { return state; }
    }
    public Action<PointerEventData> OnPointerEnterCallback;

    public Action<PointerEventData> OnPointerExitCallback;
}
public enum DragMoveState
{
	wait,
	drag,
	pointerDown,
	pointerUp,
	endDrag,
    pointerEnter,
    pointerExit,
}
