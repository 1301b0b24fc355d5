// The game's scene, built in code as the engine would load it: every script with the fields and
// button lists that the scene sets, and the items the shop sells.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds the Game scene in code: Build creates every object, hooks each button to the methods it
/// calls, and then hands each script the references to the other scripts that it uses.
/// </summary>
public static class GameScene
{
    /// <summary>
    /// This is the key of this scene: Program registers Build under it, and the LoadLevel settings
    /// button passes it back to LevelManager.
    /// </summary>
    public const string Name = "Game";
    /// <summary>
    /// Die puts every die face it creates on this layer.
    /// </summary>
    const int DiceLayer = 8;

    // Face N of a die sits one unit from its centre; opposite faces add up to seven.
    static readonly Vector3[] Faces =
    {
        new Vector3(0, 1, 0), new Vector3(0, 0, 1), new Vector3(1, 0, 0),
        new Vector3(-1, 0, 0), new Vector3(0, 0, -1), new Vector3(0, -1, 0)
    };

    // Name, dice display name, price, picture width and height.
    static readonly (string, string, float, int, int)[] Positions =
    {
        ("Spoon", "SPOON", 3, 200, 100), ("Bear Hug", "BEAR HUG", 4, 100, 200), ("Lap Sit", "LAP SIT", 5, 100, 100),
        ("Back Hug", "BACK HUG", 5, 200, 100), ("Side Hug", "SIDE HUG", 6, 100, 200), ("Piggyback", "PIGGY", 6, 150, 100),
        ("Hand Hold", "HANDS", 8, 100, 150), ("Forehead Kiss", "KISS", 10, 200, 100)
    };

    /// <summary>
    /// Rows have the same shape as Positions, and each one becomes a Location whose sprite is named
    /// after the item; Forest, for example, costs 10 and has a 200 by 100 picture.
    /// </summary>
    static readonly (string, string, float, int, int)[] Locations =
    {
        ("Sofa", "SOFA", 3, 200, 100), ("Bed", "BED", 4, 100, 200), ("Kitchen", "KITCHEN", 5, 100, 100),
        ("Garden", "GARDEN", 5, 200, 100), ("Beach", "BEACH", 6, 100, 200), ("Cinema", "CINEMA", 6, 150, 100),
        ("Car", "CAR", 8, 100, 150), ("Forest", "FOREST", 10, 200, 100)
    };

    /// <summary>
    /// Runs in a set order: dice and scripts, then sounds, then the main screen and its panels, the
    /// store and the shop rows, and settings. Last come the references between scripts, all
    /// assigned before it returns.
    /// </summary>
    public static void Build()
    {
        // The dice come first, so that they have read their faces when DiceManager looks in the
        // same frame.
        var d1 = Die<Die1>("LocationDie", "LocationSide", -2);
        // The dice stand four units apart, at x = -2 and x = 2. Die also fills each die's six
        // LocationSide or PositionSide fields by name.
        var d2 = Die<Die2>("PositionDie", "PositionSide", 2);
        // Each script sits alone on a root object named after its type. AnalyticsManager's object
        // is made, but nothing below keeps or references it.
        var am = Script<AdManager>();
        Script<AnalyticsManager>();
        var ats = Script<AnalyticsTestScript>();
        var ap = Script<AudioPlay>();
        var bg = Script<BGMusic>();
        var dm = Script<DiceManager>();
        var elm = Script<ExternalLinkManager>();
        var iap = Script<IAPManager>();
        var lm = Script<LevelManager>();
        var pa = Script<PanelAppear>();
        var sm = Script<ScoreManager>();
        var sud = Script<SetUpDice>();
        var setm = Script<SettingsManager>();
        var ssl = Script<ShopScrollList>();
        var storem = Script<StoreManager>();
        var tm = Script<TimeManager>();

        // There are two sources: effects carries the roll sound and the shop rows' click, and
        // music carries the background track.
        var effects = new GameObject("Effects").AddComponent<AudioSource>();
        var music = new GameObject("Music").AddComponent<AudioSource>();
        ap.rollButtonSound = effects;
        ap.rollButtonClip = new AudioClip("roll");
        ap.dieStopsMoving = new AudioClip("landing");
        ap.buttonClick = new AudioClip("click");
        ap.bigBonusClip = new AudioClip("big bonus");
        ap.smallBonusClip = new AudioClip("small bonus");
        ap.purchasedItemClip = new AudioClip("purchase");
        bg.BGMusicSource = music;
        bg.bgMusicClip = new AudioClip("music");

        // The main screen.
        var screen = UI("Screen", null).transform;
        sm.ScoreText = Label("Score", screen);
        tm.timerText = Label("Timer", screen);
        // Program prints this heart's Animator as the last trigger set on it.
        var heart = UI("Heart", screen);
        heart.AddComponent<Animator>();
        heart.AddComponent<HeartAnimation>();
        heart.GetComponent<HeartAnimation>().sm = sm;
        heart.GetComponent<HeartAnimation>().ssl = ssl;
        d1.bonusLocationText = Label("BonusLocation", screen);
        d2.bonusPostionText = Label("BonusPosition", screen);
        // The onClick list runs in the order given. Both dice get their force, the roll and
        // landing sounds follow, both dice update, the daily roll is counted, and the timer starts
        // last.
        dm.RollButton = AddButton("Roll", screen, d1.GetComponent<RollDie>().ApplyForceToDie, d2.GetComponent<RollDie>().ApplyForceToDie,
            ap.RollButtonSound, ap.dieStopsMovingSoundD1, ap.dieStopsMovingSoundD2, d1.UpdateDie, d2.UpdateDie, ats.OnClickAddToDailyRoll, tm.StartTimer);
        AddButton("OpenStoreButton", screen, storem.OpenStoreButton);
        AddButton("OpenSettingPanel", screen, setm.OpenSettingPanel);
        AddButton("DestroyBanner", screen, am.DestroyBanner);

        // The results of a roll.
        var results = UI("ResultsPanel", screen).transform;
        dm.resultsPanel = results.gameObject;
        d1.locationBgImage = UI("LocationImage", results).AddComponent<Image>();
        // UI objects carry a RectTransform, which the cast below needs to size this area to 300 by
        // 300. The position picture sits inside the area.
        d2.AnimationArea = UI("AnimationArea", results);
        ((RectTransform)d2.AnimationArea.transform).sizeDelta = new Vector2(300, 300);
        d2.positionImage = UI("PositionImage", d2.AnimationArea.transform).AddComponent<Image>();
        pa.SubPanel = UI("SubPanel", results);
        d1.sideUpText = Label("LocationResult", pa.SubPanel.transform);
        d2.sideUpText = Label("PositionResult", pa.SubPanel.transform);

        var setup = UI("DiceSetUpPanel", screen);
        sud.DiceSetUpPanel = setup;
        // This RollButton field holds the set-up panel's own button, not the main Roll button that
        // DiceManager holds.
        sud.RollButton = AddButton("SetUpDiceButton", setup.transform, sud.SetUpDiceButton);

        var bonus = UI("BonusPanel", screen);
        sm.BonusPanel = bonus;
        sm.bonusScoretext = Label("BonusScore", bonus.transform);

        var promo = UI("PromoPanel", screen);
        sm.PromoPanel = promo;
        AddButton("PromoPanelClose", promo.transform, sm.PromoPanelClose);

        // The store.
        var store = UI("StorePanel", screen);
        // The store starts inactive, so while it stays so, Program's Tap answers that each button
        // under it is hidden.
        store.SetActive(false);
        storem.StorePanel = store;
        ssl.whiteButtonSprite = new Sprite("white tab", 100, 40);
        ssl.blackButtonSprite = new Sprite("black tab", 100, 40);
        ssl.positionButton = AddButton("PositionButton", store.transform, ssl.PositionButton);
        ssl.positionButton.AddComponent<Image>();
        ssl.locationButton = AddButton("LocationButton", store.transform, ssl.LocationButton);
        ssl.locationButton.AddComponent<Image>();
        ssl.positionPanelGO = UI("PositionPanel", store.transform);
        ssl.positionPanel = ssl.positionPanelGO.transform;
        ssl.locationPanelGO = UI("LocationPanel", store.transform);
        ssl.locationPanel = ssl.locationPanelGO.transform;
        // This is a container for the unlock-all purchase: the buy button and the price label that
        // IAPManager fills both sit under it.
        ssl.UnlockAllBuyButton = UI("UnlockAllBuy", store.transform);
        ssl.UnlockEverythingButton = AddButton("BuyUnlockAll", ssl.UnlockAllBuyButton.transform, iap.BuyUnlockAll);
        iap.unlockAllText = Label("UnlockAllPrice", ssl.UnlockAllBuyButton.transform);
        am.AdButton = AddButton("BuyRemoveAds", store.transform, iap.BuyRemoveAds);
        iap.removeAdsPriceText = Label("RemoveAdsPrice", am.AdButton.transform);
        AddButton("RestorePurchases", store.transform, iap.RestorePurchases);
        AddButton("CloseStoreButton", store.transform, storem.CloseStoreButton);

        // Unlike the store and settings panels, this panel and the results, set-up, bonus and
        // promo panels are left active here.
        var purchase = UI("PurchasePanel", screen).transform;
        ssl.PurchasePanel = purchase.gameObject;
        ssl.purchasedItemText = Label("PurchasedItem", purchase);
        ssl.locposText = Label("PurchasedKind", purchase);
        ssl.purchasedItemImage = UI("PurchasedImage", purchase).AddComponent<Image>();
        ssl.ClosePanelButton = AddButton("ClosePurchasePanel", purchase, ssl.ClosePurchasePanel);

        // The shop's rows: an inactive prefab that the pool copies.
        var row = UI("ShopRow", null);
        // While inactive, the template root is left out of Program's printout. Tap orders active
        // buttons first, so it prefers a live row's Buy button over this one.
        row.SetActive(false);
        var details = row.AddComponent<ButtonDetails>();
        details.itemNameText = Label("ItemName", row.transform);
        details.priceText = Label("Price", row.transform);
        // The Buy button sits two levels under the row. That is how Tap reaches its ButtonDetails
        // through parent.parent, to match a command such as "Buy Sofa" against itemNameText.
        details.buttonBundle = UI("BuyBundle", row.transform);
        // This listener targets the template's ButtonDetails. When Object.Instantiate copies the
        // row, it rebinds such a call to the copy's component, so a copied row's Buy calls its
        // own.
        details.button = AddButton("Buy", details.buttonBundle.transform, details.ButtonClick).GetComponent<Button>();
        details.AudioPlay = effects;
        details.buttonClick = ap.buttonClick;
        // The pool lives on its own root object and gets the row as its prefab. The four item
        // lists below start empty.
        ssl.buttonObjectPool = new GameObject("ButtonPool").AddComponent<SimpleObjectPool>();
        ssl.buttonObjectPool.prefab = row;
        ssl.positionList = new List<Position>();
        ssl.locationList = new List<Location>();
        ssl.unlockedPositionList = new List<Position>();
        ssl.unlockedLocationList = new List<Location>();
        // Each tuple becomes a Position. Spoon, for example, shows SPOON on the die, costs 3 and
        // gets a 200 by 100 sprite named Spoon.
        foreach (var (item, display, price, width, height) in Positions)
        {
            ssl.positionList.Add(new Position { itemName = item, diceDisplayName = display, price = price, positionSprite = new Sprite(item, width, height) });
        }
        foreach (var (item, display, price, width, height) in Locations)
        {
            ssl.locationList.Add(new Location { itemName = item, diceDisplayName = display, price = price, locationSprite = new Sprite(item, width, height) });
        }

        // Settings.
        var settings = UI("SettingsPanel", screen);
        settings.SetActive(false);
        setm.SettingsPanel = settings;
        // Each switch's label, named Text, is a child of its button. AddButton returns the
        // button's object, whose transform becomes the label's parent.
        setm.sfxText = Label("Text", AddButton("SfxSwitch", settings.transform, setm.SfxSwitch).transform);
        setm.musicText = Label("Text", AddButton("MusicSwitch", settings.transform, setm.MusicSwitch).transform);
        AddButton("ClearPrefabs", settings.transform, setm.ClearPrefabs);
        AddButton("CrushScore", settings.transform, sm.CrushScore);
        AddButton("CuddleBuddyLink", settings.transform, elm.CuddleBuddyLink);
        AddButton("CuddleBuddyPlusLink", settings.transform, elm.CuddleBuddyPlusLink);
        AddButton("CuddleBuddyXLink", settings.transform, elm.CuddleBuddyXLink);
        AddButton("OnClickMonetizationEvent", settings.transform, ats.OnClickMonetizationEvent);
        AddButton("OnClickSendUserGender", settings.transform, ats.OnClickSendUserGender);
        AddButton("OnClickSendUserBirthYear", settings.transform, ats.OnClickSendUserBirthYear);
        // This is a lambda because LoadLevel takes a scene name: it passes this scene's own Name,
        // the key under which Program registers Build.
        AddButton("LoadLevel", settings.transform, () => lm.LoadLevel(Name));
        AddButton("CloseSettingsPanel", settings.transform, setm.CloseSettingsPanel);

        // Who holds whom.
        dm.sm = sm;
        dm.tm = tm;
        dm.am = am;
        dm.d1 = d1;
        dm.d2 = d2;
        foreach (var roll in new[] { d1.GetComponent<RollDie>(), d2.GetComponent<RollDie>() })
        {
            roll.dm = dm;
            roll.sm = sm;
            // Die built each die with a Rigidbody and a RollDie on one object, so this finds that
            // die's own body.
            roll.die = roll.GetComponent<Rigidbody>();
            roll.forceModeUp = ForceMode.Impulse;
            roll.forceModeTourque = ForceMode.Impulse;
        }
        d1.ssl = d2.ssl = ssl;
        d1.dm = d2.dm = dm;
        d1.ap = d2.ap = ap;
        // The mask is 1 << 8 = 256, so only the faces, which sit on layer 8, pass
        // Physics.Raycast's mask test.
        d1.dieValueColliderLayer = d2.dieValueColliderLayer = 1 << DiceLayer;
        ap.dm = dm;
        pa.dm = dm;
        iap.am = am;
        iap.ssl = ssl;
        sm.am = am;
        sm.ap = ap;
        sm.d1 = d1;
        sm.d2 = d2;
        sud.ssl = ssl;
        sud.d1 = d1;
        sud.d2 = d2;
        ssl.sm = sm;
        ssl.ap = ap;
        ssl.dm = dm;
        storem.am = am;
        storem.dm = dm;
        storem.ap = ap;
        storem.setm = setm;
        setm.sm = sm;
        setm.ssl = ssl;
        setm.dm = dm;
        setm.ap = ap;
        setm.bm = bg;
        setm.storem = storem;
    }

    static T Script<T>() where T : MonoBehaviour => new GameObject(typeof(T).Name).AddComponent<T>();

    /// <summary>
    /// Every UI object gets a RectTransform. A null parent leaves it a root, as with the screen and
    /// the shop row.
    /// </summary>
    static GameObject UI(string name, Transform parent)
    {
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent);
        return go;
    }

    static Text Label(string name, Transform parent) => UI(name, parent).AddComponent<Text>();

    // A button named after what it calls, with the calls of its onClick list.
    static GameObject AddButton(string name, Transform parent, params UnityAction[] calls)
    {
        // Listeners are added in the order of calls, which is the order they run in on a click.
        // The method returns the button's object, not the Button.
        var go = UI(name, parent);
        var button = go.AddComponent<Button>();
        foreach (var call in calls) button.onClick.AddListener(call);
        return go;
    }

    // A die with its body and six faces on the dice layer, each holding its value and its text.
    static T Die<T>(string name, string side, float x) where T : MonoBehaviour
    {
        var go = new GameObject(name, typeof(Rigidbody), typeof(RollDie));
        go.transform.localPosition = new Vector3(x, 0, 0);
        var die = go.AddComponent<T>();
        for (int n = 1; n <= 6; n++)
        {
            // For example, n = 3 with side LocationSide names the face LocationSide3 and places it
            // at (1, 0, 0). Its DieValue gets the value 3, and the face is stored in Die1's
            // LocationSide3 field.
            var face = new GameObject(side + n, typeof(TextMesh), typeof(BoxCollider), typeof(DieValue)) { layer = DiceLayer };
            face.transform.SetParent(go.transform);
            face.transform.localPosition = Faces[n - 1];
            face.GetComponent<DieValue>().value = n;
            // T must declare a public field named side plus n for each of the six faces; otherwise
            // GetField gives null and SetValue throws.
            typeof(T).GetField(side + n).SetValue(die, face);
        }
        return die;
    }
}
