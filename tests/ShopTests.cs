/*
 * Checks the store and what surrounds it: rows built from the shop lists, buying locked items with
 * points, the heart cue, in-app purchases, the settings switches, the link buttons and the
 * analytics buttons. Most tests start a fresh run with setup done, then read the scene, the saved
 * PlayerPrefs and the log. The purchasing module declines every purchase until a test sets
 * approvePurchases, so each purchase is checked both unpaid and approved.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// The shop, purchases, the heart, settings, links and the analytics buttons.
public class ShopTests
{
    /// <summary>
    /// Returns the scene's only ShopScrollList, which holds both item lists and their panels.
    /// </summary>
    static ShopScrollList SetUp()
    {
        Game.Start();
        Game.Tap("SetUpDiceButton");
        return Game.Find<ShopScrollList>();
    }

    /// <summary>
    /// Each child row's ButtonDetails in child order, so that the rows line up index by index with
    /// positionList or locationList.
    /// </summary>
    static ButtonDetails[] Rows(Transform panel) =>
        Enumerable.Range(0, panel.childCount).Select(i => panel.GetChild(i).GetComponent<ButtonDetails>()).ToArray();

    // The cheapest price among the items still locked, of either kind.
    static float CheapestLocked(ShopScrollList ssl) =>
        ssl.positionList.Where(p => p.unlocked == 0).Select(p => p.price)
            .Concat(ssl.locationList.Where(l => l.unlocked == 0).Select(l => l.price)).Min();

    [Fact]
    public void TheStoreOpensClosingSettingsAndListsEveryItemOnceInRowsThatAreReused()
    {
        var ssl = SetUp();
        Game.Tap("OpenSettingPanel");
        Game.Log.Clear();

        Game.Tap("OpenStoreButton");

        Assert.True(Game.Shown("StorePanel"));
        Assert.False(Game.Named("SettingsPanel").activeSelf);
        Assert.Contains("Admob shows banner defaultBanner", Game.Log);
        Assert.Contains("AudioSource Effects plays click", Game.Log);
        Assert.Equal(ssl.positionList.Select(p => p.itemName), Rows(ssl.positionPanel).Select(r => r.itemNameText.text));
        Assert.True(Game.Shown("PositionPanel"));
        // Right after setup, before any tab is switched, Buy shows only on the two locked items of each kind.
        Assert.Equal(ssl.positionList.Select(p => p.unlocked == 0), Rows(ssl.positionPanel).Select(r => r.buttonBundle.activeSelf));
        Assert.Equal(ssl.locationList.Select(l => l.unlocked == 0), Rows(ssl.locationPanel).Select(r => r.buttonBundle.activeSelf));
        // Setup unlocks six of each kind's eight items, so exactly two rows per panel show Buy.
        Assert.Equal(2, Rows(ssl.positionPanel).Count(r => r.buttonBundle.activeSelf));
        Assert.Equal(2, Rows(ssl.locationPanel).Count(r => r.buttonBundle.activeSelf));
        // The saved PriceBump is the lowest price among all still-locked items of both kinds.
        Assert.Equal(CheapestLocked(ssl), PlayerPrefs.GetFloat("PriceBump"));
        // The active tab carries the black tab sprite and the other tab the white one.
        Assert.Equal("black tab", ssl.positionButton.GetComponent<Image>().sprite.name);

        Game.Tap("LocationButton");
        Assert.False(Game.Shown("PositionPanel"));
        Assert.True(Game.Shown("LocationPanel"));
        Assert.Equal("black tab", ssl.locationButton.GetComponent<Image>().sprite.name);
        Assert.Equal("white tab", ssl.positionButton.GetComponent<Image>().sprite.name);
        var rows = Rows(ssl.locationPanel);
        Assert.Equal(ssl.locationList.Select(l => l.itemName), rows.Select(r => r.itemNameText.text));
        Assert.Equal(ssl.locationList.Select(l => l.price.ToString()), rows.Select(r => r.priceText.text));
        Assert.Equal(ssl.locationList.Select(l => l.unlocked == 0), rows.Select(r => r.buttonBundle.activeSelf));
        // The six unlocked locations hide their Buy bundles, and the two locked ones show them.
        Assert.Equal(6, rows.Count(r => !r.buttonBundle.activeSelf));

        Game.Tap("PositionButton");
        // Switching tabs again keeps 8 position rows, and there are only 17 ButtonDetails in the
        // scene: the sixteen rows plus one more. Rows are therefore reused, not added again on
        // each switch.
        Assert.Equal(8, ssl.positionPanel.childCount);
        Assert.Equal(16 + 1, Object.FindObjectsOfType<ButtonDetails>(true).Length);
        Game.Tap("CloseStoreButton");
        Assert.False(Game.Shown("StorePanel"));
    }

    [Fact]
    public void BuyingWithPointsUnlocksTheItemForGoodAndTheLastOneUnlocksEverything()
    {
        var ssl = SetUp();
        var sm = Game.Find<ScoreManager>();
        Game.Tap("OpenStoreButton");
        Game.Tap("LocationButton");
        int index = ssl.locationList.FindIndex(l => l.unlocked == 0);
        var item = ssl.locationList[index];

        // With the score still too low, the tap buys nothing: the item stays locked and no
        // purchase panel opens.
        Game.Tap("Buy " + item.itemName);
        Assert.Equal(0, PlayerPrefs.GetInt("LocationUnlocked" + index));
        Assert.False(Game.Shown("PurchasePanel"));

        // With 20 points, buying must take off exactly the item's price; a price of 15, for
        // example, would leave 5 in memory and in the saved score.
        sm.Score = 20;
        Game.Log.Clear();
        Assert.Null(Program.Tap("Buy " + item.itemName));
        // The click sound plays first and the purchase sound after it.
        Assert.Equal(new[] { "click", "purchase" }, Game.Log.Where(l => l.StartsWith("AudioSource")).Select(l => l.Split(" plays ")[1]));
        Assert.Equal(20 - item.price, sm.Score);
        Assert.Equal(20 - item.price, PlayerPrefs.GetFloat("Score"));
        Assert.Equal(1, PlayerPrefs.GetInt("LocationUnlocked" + index));
        Assert.True(Game.Shown("PurchasePanel"));
        Assert.Equal(item.itemName, ssl.purchasedItemText.text);
        Assert.Equal(new Color(0.11f, 0.71f, 0.96f, 1f), ssl.purchasedItemText.color);
        Assert.Equal("Action", ssl.locposText.text);
        Game.AssertScaled(item.locationSprite, ssl.purchasedItemImage);
        // The panel's close button stays hidden for 95 frames (1.9 s) and appears once 10 more
        // frames have passed the two-second mark.
        PlayerLoop.Run(1.9f);
        Assert.False(Game.Shown("ClosePurchasePanel"));
        PlayerLoop.Run(0.2f);
        Game.Tap("ClosePurchasePanel");
        Assert.False(Game.Shown("PurchasePanel"));
        // Rebuilding the dice lists picks up the newly unlocked location.
        ssl.MakeDiceList();
        Assert.Contains(item, ssl.unlockedLocationList);

        // All but one position unlocked: buying it unlocks everything.
        for (int i = 0; i < 8; i++) PlayerPrefs.SetInt("LocationUnlocked" + i, 1);
        // Every location and every position except index 0 are marked unlocked directly in prefs,
        // so buying position 0 removes the last lock.
        for (int i = 0; i < 8; i++) PlayerPrefs.SetInt("PositionUnlocked" + i, i == 0 ? 0 : 1);
        Game.Tap("PositionButton");
        sm.Score = 20;
        Game.Tap("Buy " + ssl.positionList[0].itemName);
        Assert.Equal("Postion", ssl.locposText.text);
        Assert.Equal(new Color(1f, 0.04f, 0.5f, 1f), ssl.purchasedItemText.color);
        // Buying the last item must leave the score at 0, save EverythingUnlocked as 1 and hide
        // the unlock-all offer.
        Assert.Equal(0, sm.Score);
        Assert.Equal(1, PlayerPrefs.GetInt("EverythingUnlocked"));
        Assert.False(Game.Shown("BuyUnlockAll"));
        Game.Tap("ClosePurchasePanel");
        // Once everything is unlocked, a roll must add no points.
        Game.Tap("Roll");
        Assert.Equal("0", Game.TextOf("Score"));
    }

    [Fact]
    public void TheHeartBeatsWhileTheScoreReachesTheCheapestLockedPrice()
    {
        var ssl = SetUp();
        var sm = Game.Find<ScoreManager>();
        var heart = Game.Named("Heart").GetComponent<Animator>();
        Game.Tap("OpenStoreButton");
        Game.Tap("LocationButton");
        var cheapest = CheapestLocked(ssl);
        Assert.Equal(cheapest, PlayerPrefs.GetFloat("PriceBump"));

        // One point under the cheapest locked price, one frame later, sets isNotBeating; exactly
        // that price sets isBeating, so reaching the price is enough.
        sm.Score = cheapest - 1;
        PlayerLoop.Frame();
        Assert.Equal("isNotBeating", heart.trigger);
        sm.Score = cheapest;
        PlayerLoop.Frame();
        Assert.Equal("isBeating", heart.trigger);
    }

    [Fact]
    public void InAppPurchasesShowPricesAreAnsweredUnpaidAndWhenApprovedRemoveAdsAndUnlockAll()
    {
        var prefs = Game.Start();
        // Both in-app prices come from the purchasing module before setup is done.
        Assert.Equal("$0.99", Game.TextOf("RemoveAdsPrice"));
        Assert.Equal("$0.99", Game.TextOf("UnlockAllPrice"));
        Game.Tap("SetUpDiceButton");
        Game.Tap("OpenStoreButton");

        // With approvals off, each purchase fails as PaymentDeclined and is logged by product id,
        // while restore reports that the platform does not support it.
        Game.Tap("BuyRemoveAds");
        Game.Tap("BuyUnlockAll");
        Game.Tap("RestorePurchases");
        Assert.Contains("OnPurchaseFailed: FAIL. Product: 'removeads', PurchaseFailureReason: PaymentDeclined", Game.Log);
        Assert.Contains("OnPurchaseFailed: FAIL. Product: 'unlockall', PurchaseFailureReason: PaymentDeclined", Game.Log);
        Assert.Contains("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform, Game.Log);
        Assert.Equal(0, PlayerPrefs.GetInt("AdsAvailable"));
        Assert.Equal(6, Game.Unlocked("Location").Length);
        Assert.True(Game.Shown("BuyUnlockAll"));

        StandardPurchasingModule.Instance().approvePurchases = true;
        // Once approved, remove-ads saves AdsAvailable as 1 and hides its offer, and unlock-all
        // unlocks all eight items of each kind.
        Game.Tap("BuyRemoveAds");
        Assert.Equal(1, PlayerPrefs.GetInt("AdsAvailable"));
        Assert.False(Game.Shown("BuyRemoveAds"));
        Game.Tap("BuyUnlockAll");
        Assert.Equal(8, Game.Unlocked("Location").Length);
        Assert.Equal(8, Game.Unlocked("Position").Length);
        Assert.False(Game.Shown("BuyUnlockAll"));

        // On the next start a roll adds nothing, because everythingUnlocked was saved.
        Game.Start(prefs);
        Game.Tap("Roll");
        Assert.Equal(1, Game.Find<ScoreManager>().everythingUnlocked);
        Assert.Equal("0", Game.TextOf("Score"));
    }

    [Fact]
    public void SettingsOpenClosingTheStoreAndSwitchTheEffectsAndTheMusic()
    {
        SetUp();
        Game.Tap("OpenStoreButton");
        Game.Log.Clear();

        Game.Tap("OpenSettingPanel");
        Assert.True(Game.Shown("SettingsPanel"));
        Assert.False(Game.Shown("StorePanel"));
        Assert.Contains("AudioSource Effects plays click", Game.Log);

        var effects = Game.Named("Effects").GetComponent<AudioSource>();
        var music = Game.Named("Music").GetComponent<AudioSource>();
        // Each switch toggles both its label and its source's mute; two taps bring both back.
        foreach (var (button, source) in new[] { ("SfxSwitch", effects), ("MusicSwitch", music) })
        {
            var text = Game.Named(button).transform.GetChild(0).GetComponent<Text>();
            Game.Tap(button);
            Assert.Equal("Off", text.text);
            Assert.True(source.mute);
            Game.Tap(button);
            Assert.Equal("On", text.text);
            Assert.False(source.mute);
        }
        // With the effects muted, a roll must log no sound at all.
        Game.Tap("SfxSwitch");
        Game.Log.Clear();
        Game.Tap("Roll");
        Assert.DoesNotContain(Game.Log, line => line.StartsWith("AudioSource"));

        Game.Tap("CloseSettingsPanel");
        Assert.False(Game.Shown("SettingsPanel"));
    }

    [Fact]
    public void TheLinkButtonsOpenTheirStorePages()
    {
        Game.Start();
        Game.Tap("OpenSettingPanel");
        foreach (var link in new[] { "CuddleBuddyLink", "CuddleBuddyPlusLink", "CuddleBuddyXLink" }) Game.Tap(link);
        // One OpenURL line per link tap, in tap order, each with its own app id.
        Assert.Equal(new[] { "companionapp", "companionappplus", "companionappx" }.Select(id => "Application.OpenURL market://details?id=com.example." + id),
            Game.Log.Where(line => line.StartsWith("Application.OpenURL")));
    }

    [Fact]
    public void TheAnalyticsButtonsSendTheirEventsAndTheEditorChecksReportBadEventData()
    {
        Game.Start();
        Game.Tap("OpenSettingPanel");
        Game.Log.Clear();
        Game.Tap("OnClickMonetizationEvent");
        Game.Tap("OnClickSendUserGender");
        Game.Tap("OnClickSendUserBirthYear");
        Assert.Equal(new[] { "Analytics.Transaction 12345abcde 0.99 USD", "Analytics.SetUserGender Male", "Analytics.SetUserBirthYear 1990" },
            Game.Log.Where(line => line.StartsWith("Analytics.")));

        var analytics = AnalyticsManager.Instance;
        // Each bad event must log its own error and still be sent. The three cases are ten
        // parameters, a single 495-character value and a key starting with the reserved unity_
        // prefix.
        foreach (var (data, error) in new[] {
            (Enumerable.Range(0, 10).ToDictionary(i => "key" + i, i => (object)i), "Too many parameters in custom event"),
            (new[] { 0 }.ToDictionary(i => "note", i => (object)new string('x', 495)), "Event data size limit reached"),
            (new[] { 0 }.ToDictionary(i => "unity_key", i => (object)i), "Custom EventData key contains reserved keyword") })
        {
            Game.Log.Clear();
            analytics.SendCustomGameEvent("checked", data);
            Assert.Contains(error, Game.Log);
            Assert.Contains(Game.Log, line => line.StartsWith("Analytics.CustomEvent checked"));
        }

        // The second AnalyticsManager only wakes in the next frame, and then it must destroy
        // itself, leaving Instance on the first.
        var second = new GameObject("AnalyticsManager").AddComponent<AnalyticsManager>();
        PlayerLoop.Frame();
        Assert.False(second);
        Assert.Same(analytics, AnalyticsManager.Instance);
    }
}
