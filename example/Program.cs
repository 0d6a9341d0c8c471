// The start: does the engine's part. It registers the scenes, loads "Boot", then runs one frame
// for each line of standard input (see README.md for the items a line may hold).
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Kept across input lines, so a line with no mouse item reuses the last position; it is the
    /// zero vector until the first mouse item.
    /// </summary>
    static Vector3 mouse;

    public static void Main()
    {
        Scenes.Register();
        Host.LoadScene("Boot");
        string line;
        // The quit flag is tested before reading, so once the game asks to quit, no further line
        // is taken from input.
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
        {
            Run(line);
        }
    }

    // Runs the frames of one input line.
    public static void Run(string line)
    {
        // Rebuilt for every line, so a key not named on this line counts as released.
        var held = new List<string>();
        var axes = new Dictionary<string, float>();
        var actions = new List<string>();
        bool screen = false;
        int frames = 1;
        foreach (string item in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
        {
            // Underscores become spaces so names with spaces fit in one item. For example, "W *3
            // Horizontal=0.5 click=Play_Button" holds W, sets the Horizontal axis to 0.5, queues
            // "click=Play Button" and runs 3 frames.
            string[] parts = item.Replace('_', ' ').Split('=');
            if (item == "screen")
                screen = true;
            else if (item.StartsWith("*"))
                frames = int.Parse(item.Substring(1));
            else if (parts[0] == "mouse")
            {
                // A mouse item is "mouse=x,y" in screen pixels, and z is always 0.
                string[] xy = parts[1].Split(',');
                mouse = new Vector3(Number(xy[0]), Number(xy[1]), 0f);
            }
            else if (parts[0] == "click" || parts[0] == "set")
                actions.Add(item.Replace('_', ' '));
            else if (parts.Length == 2)
                axes[parts[0]] = Number(parts[1]);
            else
                held.Add(parts[0]);
        }
        // Stops early if a frame asks to quit, so the remaining frames of the line are skipped.
        for (int i = 0; i < frames && !Host.QuitRequested; i++)
        {
            // The same held set, axes and mouse are given to every frame of the line.
            Input.Set(held, axes, mouse);
            // The queued clicks and sets are passed only with the first frame; later frames pass
            // null.
            Host.Frame(i == 0 ? () => actions.ForEach(Act) : null);
        }
        // Printed once, after all frames of the line have run.
        if (screen)
            Console.Write(Screen());
    }

    /// <summary>
    /// Parses with the invariant culture, so "0.5" always uses a dot. Text that is not a number
    /// throws.
    /// </summary>
    static float Number(string text)
    {
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    // Presses a button, or sets a slider, toggle or dropdown, on the active object named.
    static void Act(string action)
    {
        // The action is "click=Name" or "set=Name=value", so parts[1] is the object's name and
        // parts[2] the value.
        string[] parts = action.Split('=');
        GameObject target = GameObject.Find(parts[1]);
        if (target == null)
        {
            Console.WriteLine("no active object " + parts[1]);
            return;
        }
        // A set goes to the first of Slider, Toggle and Dropdown the object has. A toggle is on
        // only for the exact text "true".
        if (parts[0] == "click")
            target.GetComponent<Button>().onClick.Invoke();
        else if (target.GetComponent<Slider>() != null)
            target.GetComponent<Slider>().value = Number(parts[2]);
        else if (target.GetComponent<Toggle>() != null)
            target.GetComponent<Toggle>().isOn = parts[2] == "true";
        else
            target.GetComponent<Dropdown>().value = int.Parse(parts[2]);
    }

    // What the screen shows: the scene, time and cursor, the UI, the GUI and the characters.
    public static string Screen()
    {
        var text = new System.Text.StringBuilder();
        text.AppendLine("scene " + Host.ActiveScene + ", time scale " + Time.timeScale + ", cursor " + (Cursor.visible ? "shown" : "hidden"));
        // Each active object appears at most once, with the first component Shown recognises.
        foreach (GameObject go in Host.ActiveObjects())
        {
            string shown = Shown(go);
            if (shown != null)
                text.AppendLine("  " + go.name + ": " + shown);
        }
        foreach (string drawn in Host.Drawn)
            text.AppendLine("  gui " + drawn);
        // A second pass, so the tagged characters come after the gui lines.
        foreach (GameObject go in Host.ActiveObjects())
            if (go.CompareTag("Player") || go.CompareTag("NPC"))
                text.AppendLine("  " + go.tag + " " + go.name + " at " + go.transform.position);
        return text.ToString();
    }

    static string Shown(GameObject go)
    {
        // The first match wins: an object with both Text and Button shows as text.
        if (go.GetComponent<Text>() != null)
            return "text \"" + go.GetComponent<Text>().text + "\"";
        if (go.GetComponent<Image>() != null)
            return "image fill " + go.GetComponent<Image>().fillAmount.ToString("F2", CultureInfo.InvariantCulture) + " " + go.GetComponent<Image>().color;
        if (go.GetComponent<RawImage>() != null)
            return "overlay " + go.GetComponent<RawImage>().color;
        if (go.GetComponent<Button>() != null)
            return "button";
        if (go.GetComponent<Slider>() != null)
            return "slider " + go.GetComponent<Slider>().value.ToString(CultureInfo.InvariantCulture);
        if (go.GetComponent<Toggle>() != null)
            return "toggle " + go.GetComponent<Toggle>().isOn;
        if (go.GetComponent<Dropdown>() != null)
        {
            Dropdown d = go.GetComponent<Dropdown>();
            // The option text appears only when the value indexes an existing option. With value 2
            // and two options, the line is just "dropdown 2".
            return "dropdown " + d.value + (d.options.Count > d.value ? " \"" + d.options[d.value].text + "\"" : "");
        }
        return null;
    }
}
