/*
 * Loading step: calls Clear on BulletManage, then loads the scene stored in GameState.nextScene.
 */
using UnityEngine;

public class LoadingController : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        BulletManage.Instance(null).Clear();
        UnityEngine.SceneManagement.SceneManager.LoadScene(GameState.nextScene.ToString());
    }
}
