/*
 * Main menu buttons. Play and HeroShop stop iTween animations, store the target in
 * GameState.nextScene and load the Loading scene, which then opens that target. Author shows
 * credits in the message box, and Quit closes the application.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuUICommand : MonoBehaviour
{
    public void Play()
    {
        iTween.Stop();
        GameState.nextScene = SceneType.Tollgate;
        UnityEngine.SceneManagement.SceneManager.LoadScene(SceneType.Loading.ToString());
    }

    public void HeroShop()
    {
        iTween.Stop();
        GameState.nextScene = SceneType.HeroShop;
        UnityEngine.SceneManagement.SceneManager.LoadScene(SceneType.Loading.ToString());
    }
    public void Author()
    {
        ConfirmWinController.Show("本游戏由独立开发者开发。\n" +
            "博客：www.devblog.example\n" +
            "部分资源来自：assets-one.example\n" +
            "www.assets-two.example\n" +
            "assets-three.example(素材作者)\n" +
            "assets-four.example\n" +
            "assets-five.example/m(素材作者)");
    }
    public void Quit()
    {
        Application.Quit();
    }
}
