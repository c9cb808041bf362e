/*
 * Play loads the scene named "test2".
 */
using UnityEngine;
using UnityEngine.UI;

public class testcommand : MonoBehaviour
{
    public void Play()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene("test2");
    }
}
