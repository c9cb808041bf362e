/*
 * Lets UI events show or hide any object passed to them.
 */
using UnityEngine;

public class CommonUIController : MonoBehaviour
{
    public void ShowGameObject(GameObject obj)
    {
        obj.SetActive(true);
    }

    public void HideGameObject(GameObject obj)
    {
        obj.SetActive(false);
    }
}
