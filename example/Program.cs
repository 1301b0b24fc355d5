// The start: does the host's part that the engine plays on a device. It registers and loads the
// game's scene, runs its frames, takes a typed button name as the player's tap, and prints the
// screen as text after each command.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
    // Game time run after each command: enough for what a tap sets going to finish.
    public const float SecondsPerCommand = 6f;

    public static void Main()
    {
        bool quit = false;
        var heard = new List<string>();
        Application.quitting += () => quit = true;
        Application.logMessageReceived += (line, stackTrace, type) =>
        {
            if (line.StartsWith("AudioSource") || line.StartsWith("Admob")) heard.Add(line);
        };
        SceneManager.scenes[GameScene.Name] = GameScene.Build;
        SceneManager.LoadScene(GameScene.Name);
        for (string command = ""; command != null && !quit; command = Console.ReadLine()?.Trim())
        {
            if (command == "escape") Input.ReleaseKey("escape");
            else if (command != "") Console.WriteLine(Tap(command) ?? "> " + command);
            PlayerLoop.Run(SecondsPerCommand);
            foreach (var root in Object.FindObjectsOfType<Transform>().Where(t => t.parent == null)) Print(root, 0);
            heard.ForEach(line => Console.WriteLine("  ~ " + line));
            heard.Clear();
            Console.WriteLine();
        }
    }

    // Clicks the button of that name ("Buy Sofa": the Buy button in Sofa's shop row); answers why
    // not when it can't, as a screen would.
    public static string Tap(string command)
    {
        var words = command.Split(' ', 2);
        var buttons = Object.FindObjectsOfType<Button>(true)
            .Where(b => b.name == words[0] && (words.Length == 1 || b.transform.parent?.parent?.GetComponent<ButtonDetails>()?.itemNameText.text == words[1]))
            .OrderBy(b => !b.gameObject.activeInHierarchy).ToList();
        if (buttons.Count == 0) return "no button " + command;
        if (!buttons[0].gameObject.activeInHierarchy) return command + " is hidden";
        if (!buttons[0].interactable) return command + " is not interactable";
        try
        {
            buttons[0].onClick.Invoke();
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
        return null;
    }

    // Each active object that shows something: texts, pictures, buttons and the heart.
    static void Print(Transform t, int depth)
    {
        var go = t.gameObject;
        var shown = new List<string>();
        if (go.GetComponent<Text>() is Text text) shown.Add("\"" + text.text + "\"");
        if (go.GetComponent<TextMesh>() is TextMesh face) shown.Add("\"" + face.text + "\"");
        if (go.GetComponent<Image>() is Image image && image.sprite != null) shown.Add("[" + image.sprite.name + " " + t.localScale + "]");
        if (go.GetComponent<Button>() is Button button) shown.Add(button.interactable ? "(button)" : "(button, not interactable)");
        if (go.GetComponent<Animator>() is Animator animator) shown.Add(animator.trigger);
        if (shown.Count == 0 && !Enumerable.Range(0, t.childCount).Any(i => t.GetChild(i).gameObject.activeSelf)) return;
        Console.WriteLine(new string(' ', depth * 2) + go.name + (shown.Count > 0 ? ": " + string.Join(" ", shown) : ""));
        for (int i = 0; i < t.childCount; i++)
        {
            if (t.GetChild(i).gameObject.activeSelf) Print(t.GetChild(i), depth + 1);
        }
    }
}
