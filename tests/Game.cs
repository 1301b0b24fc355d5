using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// The engine stand-in is one world per process: tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Runs the game as the start does: its scene, its frames, and taps by button name.
static class Game
{
    public static readonly List<string> Log = new List<string>();

    static Game()
    {
        Application.logMessageReceived += (line, stackTrace, type) => Log.Add(line);
        SceneManager.scenes[GameScene.Name] = GameScene.Build;
    }

    // A new run of the program on the values saved in that file; no file is a first start.
    public static string Start(string prefs = null)
    {
        // What a new process starts without: the purchasing connection, the ad plugin's state and
        // a test's approval of purchases.
        foreach (var (type, field) in new[] { (typeof(IAPManager), "m_StoreController"), (typeof(IAPManager), "m_StoreExtensionProvider"), (typeof(admob.Admob), "instance") })
        {
            type.GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }
        StandardPurchasingModule.Instance().approvePurchases = false;
        PlayerPrefs.FilePath = prefs ??= Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
        Log.Clear();
        SceneManager.LoadScene(GameScene.Name);
        PlayerLoop.Run(Program.SecondsPerCommand);
        return prefs;
    }

    // A tap that the screen takes, and the game time that follows it.
    public static void Tap(string command)
    {
        Assert.Null(Program.Tap(command));
        PlayerLoop.Run(Program.SecondsPerCommand);
    }

    public static T Find<T>() where T : Component => Object.FindObjectsOfType<T>(true).Single();

    public static GameObject Named(string name) => Object.FindObjectsOfType<Transform>(true).Single(t => t.name == name).gameObject;

    public static bool Shown(string name) => Named(name).activeInHierarchy;

    public static string TextOf(string name) => Named(name).GetComponent<Text>().text;

    public static string[] Faces(string side) => Enumerable.Range(1, 6).Select(n => Named(side + n).GetComponent<TextMesh>().text).ToArray();

    // The saved unlocked items of a kind ("Location" or "Position"): each one's name and the text
    // that a die's face shows for it.
    public static (string name, string face)[] Unlocked(string kind)
    {
        var ssl = Find<ShopScrollList>();
        var items = kind == "Location" ? ssl.locationList.Select(l => (l.itemName, l.diceDisplayName)) : ssl.positionList.Select(p => (p.itemName, p.diceDisplayName));
        return items.Where((item, i) => PlayerPrefs.GetInt(kind + "Unlocked" + i) == 1).ToArray();
    }

    // The scale that a picture of that shape is given: its longer side fills the frame.
    public static void AssertScaled(Sprite sprite, Image image)
    {
        float w = sprite.bounds.size.x, h = sprite.bounds.size.y;
        Assert.Same(sprite, image.sprite);
        Assert.Equal(h > w ? w / h * 0.75f : 1f, image.transform.localScale.x, 3);
        Assert.Equal(h > w ? 1f : h / w * 1.5f, image.transform.localScale.y, 3);
    }
}
