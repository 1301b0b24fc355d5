/*
 * Runs a die whose six faces show randomly chosen unlocked locations. Each frame that the
 * Rigidbody sleeps, it casts a ray upward to a DieValue collider and stores that value in sideUp.
 * WhichSideUp then shows that face's saved text and sprite. Face texts and names are kept in
 * PlayerPrefs under keys ending in 0–5, and sideUp n reads slot n-1. UpdateDie waits one second,
 * then SetUpDie picks the locations, SetUpDieText copies the saved strings onto the 3D faces, and
 * the bonus text shows slot 2's name. Sprites live only in memory, so until SetUpDie fills a slot
 * its sprite is null.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Die1 : MonoBehaviour {

    public ShopScrollList ssl;
    public DiceManager dm;
    public AudioPlay ap;
    public bool rollComplete;
    public int sideUp;
    public Text sideUpText;
    /// <summary>
    /// -1 sets every bit, so the raycast hits colliders on all layers unless the Inspector narrows
    /// it.
    /// </summary>
    public LayerMask dieValueColliderLayer = -1;
    public GameObject LocationSide1;
    public GameObject LocationSide2;
    public GameObject LocationSide3;
    public GameObject LocationSide4;
    public GameObject LocationSide5;
    public GameObject LocationSide6;
    public string Side1Text;
    public string Side2Text;
    public string Side3Text;
    public string Side4Text;
    public string Side5Text;
    public string Side6Text;
    public int locationBonusSet;
    public int locationBonusAwarded;
    public int locationPriorityCount;
    public Text bonusLocationText;
    private Sprite imageSide0;
    private Sprite imageSide1;
    private Sprite imageSide2;
    private Sprite imageSide3;
    private Sprite imageSide4;
    private Sprite imageSide5;
    public Image locationBgImage;

    // Use this for initialization
    void Start () {
        rollComplete = true;
        UpdateDie();
    }
    
    // Update is called once per frame
    void Update () {
		  

        // rollComplete simply follows the physics sleep state, so it is false in every frame the
        // die moves.
        if (GetComponent<Rigidbody>().IsSleeping())
        {
            rollComplete = true;
        }
        else
        {
            rollComplete = false;
        }

        if (rollComplete) 
        {
            RaycastHit hit;
            // Casts straight up from the die's centre. If nothing is hit, sideUp keeps its
            // previous value.
            if (Physics.Raycast(transform.position, Vector3.up, out hit, Mathf.Infinity, dieValueColliderLayer))
            {

                // Every collider on the mask must carry a DieValue, or GetComponent returns null
                // here.
                sideUp = (hit.collider.GetComponent<DieValue>().value);

            }

            WhichSideUp();
            // Runs every frame while settled; imageSide0 is null until SetUpDie has run, so its name
            // is logged only after that.
            if (imageSide0 != null)
            {
                Debug.Log("Test Result name = " + imageSide0.name);
            }


        }
	}
    IEnumerator WaitRollComplete()
    {
        yield return new WaitForSeconds(0.3f);
        rollComplete = false;
    }

    void WhichSideUp()
    {
        // Face n shows slot n-1; for example, sideUp 6 shows LocationDieSideText5 with imageSide5.
        // Any other value, such as the initial 0 before a hit, sets the fallback text and leaves
        // the sprite as it was.
        switch (sideUp)
        {
            case 6:
                // Regex.Unescape turns escape sequences stored in the text, such as \n, into real
                // characters.
                sideUpText.text = System.Text.RegularExpressions.Regex.Unescape(PlayerPrefs.GetString("LocationDieSideText5"));
                sideUpText.color = Color.black;
                locationBgImage.sprite = imageSide5;
                break;

            case 5:
                sideUpText.text = System.Text.RegularExpressions.Regex.Unescape(PlayerPrefs.GetString("LocationDieSideText4"));
                sideUpText.color = Color.black;
                locationBgImage.sprite = imageSide4;
                break;
             
            case 4:
                sideUpText.text = System.Text.RegularExpressions.Regex.Unescape(PlayerPrefs.GetString("LocationDieSideText3"));
                sideUpText.color = Color.black;
                locationBgImage.sprite = imageSide3;
                break;

            case 3:
                sideUpText.text = System.Text.RegularExpressions.Regex.Unescape(PlayerPrefs.GetString("LocationDieSideText2"));
                // Face 3 shows slot 2, the slot that bonusLocationText also reads. It is drawn in
                // its own colour instead of black.
                sideUpText.color = new Color(0.11f, 0.71f, 0.96f);
                locationBgImage.sprite = imageSide2;
                break;
            case 2:
                sideUpText.text = System.Text.RegularExpressions.Regex.Unescape(PlayerPrefs.GetString("LocationDieSideText1"));
                sideUpText.color = Color.black;
                locationBgImage.sprite = imageSide1;
                break;

            case 1:
                sideUpText.text = System.Text.RegularExpressions.Regex.Unescape(PlayerPrefs.GetString("LocationDieSideText0"));
                sideUpText.color = Color.black;
                locationBgImage.sprite = imageSide0;
                break;



            default:
                sideUpText.text = "nothing happened";
                break;
        }
        
    }

    /// <summary>
    /// Rebuilds the unlocked list, then fills slots 0–5 with random picks. Each pick is removed
    /// from the list, so one pass never repeats a location. While locationBonusSet is 0, all six
    /// slots are written and the flag becomes 1 at slot 2. After that, each pass rewrites only
    /// slots 0 and 1 and returns at slot 2. Slots 2–5 keep their saved strings, and their sprites
    /// come only from a pass made while the flag was 0.
    /// </summary>
    public void SetUpDie()
    {
        ssl.unlockedLocationList.Clear();
        ssl.MakeDiceList();
        
        for (int i = 0; i < 6; i++)
        {
            string oldLocation = PlayerPrefs.GetString("ResultsDisplayLocationName5");
            // Range's upper bound is exclusive. With 8 unlocked items it returns 0–7, and after
            // removal the next slot draws from 7. The list needs at least as many items as slots
            // picked.
            int randomLocationItem = Random.Range(0, ssl.unlockedLocationList.Count);
            Location randomLocation = ssl.unlockedLocationList[randomLocationItem];

            // The flag is a plain field, not saved, so each new session starts from its Inspector
            // value.
            if (locationBonusSet > 0)
            {
                if (i == 2)
                {
                   return;
                }
                // A pick matching the old slot 5 name is dropped from the list but nothing is
                // stored for this slot, so it keeps its previous value and that location's sprite.
                if (oldLocation == randomLocation.itemName)
                {
                    ssl.unlockedLocationList.Remove(randomLocation);
                    randomLocation = ssl.locationList.Find(l => l.itemName == PlayerPrefs.GetString("ResultsDisplayLocationName" + i));
                }
                else {
                    PlayerPrefs.SetString("LocationDieSideText" + i, randomLocation.diceDisplayName);
                    PlayerPrefs.SetString("ResultsDisplayLocationName" + i, randomLocation.itemName);
                    ssl.unlockedLocationList.Remove(randomLocation);

                }
            }
            else
            {
                PlayerPrefs.SetString("LocationDieSideText" + i, randomLocation.diceDisplayName);
                PlayerPrefs.SetString("ResultsDisplayLocationName" + i, randomLocation.itemName);
                ssl.unlockedLocationList.Remove(randomLocation);
                if (i == 2)
                {
                    locationBonusSet = 1;
                }
            }


            // Each slot's sprite belongs to the location whose name the slot stores.
            if (i == 0) {
                imageSide0 = randomLocation.locationSprite;

            }
            if (i == 1)
            {
                imageSide1 = randomLocation.locationSprite;

            }
            if (i == 2)
            {
                imageSide2 = randomLocation.locationSprite;

            }
            if (i == 3)
            { 
                imageSide3 = randomLocation.locationSprite;

            }
            if (i == 4)
            { 
                imageSide4 = randomLocation.locationSprite;

            }
            if (i == 5)
            { 
                imageSide5 = randomLocation.locationSprite;

            }
        }
    }

    /// <summary>
    /// The Side*Text fields get item names, while the 3D faces get the display text. LocationSide1
    /// shows slot 0, and so on.
    /// </summary>
    public void SetUpDieText()
    {
        Side1Text = PlayerPrefs.GetString("ResultsDisplayLocationName0");
        Side2Text = PlayerPrefs.GetString("ResultsDisplayLocationName1");
        Side3Text = PlayerPrefs.GetString("ResultsDisplayLocationName2");
        Side4Text = PlayerPrefs.GetString("ResultsDisplayLocationName3");
        Side5Text = PlayerPrefs.GetString("ResultsDisplayLocationName4");
        Side6Text = PlayerPrefs.GetString("ResultsDisplayLocationName5");
        LocationSide1.GetComponent<TextMesh>().text = System.Text.RegularExpressions.Regex.Unescape(PlayerPrefs.GetString("LocationDieSideText0"));
        LocationSide2.GetComponent<TextMesh>().text = System.Text.RegularExpressions.Regex.Unescape(PlayerPrefs.GetString("LocationDieSideText1"));
        LocationSide3.GetComponent<TextMesh>().text = System.Text.RegularExpressions.Regex.Unescape(PlayerPrefs.GetString("LocationDieSideText2"));
        LocationSide4.GetComponent<TextMesh>().text = System.Text.RegularExpressions.Regex.Unescape(PlayerPrefs.GetString("LocationDieSideText3"));
        LocationSide5.GetComponent<TextMesh>().text = System.Text.RegularExpressions.Regex.Unescape(PlayerPrefs.GetString("LocationDieSideText4"));
        LocationSide6.GetComponent<TextMesh>().text = System.Text.RegularExpressions.Regex.Unescape(PlayerPrefs.GetString("LocationDieSideText5"));

    }

    public void UpdateDie()
    {
        StartCoroutine(UpdateDiceDelay());
    }

    /// <summary>
    /// Checks the settled flag once, before waiting. A die that is moving at call time gets no
    /// setup. Start sets rollComplete true first so the initial setup runs.
    /// </summary>
    IEnumerator UpdateDiceDelay()
    {
        

        if (rollComplete == true)
        {
            yield return new WaitForSeconds(1f);

            SetUpDie();
            SetUpDieText();
            bonusLocationText.text = PlayerPrefs.GetString("ResultsDisplayLocationName2");
        }
            
        
    }
}
