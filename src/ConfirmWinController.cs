/*
 * A single persistent message box with two panels: one with a single button, and one with confirm
 * and cancel buttons. Each static call goes through the instance stored in me. That instance is
 * set in Start, so a scene must hold an instance whose Start has run before any static call.
 * Optional callbacks are stored on show and consumed by the Confirm and Cancel button handlers.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


public class ConfirmWinController : MonoBehaviour
{
    public Text txtSingleMsg;
    public Text txtChooseMsg;
    public GameObject SinglePanel;
    public GameObject ChoosePanel;

    private Func<bool> confirmCallback;
    private Action cancelCallback;

    /// <summary>
    /// Set in Start and kept across scene loads by DontDestroyOnLoad.
    /// </summary>
    private static ConfirmWinController me = null;

    public static void Show(string msg = "")
    {
        me.ShowMe(msg);
    }

    public static void Show(string msg, Func<bool> confirmCallback)
    {
        me.ShowMe(msg, confirmCallback);
    }

    public static void ShowChooseWin(string msg = "")
    {
        me.ShowMeChooseWin(msg);
    }

    public static void ShowChooseWin(string msg, Func<bool> confirmCallback, Action cancelCallback = null)
    {
        me.ShowMeChooseWin(msg, confirmCallback, cancelCallback);
    }

    public static void Hide()
    {
        me.HideMe();
    }

    private void Start()
    {
        // The window starts hidden and is shown only through the static Show methods.
        me = this;
        me.HideMe();
        DontDestroyOnLoad(this.gameObject);
    }

    private void ShowMe(string msg)
    {
        SinglePanel.SetActive(true);
        ChoosePanel.SetActive(false);
        me.gameObject.SetActive(true);
        txtSingleMsg.text = msg;
    }

    private void ShowMe(string msg, Func<bool> confirmCallback, Action cancelCallback = null)
    {
        SinglePanel.SetActive(true);
        ChoosePanel.SetActive(false);
        this.confirmCallback = confirmCallback;
        this.cancelCallback = cancelCallback;
        me.gameObject.SetActive(true);
        txtSingleMsg.text = msg;
    }

    private void ShowMeChooseWin(string msg)
    {
        // Reuses the single-panel setup and then swaps the panels, so the choice panel is what
        // stays visible.
        ShowMe(msg);
        txtChooseMsg.text = msg;
        SinglePanel.SetActive(false);
        ChoosePanel.SetActive(true);
    }

    private void ShowMeChooseWin(string msg, Func<bool> confirmCallback, Action cancelCallback = null)
    {
        ShowMe(msg, confirmCallback, cancelCallback);
        txtChooseMsg.text = msg;
        SinglePanel.SetActive(false);
        ChoosePanel.SetActive(true);
    }


    private void HideMe()
    {
        me.gameObject.SetActive(false);
    }

    /// <summary>
    /// The window closes only when the callback returns true. The callback is cleared either way,
    /// so if it returned false, the next press takes the else branch and just hides the window.
    /// </summary>
    public void Confirm()
    {
        if (confirmCallback != null)
        {
            if (confirmCallback())
            {
                HideMe();
                cancelCallback = null;
            }
            confirmCallback = null;
        }
        else
        {
            me.gameObject.SetActive(false);
            cancelCallback = null;
        }
    }

    /// <summary>
    /// The cancel callback runs before hiding. Both panels are turned off and both callbacks
    /// cleared, so the next Show starts fresh.
    /// </summary>
    public void Cancel()
    {
        if (cancelCallback != null)
        {
            cancelCallback();
        }
        HideMe();
        SinglePanel.SetActive(false);
        ChoosePanel.SetActive(false);
        confirmCallback = null;
        cancelCallback = null;
    }
}
