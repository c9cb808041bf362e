/*
 * Shows tipMsg in a GUI box by the cursor after the pointer lingers: entering starts a counter
 * that Update advances only while the pointer is inside, and its callback shows the tip if the
 * pointer hasn't left.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MouseOnTip : MonoBehaviour, IPointerEnterHandler,IPointerExitHandler {
	public string tipMsg = string.Empty;
	private bool isShowTip = false;
	private bool isPointerEnter = false;
	private TimeCounter timeCounter;
	// Use this for initialization
	void Start () {
		timeCounter = new TimeCounter (0, null);
	}
	
	// Update is called once per frame
	void Update () {
		if (timeCounter != null && isPointerEnter) {
			timeCounter.Logic(Time.deltaTime);	
		}
	}

	public void OnPointerEnter(PointerEventData eventData)
	{
		isPointerEnter = true;
		timeCounter.Start(0.3f);
		timeCounter.callback = delegate() {
			if (isPointerEnter) {
				isShowTip = true;
			}
			timeCounter.callback = null;
		};

	}

	public void OnPointerExit(PointerEventData eventData)
	{
		isPointerEnter = false;
		isShowTip = false;
	}

	void OnGUI()
	{
		if (isShowTip) {
			// GUI y runs down from the top, so it is flipped; a 10-character tip is 192 pixels
			// wide.
			GUI.Box(new Rect(Input.mousePosition.x*1.05f,Screen.height-Input.mousePosition.y,tipMsg.Length * 16 * 1.2f,24),tipMsg);

		}
	}
}
