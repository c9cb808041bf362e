/*
 * Boot clears the engine, registers the scene builders, builds the dialogs and asks for the Menu
 * scene, then runs two frames. The first frame runs the dialogs' Start and ends with the load; the
 * second runs the menu's Start. Run parses one input line and hands it to Look, Click, Drag or
 * Wait. Those read Engine.Objects, active ones only, in creation order, and time moves only
 * through Wait's fixed frames.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host's part, which Unity plays for the real game: starts the engine with the game's scenes,
/// runs frames of 0.02 s, and takes the commands look, click NAME, wait SECONDS and drag NAME X Y.
/// </summary>
public static class Host
{
    public const float FrameTime = 0.02f;

    public static void Boot()
    {
        Engine.Reset();
        Scenes.Register();
        Scenes.Dialogs();
        SceneManager.LoadScene(SceneType.Menu.ToString());
        Wait(2 * FrameTime);
    }

    public static string Run(string line)
    {
        // Splits at the first space only: "drag Hero1 -3 1.5" gives "drag" and "Hero1 -3 1.5",
        // which drag splits again into three words; a doubled space yields an empty word, so the
        // drag count check fails.
        string[] parts = line.Trim().Split(new[] { ' ' }, 2);
        float seconds, x, y;
        string[] drag = parts.Length == 2 ? parts[1].Split(' ') : new string[0];
        if (parts[0] == "look") return Look();
        if (parts[0] == "click" && parts.Length == 2) return Click(parts[1]);
        // Numbers parse in the invariant culture, so "1.5" means one and a half whatever the
        // machine's locale.
        if (parts[0] == "drag" && drag.Length == 3 && float.TryParse(drag[1], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
            && float.TryParse(drag[2], NumberStyles.Float, CultureInfo.InvariantCulture, out y))
        {
            return Drag(drag[0], x, y);
        }
        if (parts[0] == "wait" && parts.Length == 2 && float.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
        {
            Wait(seconds);
            return string.Empty;
        }
        // A blank line prints nothing; any other unmatched line, a known command with bad
        // arguments included, prints the usage.
        return parts[0] == string.Empty ? string.Empty : "commands: look, click NAME, wait SECONDS, drag NAME X Y\n";
    }

    /// <summary>The scene's name, its texts (a fighter's named after it), its buttons and where each fighter stands.</summary>
    public static string Look()
    {
        StringBuilder sb = new StringBuilder("scene: " + Engine.SceneName + "\n");
        foreach (GameObject o in Engine.Objects.Where(o => o.activeInHierarchy))
        {
            Text text = o.GetComponent<Text>();
            FightEntity fighter = o.GetComponent<FightEntity>();
            if (fighter != null)
            {
                sb.Append(fighter.tag + "[" + fighter.Name + "] at " + Number(o.transform.position.x) + ", " + Number(o.transform.position.y) + "\n");
            }
            Button button = o.GetComponent<Button>();
            Button parentButton = o.transform.parent == null ? null : o.transform.parent.GetComponent<Button>();
            // A text counts as a button's label only when it is the first Text found on that
            // button or below it; other texts under the button are listed on their own.
            bool isLabel = parentButton != null && parentButton.GetComponentInChildren<Text>() == text;
            if (text != null && !isLabel && text.text != string.Empty)
            {
                sb.Append("text " + Whose(o) + ": " + text.text.Replace("\n", " ") + "\n");
            }
            if (button != null)
            {
                sb.Append("button " + o.name + " [" + Label(button) + "]" + (Clickable(button) ? string.Empty : " (can't click)") + "\n");
            }
        }
        return sb.ToString();
    }

    /// <summary>Clicks the active button whose object name or label is the given one.</summary>
    public static string Click(string name)
    {
        // The first active match in creation order wins, by object name or by label, so a name
        // used twice reaches the earliest object.
        Button button = Engine.Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Button>())
            .FirstOrDefault(b => b != null && (b.gameObject.name == name || Label(b) == name));
        if (button == null) return "no button " + name + "\n";
        if (!Clickable(button)) return name + " can't be clicked\n";
        // Listeners run at once, without a frame, so a scene they ask for is built only after the
        // next wait.
        button.onClick.Invoke();
        return string.Empty;
    }

    /// <summary>Presses mouse button 0 on the named fighter, moves the mouse to the world point, and releases after 0.1 s.</summary>
    public static string Drag(string name, float x, float y)
    {
        FightEntity fighter = Engine.Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<FightEntity>())
            .FirstOrDefault(f => f != null && f.Name == name);
        if (fighter == null) return "no fighter " + name + "\n";
        // The next frame sees a fresh press and sends OnMouseDown to the first collider holding
        // this point; the fighter's z is kept so the target converts at its depth.
        Input.mousePosition = Camera.main.WorldToScreenPoint(fighter.transform.position);
        Input.mouseButtons[0] = true;
        Wait(FrameTime);
        Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(x, y, fighter.transform.position.z));
        Wait(0.1f);
        Input.mouseButtons[0] = false;
        Wait(FrameTime);
        return string.Empty;
    }

    public static void Wait(float seconds)
    {
        // Frame count is seconds / 0.02 rounded: 0.1 gives 5 frames, 2 * FrameTime gives 2, zero
        // or negative gives none; a quit stops early.
        for (int i = 0; i < Math.Round(seconds / FrameTime) && !Engine.QuitRequested; i++)
        {
            Engine.Frame(FrameTime);
        }
    }

    static string Number(float value)
    {
        // Up to two decimals, trailing zeros dropped: -6 prints "-6", 1.234 prints "1.23".
        return value.ToString("0.##", CultureInfo.InvariantCulture);
    }

    static bool Clickable(Button button)
    {
        return button.interactable && button.enabled;
    }

    static string Label(Button button)
    {
        Text label = button.GetComponentInChildren<Text>();
        return label == null ? string.Empty : label.text;
    }

    static string Whose(GameObject o)
    {
        string path = o.name;
        Transform t = o.transform;
        for (; t.parent != null; t = t.parent)
        {
            path = t.parent.gameObject.name + "/" + path;
        }
        FightEntity fighter = t.GetComponent<FightEntity>();
        // The loop leaves t at the root; under a fighter, the root's name is replaced by tag and
        // Name, so "Hero(Clone)/HP" becomes "Hero[NAME]/HP".
        return fighter == null ? path : fighter.tag + "[" + fighter.Name + "]" + path.Substring(path.IndexOf('/'));
    }
}
