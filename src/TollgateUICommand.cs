/*
 * Level-select scene. Start shows the gold amount and creates one stage button per row in the
 * levels CSV. Button i shows row i-1 and starts level i at difficulty 1. Buttons past one level
 * beyond the highest cleared level are locked. StartGame parses "level_difficulty", stores both
 * values in GameState, leaves the game paused for GameContoller to unpause, and goes through the
 * Loading scene to the Game scene.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class TollgateUICommand : MonoBehaviour
{
    public GameObject TollgateListPanel1;
    public GameObject TollgateListPanel2;
    public GameObject TollgateListPanel3;

    public GameObject stageButtonModal;
    public GameObject stageButtonParent;

    public Text txtGold;
    public Text txtTest;

    void Start()
    {
        txtGold.text = PlayerData.Instance.Gold.ToString();

        var list = CsvDataCached.GetCsvFileDatas<LevelsCsvData>();
        var levelList = list.Values.ToList();
        var tollgateLevel = PlayerData.Instance.TollgateLevel;
        for (int i = 1; i <= levelList.Count; i++)
        {
            GameObject buttonObj = GameObject.Instantiate(stageButtonModal);
            buttonObj.transform.SetParent(stageButtonParent.transform, false);
            Button btn = buttonObj.GetComponent<Button>();
            StageButton stageButton = btn.GetComponent<StageButton>();
            // Copying i into a local gives each click handler its own level number.
            int stage = i;
            btn.onClick.AddListener(() =>
            {
                StartGame(stage + "_1");
            });
            stageButton.txtName.text = levelList[i - 1].Name;
            stageButton.txtStar.text = levelList[i - 1].Star;

            // With TollgateLevel 2, levels 1 to 3 are playable and level 4 onward is locked.
            if (tollgateLevel + 1 < i)
            {
                btn.interactable = false;
                stageButton.lockObj.SetActive(true);
            }
        }
    }

    public void ShowTollgateListPanel1()
    {
        TollgateListPanel1.SetActive(true);
    }

    public void ShowTollgateListPanel2()
    {
        TollgateListPanel2.SetActive(true);
    }
    public void ShowTollgateListPanel3()
    {
        TollgateListPanel3.SetActive(true);
    }
    public void StartGame(string args)
    {
        // Expects a string such as "3_1": the part before the underscore becomes GameState.Level
        // and the part after becomes GameState.Hard.
        var strs = args.Split('_');
        GameState.Level = Convert.ToInt32(strs[0]);
        GameState.Hard = Convert.ToInt32(strs[1]);

        GameState.IsPause = true;
        GameState.nextScene = SceneType.Game;
        UnityEngine.SceneManagement.SceneManager.LoadScene(SceneType.Loading.ToString());
    }
    public void CloseMe(GameObject obj)
    {
        obj.SetActive(false);
    }
    public void Close()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene("Menu");
    }

}
