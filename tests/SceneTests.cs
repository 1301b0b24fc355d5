/*
 * Checks what a start of the game does: the first start with its setup panel, a later start on
 * saved values, the reset button, scene reloading and quitting. Game.Start(prefs) reuses the file
 * that an earlier start returned, which imitates a new process on the same saved PlayerPrefs.
 * Timings rest on the player loop's fixed 0.02-second frames.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The start: setup, a later start, reset and scene loading.
public class SceneTests
{
    [Fact]
    public void FirstStartUnlocksSixOfEachAndDrawsTheDiceFromThemASecondLater()
    {
        Game.Start();
        Assert.True(Game.Shown("DiceSetUpPanel"));

        // Program.Tap runs no frames, so the second before the faces are drawn starts at this tap.
        Assert.Null(Program.Tap("SetUpDiceButton"));
        Assert.False(Game.Shown("DiceSetUpPanel"));
        // After 45 frames (0.9 s) the location faces are still empty; 10 more frames pass the
        // one-second mark at which they are drawn.
        PlayerLoop.Run(0.9f);
        Assert.All(Game.Faces("LocationSide"), face => Assert.Null(face));
        PlayerLoop.Run(0.2f);

        foreach (var (kind, side) in new[] { ("Location", "LocationSide"), ("Position", "PositionSide") })
        {
            var unlocked = Game.Unlocked(kind);
            Assert.Equal(6, unlocked.Length);
            // Every face must come from the six unlocked items, and the bonus slot 2 name must be
            // one of them as well.
            Assert.All(Game.Faces(side), face => Assert.Contains(unlocked, item => item.face == face));
            Assert.Contains(unlocked, item => item.name == PlayerPrefs.GetString("ResultsDisplay" + kind + "Name2"));
        }
        // The bonus labels show the names saved for slot 2.
        Assert.Equal(PlayerPrefs.GetString("ResultsDisplayLocationName2"), Game.TextOf("BonusLocation"));
        Assert.Equal(PlayerPrefs.GetString("ResultsDisplayPositionName2"), Game.TextOf("BonusPosition"));
    }

    [Fact]
    public void LaterStartSkipsSetupAndRebuildsTheDiceFromWhatWasSaved()
    {
        var prefs = Game.Start();
        Game.Tap("SetUpDiceButton");
        Game.Tap("Roll");
        var score = PlayerPrefs.GetFloat("Score");
        Assert.True(score > 0);

        // The same prefs file as a new run: the setup panel stays hidden and the dice are rebuilt
        // from the saved values.
        Game.Start(prefs);

        Assert.False(Game.Shown("DiceSetUpPanel"));
        // The dice rest through the second before their sides are drawn.
        Assert.DoesNotContain(Game.Log, line => line.StartsWith("NullReferenceException"));
        // The saved float is formatted with "0", so the screen must show the score as a whole
        // number.
        Assert.Equal(score.ToString("0"), Game.TextOf("Score"));
        Assert.All(Game.Faces("LocationSide"), face => Assert.Contains(Game.Unlocked("Location"), item => item.face == face));
        Assert.All(Game.Faces("PositionSide"), face => Assert.Contains(Game.Unlocked("Position"), item => item.face == face));
    }

    [Fact]
    public void ResetLocksEverythingAndTheNextStartShowsSetupWithAdsOn()
    {
        var prefs = Game.Start();
        Game.Tap("SetUpDiceButton");
        Game.Tap("Roll");
        UnityEngine.Purchasing.StandardPurchasingModule.Instance().approvePurchases = true;
        Game.Tap("OpenStoreButton");
        Game.Tap("BuyRemoveAds");

        Game.Tap("OpenSettingPanel");
        // The reset runs after a paid remove-ads purchase, so the checks below also show that the
        // purchase's effect is undone.
        Game.Tap("ClearPrefabs");

        Assert.Equal("0", Game.TextOf("Score"));
        Assert.Equal(0, PlayerPrefs.GetFloat("Score"));
        Assert.Empty(Game.Unlocked("Location"));
        Assert.Empty(Game.Unlocked("Position"));

        // After the reset, the next start shows setup again, offers remove-ads again and shows the
        // banner on a roll.
        Game.Start(prefs);
        Assert.True(Game.Shown("DiceSetUpPanel"));
        Assert.True(Game.Named("BuyRemoveAds").activeSelf);
        Game.Tap("SetUpDiceButton");
        Game.Tap("Roll");
        Assert.Contains("Admob shows banner defaultBanner", Game.Log);
    }

    [Fact]
    public void LoadLevelReloadsTheSceneKeepingProgressRefusesUnknownNamesAndEscapeQuits()
    {
        Game.Start();
        Game.Tap("SetUpDiceButton");
        Game.Tap("Roll");
        var before = Game.Find<ScoreManager>();
        var score = before.ScoreText.text;

        Game.Tap("OpenSettingPanel");
        Game.Tap("LoadLevel");

        // The old ScoreManager must test false, as a destroyed Unity object does, so the reload
        // replaced the scene while the score text carried over.
        Assert.False(before);
        var after = Game.Find<ScoreManager>();
        Assert.Equal(score, after.ScoreText.text);
        Assert.False(Game.Shown("DiceSetUpPanel"));

        // The scene manager logs an error for an unregistered name and leaves the current scene,
        // and its ScoreManager, in place.
        Game.Find<LevelManager>().LoadLevel("Nowhere");
        Assert.Contains("Scene 'Nowhere' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.", Game.Log);
        Assert.Same(after, Game.Find<ScoreManager>());

        bool quit = false;
        Action quits = () => quit = true;
        Application.quitting += quits;
        // ReleaseKey takes effect in the next frame: Input.NextFrame moves the key into the up
        // set, so GetKeyUp("escape") is true during that one frame's updates.
        Input.ReleaseKey("escape");
        PlayerLoop.Frame();
        Application.quitting -= quits;
        Assert.True(quit);
    }
}
