/*
 * A persistent "loading" overlay reached through static Show and Hide, which do nothing when no
 * instance exists. While shown, Update rebuilds the text every 0.5 seconds with count extra dots.
 * count goes 1, 2, 3 and then wraps to 0, so the dot cycle repeats as 1, 2, 3, 0. After more than
 * 10 seconds in total it shows a timeout message in ConfirmWinController and hides itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingTipController : MonoBehaviour
{
    public Text msg;
    float timeCount = 0f;
    float totalTimeCount = 0f;
    bool isShow = false;
    int count = 1;
    float animTime = 0.5f;
    static LoadingTipController me = null;

    public static void Show()
    {
        if (me != null)
        {
            me.ShowMe();
        }
    }

    public static void Hide()
    {
        if (me != null)
        {
            me.HideMe();
        }
    }


    public void ShowMe()
    {
        me.gameObject.SetActive(true);
        // Resetting the counters makes every Show start a fresh animation and a fresh 10-second
        // timeout.
        count = 1;
        timeCount = 0;
        totalTimeCount = 0;
        animTime = 0.5f;
        msg.text = "正在加载...";
        isShow = true;
    }
    public void HideMe()
    {
        me.gameObject.SetActive(false);
        isShow = false;
    }

    void Start()
    {
        me = this;
        me.HideMe();
        DontDestroyOnLoad(this.gameObject);
    }

    private void Update()
    {
        if (isShow)
        {
            timeCount += Time.deltaTime;
            totalTimeCount += Time.deltaTime;
            if (totalTimeCount > 10)
            {
                ConfirmWinController.Show("操作超时！");
                HideMe();
            }
            if (timeCount >= animTime)
            {
                timeCount = 0;
                msg.text = "正在加载...";
                for (int i = 0; i < count; i++)
                {
                    msg.text += ".";
                }
                count++;
                if (count > 3)
                {
                    count = 0;
                }
            }
        }
    }
}
