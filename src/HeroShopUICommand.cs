/*
 * Hero shop scene. Start clears earlier observers, keeps the gold label updated on gold-change
 * events, and marks slots 1 to 3 as bought when they hold a hero. BuyHero checks the price first,
 * then asks for confirmation. Hero 5 costs 2500 and goes into slot Hero2 and button 2. Hero 6
 * costs 8000 and goes into slot Hero3 and button 3. A successful purchase spends the gold,
 * disables the button, and shows the new hero's panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class HeroShopUICommand : MonoBehaviour
{
    public Text textGold;

    public Button buyButton1;
    public Button buyButton2;
    public Button buyButton3;

    public Text txtHeroName;
    public Image imgHeroModel;

    public GameObject panelNewHero;

    void Start()
    {
        Notify.Instance.RemoveAllObserver();
        Notify.Instance.AddObserver(GetInstanceID(), NotifyEvents.EVENT_PlayChangeGold, data =>
        {
            textGold.text = "：" + PlayerData.Instance.Gold;
        });
        textGold.text ="："+ PlayerData.Instance.Gold;
        if (PlayerData.Instance.Hero1 > 0)
        {
            // Turning off the Button component makes it stop taking clicks.
            buyButton1.enabled = false;
            buyButton1.GetComponentInChildren<Text>().text = "已购买";
        }
        if (PlayerData.Instance.Hero2 > 0)
        {
            buyButton2.enabled = false;
            buyButton2.GetComponentInChildren<Text>().text = "已购买";
        }
        if (PlayerData.Instance.Hero3 > 0)
        {
            buyButton3.enabled = false;
            buyButton3.GetComponentInChildren<Text>().text = "已购买";
        }
    }

    public void BuyHero(int ID)
    {
        if (ID == 5)
        {
            if (PlayerData.Instance.Gold < 2500)
            {
                ConfirmWinController.Show("金币不够！");
                return;
            }
        }
        else if (ID == 6)
        {
            if (PlayerData.Instance.Gold < 8000)
            {
                ConfirmWinController.Show("金币不够！");
                return;
            }
        }
        // The lambda returns true, so the confirm box closes whether or not the purchase goes
        // through.
        ConfirmWinController.ShowChooseWin("确认要购买该英雄吗?", () =>
        {
            _BuyHero(ID);
            return true;
        });

    }

    private void _BuyHero(int ID)
    {
        if (ID == 5)
        {
            if (_BuyHero(ID, 2500))
            {
                PlayerData.Instance.Hero2 = ID;
            }
        }
        else if (ID == 6)
        {
            if (_BuyHero(ID, 8000))
            {
                PlayerData.Instance.Hero3 = ID;
            }
        }
    }
    /// <summary>
    /// Gold is checked again here, when the player confirms, before it is spent.
    /// </summary>
    private bool _BuyHero(int ID, int cost)
    {
        if (PlayerData.Instance.Gold >= cost)
        {
            PlayerData.Instance.Gold -= cost;
            (ID == 6 ? buyButton3 : buyButton2).enabled = false;
            (ID == 6 ? buyButton3 : buyButton2).GetComponentInChildren<Text>().text = "已购买";
            HeroCsvData csvLineData = CsvDataCached.GetCsvLineData<HeroCsvData>(ID);
            imgHeroModel.sprite = Resources.Load("Textures/Models/model_" + csvLineData.ModelID, typeof(Sprite)) as Sprite;
            txtHeroName.text = csvLineData.Name;
            panelNewHero.SetActive(true);
            return true;
        }
        else
        {
            ConfirmWinController.Show("金币不够！");
            return false;
        }
    }
    public void Close()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene("Menu");
    }
}
