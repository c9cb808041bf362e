/*
 * Runs a level scene. Start clears every earlier observer, registers this object's handlers for
 * prize, win, fail, sound and gold events, and places the hero models for slots 1 to 5. It then
 * builds the skill buttons and sets up the level. The game stays paused until StartGame clears
 * GameState.IsPause, either at once or after the player confirms the level's guide text. Win and
 * fail pause the game again and show their panels. Skills spend gold and spawn a temporary hero
 * that a TimeCounter removes after the skill's ContinueTime.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Linq;

public class GameContoller : MonoBehaviour
{
    public GameObject GameFailUI;
    public GameObject GameWinUI;

    public GameObject bossSliderHPObj;
    public Text txtBossSliderHP;

    public AudioClip Audio_Sklill;

    public AudioClip Audio_MonsterDead;
    public AudioClip Audio_MonsterHurt;
    public AudioClip Audio_MonsterBossComing;
    public AudioClip Audio_UpgradeAudio;
    public AudioClip Audio_ChangeHeroAudio;

    public AudioClip[] AudioBMG;

    public Text txtHeroName;
    public Image imgHeroModel;

    public AudioSource backgroundAudioSource;
    private AudioSource audioSource;

    public GameObject panelNewHero;

    public GameObject heroModel;
    public GameObject skillHeroModel;

    public GameObject skillButtonModel;
    public GameObject skillButtonModelParent;

    public Image bg1;
    public Image bg2;

    public Text txtGold;
    public Text txtTollgateName;

    private int skillHeroNum = 0;


    // Use this for initialization
    void Start()
    {
        // Observers left over from the previous scene are dropped before this scene's handlers are
        // registered.
        Notify.Instance.RemoveAllObserver();
        GameState.HeroNum = PlayerData.Instance.HeroNum();

        audioSource = GetComponent<AudioSource>();

        int key = GetInstanceID();

        Notify.Instance.AddObserver(key, NotifyEvents.EVENT_PrizeHero, PrizeHero);
        Notify.Instance.AddObserver(key, NotifyEvents.EVENT_GameFail, GameFail);
        Notify.Instance.AddObserver(key, NotifyEvents.EVENT_GameWin, GameWin);
        Notify.Instance.AddObserver(key, NotifyEvents.EVENT_PlaySkillAudio, data =>
        {
            audioSource.PlayOneShot(Audio_Sklill);
        });
        Notify.Instance.AddObserver(key, NotifyEvents.EVENT_PlayMonsterDeadAudio, data =>
        {
            audioSource.PlayOneShot(Audio_MonsterDead);
        });
        Notify.Instance.AddObserver(key, NotifyEvents.EVENT_PlayMonsterHurt, data =>
        {
            audioSource.PlayOneShot(Audio_MonsterHurt);
        });
        Notify.Instance.AddObserver(key, NotifyEvents.EVENT_PlayMonsterBossComingAudio, data =>
        {
            audioSource.PlayOneShot(Audio_MonsterBossComing);
        });
        Notify.Instance.AddObserver(key, NotifyEvents.EVENT_PlayHeroUpgradeAudio, data =>
        {
            audioSource.PlayOneShot(Audio_UpgradeAudio);
        });
        Notify.Instance.AddObserver(key, NotifyEvents.EVENT_PlayChangeHeroAudio, data =>
        {
            audioSource.PlayOneShot(Audio_ChangeHeroAudio);
        });
        Notify.Instance.AddObserver(key, NotifyEvents.EVENT_PlayChangeGold, data =>
        {
            // Refreshes the gold label from PlayerData whenever a gold-change event is broadcast.
            txtGold.text = string.Empty + PlayerData.Instance.Gold;
        });


        // Only slots whose stored hero ID is above zero get a model; the index also picks the
        // screen position.
        InitHeroModel(1, PlayerData.Instance.Hero1, heroModel);
        InitHeroModel(2, PlayerData.Instance.Hero2, heroModel);
        InitHeroModel(3, PlayerData.Instance.Hero3, heroModel);
        InitHeroModel(4, PlayerData.Instance.Hero4, heroModel);
        InitHeroModel(5, PlayerData.Instance.Hero5, heroModel);

        InitSkillButtons();
        txtGold.text = string.Empty + PlayerData.Instance.Gold;

        InitTollgate();
    }

    /// <summary>
    /// A prize hero fills Hero4 if it is empty (below zero). Otherwise it fills Hero5, but only if
    /// Hero5 is empty, the prize differs from Hero4, and its HeroType differs from Hero4's. For
    /// example, with Hero4 of type A, a prize of type A is ignored and a prize of type B goes into
    /// Hero5.
    /// </summary>
    public void PrizeHero(NotifyData data)
    {
        var heroID = data.GetIntData("PrizeHeroID");
        HeroCsvData heroData = CsvDataCached.GetCsvLineData<HeroCsvData>(heroID);
        if (PlayerData.Instance.Hero4 < 0)
        {
            PlayerData.Instance.Hero4 = heroID;
        }
        else if (PlayerData.Instance.Hero4 != heroID)
        {
            if (PlayerData.Instance.Hero5 < 0)
            {
                HeroCsvData hero4Data = CsvDataCached.GetCsvLineData<HeroCsvData>(PlayerData.Instance.Hero4);
                if (hero4Data.HeroType != heroData.HeroType)
                {
                    PlayerData.Instance.Hero5 = heroID;
                }
                else
                {
                    return;
                }
            }
            else
            {
                return;
            }
        }
        else
        {
            return;
        }
        // Only reached when a slot was filled: Hero5 full or the same type as Hero4 returns above.
        imgHeroModel.sprite = Resources.Load("Textures/Models/model_" + heroData.ModelID, typeof(Sprite)) as Sprite;
        txtHeroName.text = heroData.Name;
        panelNewHero.SetActive(true);
    }

    public void GameFail(NotifyData data)
    {
        GameState.IsPause = true;
        GameFailUI.SetActive(true);
    }
    public void GameWin(NotifyData data)
    {
        // Keeps the highest level cleared, so replaying an earlier level never lowers
        // TollgateLevel.
        if (PlayerData.Instance.TollgateLevel < GameState.Level)
        {
            PlayerData.Instance.TollgateLevel = GameState.Level;
        }

        GameState.IsPause = true;
        GameWinUI.SetActive(true);
    }

    /// <summary>
    /// The gold check happens before anything is spawned, so a failed check only shows the message
    /// box.
    /// </summary>
    public void UseSkill(int skillID)
    {
        var csvLineData = CsvDataCached.GetCsvLineData<SkillCsvData>(skillID);
        if (PlayerData.Instance.Gold < csvLineData.CostGold)
        {
            ConfirmWinController.Show("金币不够啦！");
            return;
        }
        PlayerData.Instance.Gold -= csvLineData.CostGold;

        //算出该用的Z
        var heroObj = GameObject.Instantiate(skillHeroModel);
        Hero hero = heroObj.GetComponent<Hero>();
        hero.InitWithHeroID(csvLineData.HeroID);

        SpriteRenderer sr = heroObj.GetComponent<SpriteRenderer>();
        float heroWidth = sr.sprite.rect.width;

        // The spawn point is one sprite width in pixels from the left screen edge, at half the
        // screen height. It is converted from screen to viewport to world space.
        Vector2 screenPos = new Vector2(heroWidth, Screen.height / 2);
        Vector3 viewPos = Camera.main.ScreenToViewportPoint(screenPos);
        Vector3 worldPos = Camera.main.ViewportToWorldPoint(viewPos);

        // The depth is minus the number of skill heroes alive, so overlapping skill heroes sit at
        // different z values. The destroy callback lowers the count again.
        heroObj.transform.position = new Vector3(worldPos.x, worldPos.y, -skillHeroNum);
        TimeCounter timeCounter = new TimeCounter(csvLineData.ContinueTime, () =>
          {
              GameObject.Destroy(heroObj);
              skillHeroNum--;
          });
        TimeCounterController.AddTimeCounter(timeCounter, true);

        Notify.Instance.Broadcast(NotifyEvents.EVENT_PlaySkillAudio);
        skillHeroNum++;
    }

    private GameObject InitHeroModel(int heroIndex, int heroID, GameObject heroModel)
    {
        if (heroID > 0)
        {
            GameObject heroObj = GameObject.Instantiate(heroModel);
            heroObj.transform.position = Direction.GetScreenVector3(Direction.HeroPosition + heroIndex);
            var hero = heroObj.GetComponentInChildren<Hero>();
            hero.Init(heroIndex);
            return heroObj;
        }
        return null;
    }

    private void InitTollgate()
    {
        // The level row is looked up by GameState.Level, which TollgateUICommand sets before
        // loading.
        LevelsCsvData nowTollgate = CsvDataCached.GetCsvLineData<LevelsCsvData>(GameState.Level);

        //关卡背景
        string path = "Textures/BG/bg" + nowTollgate.BGModelID;
        this.bg1.sprite = Resources.Load(path, typeof(Sprite)) as Sprite;
        this.bg2.sprite = Resources.Load(path, typeof(Sprite)) as Sprite;

        // BGM is 1-based, so a BGM of 1 plays AudioBMG[0].
        backgroundAudioSource.clip = AudioBMG[nowTollgate.BGM - 1];
        backgroundAudioSource.Play();

        txtTollgateName.text = "第" + nowTollgate.ID + "关 " + nowTollgate.Name;

        // Guide text is shown only on a level not yet cleared. The game then starts when the
        // player confirms, and the lambda returns true so the message box closes.
        if (PlayerData.Instance.TollgateLevel<GameState.Level)
        {
            if (!string.IsNullOrEmpty(nowTollgate.NewerGuide))
            {
                ConfirmWinController.Show(nowTollgate.NewerGuide, () =>
                {
                    StartGame();
                    return true;
                });
            }
            else {
                StartGame();
            }
        }
        else
        {
            StartGame();
        }

    }

    /// <summary>
    /// One button per skill row in the CSV. A skill is usable only once its UnlockTollgateID is at
    /// or below the highest cleared level. With TollgateLevel 2, a skill that unlocks at 3 shows
    /// "Lock" and cannot be pressed.
    /// </summary>
    private void InitSkillButtons()
    {
        var tollgateSkillCsv = CsvDataCached.GetCsvFileDatas<SkillCsvData>();
        var skillCsv = tollgateSkillCsv.Values.ToList();

        foreach (var skillCsvData in skillCsv)
        {
            var buttonObj = GameObject.Instantiate(skillButtonModel);
            buttonObj.transform.SetParent(skillButtonModelParent.transform, false);

            string path = "Textures/Icon/skill" + skillCsvData.IconID;
            buttonObj.GetComponent<Image>().sprite = Resources.Load(path, typeof(Sprite)) as Sprite;

            Text txtCost = buttonObj.GetComponentInChildren<Text>();
            Button button = buttonObj.GetComponent<Button>();
            if (skillCsvData.UnlockTollgateID <= PlayerData.Instance.TollgateLevel)
            {
                button.onClick.AddListener(() => { UseSkill(skillCsvData.ID); });
                txtCost.text = "-" + skillCsvData.CostGold + "G";
            }
            else
            {
                button.interactable = false;
                txtCost.text = "Lock";
            }
        }
    }

    private void StartGame()
    {
        GameState.IsPause = false;
    }
}
