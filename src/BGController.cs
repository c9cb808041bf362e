/*
 * Scrolls this background object left by speed times the frame time each frame, and once its local
 * x falls below minPositionX moves it back to terPositionX, so the background loops.
 */
using UnityEngine;

public class BGController : MonoBehaviour
{
    public float speed;
    float movespeed;
    public float minPositionX;
    public float terPositionX;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        movespeed = speed * Time.deltaTime;
        this.transform.Translate(Vector3.left * movespeed);
        if (this.transform.localPosition.x < minPositionX)
        {
            this.transform.localPosition=new Vector3(terPositionX, transform.localPosition.y, transform.localPosition.z);
        }
    }
}
