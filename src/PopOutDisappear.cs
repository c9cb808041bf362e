/*
 * Pops a GameObject with iTween: it grows to biggerSize, shrinks to zero, then is destroyed. Each
 * "oncomplete" names the next method by string, so renaming those methods breaks the chain.
 */
using UnityEngine;
using UnityEngine.Assertions;

public class PopOutDisappear : MonoBehaviour {
    public float speed = 1;
    public float biggerSize = 2;
    float biggerDelay = 0.8f;
    float smallerDelay = 1.8f;
    // Use this for initialization
    void Start () {
        Bigger();
    }
    
    // Update is called once per frame
    void Update () {
	
    }

   void Bigger()
   {
        // Time is divided by speed: at speed 2 the grow takes 0.4 s and the shrink 0.9 s.
        iTween.ScaleTo(this.gameObject, iTween.Hash(
            "easeType", "easeInOutExpo",
            "time", biggerDelay / speed,
            "scale", new Vector3(biggerSize, biggerSize, biggerSize),
            "oncomplete", "Smaller"
         ));
    }

   void Smaller()
   {
        iTween.ScaleTo(this.gameObject, iTween.Hash(
          "easeType", "easeInOutExpo",
          "time", smallerDelay /speed,
          "scale", new Vector3(0, 0, 0),
          "oncomplete", "Disappear"
       ));
    }

   public void Disappear()
   {
        Destroy (this.gameObject);
   }

}
