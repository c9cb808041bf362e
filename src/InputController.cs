/*
 * A single persistent text-input dialog reached through static calls. Show stores the placeholder
 * and the confirm callback and needs an instance whose Start has run. Confirm hands the dialog's
 * object and the typed text to the callback without hiding anything, so closing the dialog is left
 * to the callback or to Hide. Hide does nothing when no instance exists.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class InputController :MonoBehaviour{
    public Text Placeholder;
    public Text content;

    private Action<GameObject, string> confirmCallback;

    private static InputController me = null;

    public static void Show(string Placeholder, Action<GameObject, string> confirmCallback)
    {
        me.ShowMe(Placeholder, confirmCallback);
    }
    public static void Hide()
    {
        if (me != null)
        {
            me.HideMe();
        }
    }

    private void Start()
    {
        me = this;
        me.HideMe();
        DontDestroyOnLoad(this.gameObject);
    }
    
    private void ShowMe(string Placeholder, Action<GameObject, string> confirmCallback)
    {
        this.confirmCallback = confirmCallback;
        me.gameObject.SetActive(true);
        this.Placeholder.text = Placeholder;
    }

    private void HideMe()
    {
        me.gameObject.SetActive(false);
    }

    public void Confirm()
    {
        confirmCallback(me.gameObject, content.text);
    }

    public void Cancel()
    {
        HideMe();
    }
}
