/*
 * A MonoBehaviour exposing Button_FadeOut, which takes a button, start and end alpha, and a
 * duration.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIEffect : MonoBehaviour {

	public void Button_FadeOut(Button button,int startAlpha,int endAlpha,float time)
   {
   }

}
