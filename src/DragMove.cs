/*
 * Drags an object with the mouse: OnMouseDown runs as a coroutine that follows the cursor each
 * physics step until the left button is released.
 */
using UnityEngine;
using System.Collections;

public class DragMove : MonoBehaviour {

    public bool IsDragAble = true;
	void Start () {
	}
	
	void Update () {
	}

	IEnumerator OnMouseDown()
	{
        Debug.Log("OnMouseDown");
        Vector3 ScreenSpace = Camera.main.WorldToScreenPoint(transform.position);

        // The offset keeps the grab point under the cursor, and reusing the object's screen depth
        // keeps it on its plane.
        Vector3 offset = transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, ScreenSpace.z));

        while (Input.GetMouseButton(0))
        {
            if (IsDragAble && !GameState.IsPause)
            {
                Vector3 currentScreenSpace = new Vector3(Input.mousePosition.x, Input.mousePosition.y, ScreenSpace.z);
                Vector3 currentPosition = Camera.main.ScreenToWorldPoint(currentScreenSpace) + offset;
                transform.position = currentPosition;
            }
            yield return new WaitForFixedUpdate();
        }

	}
}
