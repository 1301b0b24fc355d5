/*
 * Covers rolling and scoring by driving the game through Game's start and taps, then reading the
 * scene, the saved PlayerPrefs and the log. Each test starts a fresh run on a new prefs file and
 * taps the setup button before rolling. Time passes only through PlayerLoop.Run, whose fixed
 * 0.02-second frames make the timings exact: Run(1.9f) is 95 frames. Several tests write fields of
 * Die1, Die2 or ScoreManager directly and call their methods, to force faces, bonuses and flags
 * that random rolls would only rarely produce.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Rolling and scoring: dice, points, bonuses, ads, promo, sounds, the daily count and the timer.
public class RollTests
{
    /// <summary>
    /// A first start on an empty prefs file, taken past the dice setup panel, so that Roll has dice
    /// to throw.
    /// </summary>
    static void SetUp()
    {
        Game.Start();
        Game.Tap("SetUpDiceButton");
    }

    // The value of the face that the die's turns left on top.
    static int TopFace(Component die) =>
        Enumerable.Range(0, die.transform.childCount).Select(die.transform.GetChild).OrderBy(f => f.position.y).Last().GetComponent<DieValue>().value;

    [Fact]
    public void RollThrowsBothDiceAndShowsTheFacesTheyLandOn()
    {
        SetUp();
        Assert.Null(Program.Tap("Roll"));
        // Program.Tap runs no frames, so after these 25 frames (0.5 s) the dice are still in the
        // air, and Roll must refuse the tap with its message.
        PlayerLoop.Run(0.5f);
        Assert.Equal("Roll is not interactable", Program.Tap("Roll"));
        // These taps are accepted (null), yet the test expects neither panel to open and no
        // results to show while the dice roll.
        Assert.Null(Program.Tap("OpenStoreButton"));
        Assert.Null(Program.Tap("OpenSettingPanel"));
        Assert.False(Game.Named("StorePanel").activeSelf);
        Assert.False(Game.Named("SettingsPanel").activeSelf);
        Assert.False(Game.Shown("ResultsPanel"));

        // 250 more frames (5 s) let both dice come to rest before the first reading.
        PlayerLoop.Run(5f);

        var d1 = Game.Find<Die1>();
        var d2 = Game.Find<Die2>();
        var landed = new System.Collections.Generic.HashSet<(int, int)>();
        for (int roll = 1; roll <= 5; roll++)
        {
            // Each pass checks that the side the die reports is the face physically on top, as
            // TopFace reads it from the children's heights.
            Assert.Equal(TopFace(d1), d1.sideUp);
            Assert.Equal(TopFace(d2), d2.sideUp);
            // sideUp runs 1 to 6 and the saved texts run 0 to 5, so side 3 reads
            // LocationDieSideText2; Unescape turns escape sequences in the saved text into the
            // characters that are shown.
            Assert.Equal(Regex.Unescape(PlayerPrefs.GetString("LocationDieSideText" + (d1.sideUp - 1))), d1.sideUpText.text);
            Assert.Equal(Regex.Unescape(PlayerPrefs.GetString("PositionDieSideText" + (d2.sideUp - 1))), d2.sideUpText.text);
            // Face 3 gets its own colour on each die, and every other face is black.
            Assert.Equal(d1.sideUp == 3 ? new Color(0.11f, 0.71f, 0.96f) : Color.black, d1.sideUpText.color);
            Assert.Equal(d2.sideUp == 3 ? new Color(1f, 0.04f, 0.5f) : Color.black, d2.sideUpText.color);
            Assert.NotNull(d1.locationBgImage.sprite);
            Game.AssertScaled(d2.positionImage.sprite, d2.positionImage);
            Assert.True(Game.Shown("ResultsPanel"));
            Assert.True(Game.Shown("SubPanel"));
            landed.Add((d1.sideUp, d2.sideUp));
            Game.Tap("Roll");
        }
        // More than one distinct pair over five rolls shows that the results vary rather than
        // repeat.
        Assert.True(landed.Count > 1);
    }

    [Fact]
    public void FacesAreRedrawnFromTheUnlockedItemsHoldingTheBonusFaceUntilItPays()
    {
        SetUp();
        var d1 = Game.Find<Die1>();
        // Range(2, 4) gives slots 2, 3, 4 and 5; with the bonus flag still at 1, SetUpDie must
        // leave their texts as they were.
        var held = Enumerable.Range(2, 4).Select(i => PlayerPrefs.GetString("LocationDieSideText" + i)).ToArray();
        Assert.Equal(1, d1.locationBonusSet);

        d1.SetUpDie();
        Assert.Equal(held, Enumerable.Range(2, 4).Select(i => PlayerPrefs.GetString("LocationDieSideText" + i)));

        // Die1.SetUpDie sets the bonus at slot 2 and then skips a later pick that matches the old
        // slot 5 name, leaving that slot's text; with no old name every slot is drawn.
        PlayerPrefs.SetString("ResultsDisplayLocationName5", "");
        // With the bonus flag cleared and the old slot 5 name empty, the six side texts must be
        // exactly the six unlocked faces; both lists are sorted, so only their contents are
        // compared.
        d1.locationBonusSet = 0;
        d1.SetUpDie();
        var all = Enumerable.Range(0, 6).Select(i => PlayerPrefs.GetString("LocationDieSideText" + i));
        Assert.Equal(Game.Unlocked("Location").Select(item => item.face).OrderBy(f => f), all.OrderBy(f => f));

        // A pick that matches the old slot 5 name leaves its slot as it was, picture included.
        var d2 = Game.Find<Die2>();
        // Each die is redrawn 30 times so that random picks hit the skipped slot. After every
        // draw, the private imageSide fields, read by reflection, must hold the sprite whose name
        // was saved for that slot.
        foreach (var (die, kind, setUpDie) in new (Component, string, Action)[] { (d1, "Location", d1.SetUpDie), (d2, "Position", d2.SetUpDie) })
        {
            for (int n = 0; n < 30; n++)
            {
                setUpDie();
                for (int i = 0; i < 6; i++)
                {
                    var sprite = (Sprite)die.GetType().GetField("imageSide" + i, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(die);
                    Assert.Equal(PlayerPrefs.GetString("ResultsDisplay" + kind + "Name" + i), sprite.name);
                }
            }
        }
    }

    [Fact]
    public void ARollScoresOnceFromItsFacesWithBonusesForFaceThree()
    {
        SetUp();
        var sm = Game.Find<ScoreManager>();
        var d1 = Game.Find<Die1>();
        var d2 = Game.Find<Die2>();
        Game.Tap("Roll");
        // The scoring rule as the test states it: two 3s pay 15, one 3 pays 3, and anything else
        // pays 1. For example, sides 3 and 5 leave Score at 3 after the first roll.
        float points = d1.sideUp == 3 && d2.sideUp == 3 ? 15 : d1.sideUp == 3 || d2.sideUp == 3 ? 3 : 1;
        Assert.Equal(points, sm.Score);
        Assert.Equal(points, PlayerPrefs.GetFloat("Score"));
        Assert.Equal(points.ToString(), Game.TextOf("Score"));

        // As DiceManager pays a settled roll: once, whatever the faces.
        foreach (var (side1, side2, bonus, sound) in new[] { (3, 3, 15, "big bonus"), (3, 1, 3, "small bonus"), (2, 3, 3, "small bonus"), (1, 2, 1, null) })
        {
            var before = sm.Score;
            // Setting both bonus flags and clearing hasAwarded makes the forced faces count as a
            // fresh roll; the second AddToScore call must add nothing.
            d1.locationBonusSet = d2.positionBonusSet = 1;
            (d1.sideUp, d2.sideUp, sm.hasAwarded) = (side1, side2, false);
            Game.Log.Clear();
            sm.AddToScore();
            sm.AddToScore();
            Assert.Equal(bonus > 1, Game.Shown("BonusPanel"));
            // 200 frames (4 s) let the bonus panel close and its text return to "0" before the
            // checks.
            PlayerLoop.Run(4f);
            Assert.Equal(before + bonus, sm.Score);
            Assert.Equal(before + bonus, PlayerPrefs.GetFloat("Score"));
            // A bonus on face 3 is used up, so that die's flag drops to 0, while a die that showed
            // another face keeps 1.
            Assert.Equal(side1 == 3 ? 0 : 1, d1.locationBonusSet);
            Assert.Equal(side2 == 3 ? 0 : 1, d2.positionBonusSet);
            Assert.Equal(sound != null, Game.Log.Contains("AudioSource Effects plays " + sound));
            Assert.False(Game.Shown("BonusPanel"));
            Assert.Equal("0", sm.bonusScoretext.text);
        }

        var saved = PlayerPrefs.GetFloat("Score");
        // CrushScore must show 2000 more points on screen without saving them.
        sm.CrushScore();
        Assert.Equal((saved + 2000).ToString("0"), Game.TextOf("Score"));
        Assert.Equal(saved, PlayerPrefs.GetFloat("Score"));

        sm.everythingUnlocked = 1;
        sm.hasAwarded = false;
        // With everythingUnlocked at 1, AddToScore must add nothing, so the score stays at the
        // 2000 points that CrushScore added.
        sm.AddToScore();
        Assert.Equal(saved + 2000, sm.Score);
    }

    [Fact]
    public void EachSettledRollShowsTheBannerAndEverySeventhTheInterstitial()
    {
        SetUp();
        for (int roll = 1; roll <= 14; roll++)
        {
            Game.Log.Clear();
            Game.Tap("Roll");
            Assert.Contains("Admob shows banner defaultBanner", Game.Log);
            // roll % 7 == 0 holds only on rolls 7 and 14, so the interstitial must appear exactly
            // twice in fourteen rolls.
            Assert.Equal(roll % 7 == 0, Game.Log.Contains("Admob shows the interstitial"));
        }
        // After the fourteenth roll the next interstitial has already been loaded.
        Assert.True(admob.Admob.Instance().isInterstitialReady());
        Game.Tap("DestroyBanner");
        Assert.Contains("Admob removes banner defaultBanner", Game.Log);
    }

    [Fact]
    public void WithAdsRemovedTheNextStartSetsUpAndShowsNoAds()
    {
        var prefs = Game.Start();
        Game.Tap("SetUpDiceButton");
        // The purchasing module declines every purchase until this flag is set, so the remove-ads
        // purchase below goes through.
        UnityEngine.Purchasing.StandardPurchasingModule.Instance().approvePurchases = true;
        Game.Tap("OpenStoreButton");
        Game.Tap("BuyRemoveAds");

        // Game.Start clears the ad plugin, so any Admob line after this comes from the new run.
        // Seven rolls would reach an interstitial if ads were still on.
        Game.Start(prefs);
        for (int roll = 1; roll <= 7; roll++) Game.Tap("Roll");
        Game.Tap("OpenStoreButton");

        Assert.DoesNotContain(Game.Log, line => line.StartsWith("Admob"));
        Assert.False(admob.Admob.Instance().isInterstitialReady());
        Assert.False(Game.Named("BuyRemoveAds").activeSelf);
    }

    [Fact]
    public void ThePromoShowsOnEveryTenthScoredRoll()
    {
        SetUp();
        for (int roll = 1; roll <= 10; roll++)
        {
            Game.Tap("Roll");
            // Only the tenth roll may show the promo panel.
            Assert.Equal(roll == 10, Game.Shown("PromoPanel"));
        }
        Game.Tap("PromoPanelClose");
        Assert.False(Game.Shown("PromoPanel"));
    }

    [Fact]
    public void RollClicksAndEachDieLandsAudiblyTwoSecondsLaterOnce()
    {
        Game.Start();
        Assert.Contains("AudioSource Music plays music", Game.Log);
        Game.Tap("SetUpDiceButton");
        Game.Log.Clear();

        // Program.Tap runs no frames, so the log holds only what the tap itself played: the roll
        // sound.
        Assert.Null(Program.Tap("Roll"));
        Assert.Equal(new[] { "AudioSource Effects plays roll" }, Game.Log.Where(line => line.StartsWith("AudioSource")));
        // After 95 frames (1.9 s) no die has landed audibly. After 200 more frames, exactly two
        // landing sounds, one per die, must have played.
        PlayerLoop.Run(1.9f);
        Assert.DoesNotContain("AudioSource Effects plays landing", Game.Log);
        PlayerLoop.Run(4f);
        Assert.Equal(2, Game.Log.Count(line => line == "AudioSource Effects plays landing"));
    }

    [Fact]
    public void RollsAreCountedForTheDayAndANewDaySendsAndResetsThem()
    {
        var prefs = Game.Start();
        // A first start sends the daily event with zero counts.
        Assert.Contains("Analytics.CustomEvent customTest {dailyRollCount: 0, dailyTotalScore: 0}", Game.Log);
        Game.Tap("SetUpDiceButton");
        Game.Tap("Roll");
        Game.Tap("Roll");
        // A restart on the same day sends nothing and keeps counting, so two rolls before it and
        // one after make 3.
        Game.Start(prefs);
        Assert.DoesNotContain(Game.Log, line => line.StartsWith("Analytics.CustomEvent"));
        Game.Tap("Roll");
        Assert.Equal(3, PlayerPrefs.GetInt("DailyRollCount"));

        // DateTime.Now.Day % 28 + 1 never equals today's day: day 5 gives 6, day 28 gives 1 and
        // day 31 gives 4. The next start therefore sees a new day.
        PlayerPrefs.SetInt(DayChange.key_LastNotificationDay, DateTime.Now.Day % 28 + 1);
        Game.Start(prefs);

        Assert.Contains("Analytics.CustomEvent customTest {dailyRollCount: 3, dailyTotalScore: 3}", Game.Log);
        Assert.Equal(0, PlayerPrefs.GetInt("DailyRollCount"));
        Assert.Equal(0, PlayerPrefs.GetInt("DailyTotalScore"));
    }

    [Fact]
    public void TheTimerCountsDownOnScreenAndARollRestartsItAtThirtyToNinetySeconds()
    {
        SetUp();
        var tm = Game.Find<TimeManager>();
        // 100 frames (2 s) take 10 down to 8 within one decimal, shown as whole seconds. Nine more
        // seconds pass zero, which the screen shows as "0".
        tm.timer = 10f;
        PlayerLoop.Run(2f);
        Assert.Equal(8f, tm.timer, 1);
        Assert.Equal("8", Game.TextOf("Timer"));
        PlayerLoop.Run(9f);
        Assert.Equal("0", Game.TextOf("Timer"));

        // One roll and 55 frames (1.1 s) later, the timer must have been set again to somewhere
        // between 29.8 and 90.
        Assert.Null(Program.Tap("Roll"));
        PlayerLoop.Run(1.1f);
        Assert.InRange(tm.timer, 29.8f, 90f);
    }
}
