/*
 * Scrolls two UI background panels left by speed units per second each frame and wraps whichever
 * one has moved a full width off to the left, so the pair tiles endlessly.
 */
using UnityEngine;

public class BGMoveController : MonoBehaviour {
    public GameObject bg1;
    public GameObject bg2;

    public float speed;
    private float movespeed;
    public float width;
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        movespeed = speed * Time.deltaTime;
        Vector3 moveOffset = Vector3.left * movespeed;

        RectTransform rect1 = bg1.GetComponent<RectTransform>();
        RectTransform rect2 = bg2.GetComponent<RectTransform>();
        rect2.Translate(moveOffset);
        rect1.Translate(moveOffset);

        // Wrap: e.g. with width 800, rect2 reaching -800 jumps to 800 and rect1 snaps to 0, which
        // keeps them exactly one width apart.
        if (rect2.anchoredPosition.x <= -width)
        {
            rect2.anchoredPosition = new Vector2(width,rect2.anchoredPosition.y);
            rect1.anchoredPosition = new Vector2(0, rect1.anchoredPosition.y);
        }
        else if (rect1.anchoredPosition.x <= -width)
        {
            rect1.anchoredPosition = new Vector2(width, rect1.anchoredPosition.y);
            rect2.anchoredPosition = new Vector2(0, rect2.anchoredPosition.y);

        }
            
	}
}
