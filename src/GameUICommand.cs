/*
 * Button handlers that stop all tweens, show the loading panel and send the game through the
 * Loading scene, setting GameState.nextScene to Game or Tollgate.
 */
using UnityEngine;

public class GameUICommand : MonoBehaviour
{
	public GameObject panelLoading = null;

	public void PlayAgain ()
	{
		iTween.Stop ();
		panelLoading.SetActive (true);
		GameState.nextScene = SceneType.Game;

		UnityEngine.SceneManagement.SceneManager.LoadScene (SceneType.Loading.ToString ());
	}

	public void Back ()
	{
		iTween.Stop ();
		panelLoading.SetActive (true);
		GameState.nextScene = SceneType.Tollgate;

		UnityEngine.SceneManagement.SceneManager.LoadScene (SceneType.Loading.ToString ());
	}

	public void ShowBackToMenuUI ()
	{
		GameState.IsPause = true;
		iTween.Pause ();
		ConfirmWinController.ShowChooseWin ("确定要返回游戏主界面吗？（不会保存关卡进度！）", () => {
			Back ();
			return true;
		}, () => {
			GameState.IsPause = false;
			iTween.Resume ();
		});
	}
}
