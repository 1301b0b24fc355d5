using UnityEngine;



/// <summary>
/// On the first run, fills the name keys with placeholders and waits for the setup button; after
/// that, it rebuilds both dice from saved data.
/// </summary>
public class SetUpDice : MonoBehaviour
{
    public ShopScrollList ssl;
    public Die1 d1;
    public Die2 d2;

    public int dieSetUp;

    public GameObject DiceSetUpPanel;
    public GameObject RollButton;

    // Start is called before the first frame update
    void Start()
    {
        
        dieSetUp = PlayerPrefs.GetInt("DieSetUp");

        // A missing DieSetUp key reads as 0 and counts as a first run; ClearPrefabs also sets it
        // back to 0.
        if(dieSetUp == 0)
        {
            DiceSetUpPanel.SetActive(true);

            for(int i = 0; i < 6; i++)
            {
                // Index 2 is the bonus face, so it gets its own placeholder name instead of a
                // SideN name.
                if(i == 2)
                {
                    PlayerPrefs.SetString("ResultsDisplayLocationName2", "Cuddle");
                    PlayerPrefs.SetString("ResultsDisplayPositionName2", "Buddy");
                    Debug.Log(PlayerPrefs.GetString("ResultsDisplayLocationName5"));
                }
                else
                {
                    PlayerPrefs.SetString("ResultsDisplayLocationName"+i, "Side" + (i + 1));
                    PlayerPrefs.SetString("ResultsDisplayPositionName"+i, "Side" + (i + 1));
                }
            }
        }
        else
        {
            DiceSetUpPanel.SetActive(false);
            d1.UpdateDie();
            d2.UpdateDie();
            ssl.MakeDiceList();
        }


    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void SetUpDiceButton()
    {
        LocationSetup();
        PositionSetup();
        RollButton.SetActive(false);
    }

    public void LocationSetup()
    {

        for(int i = 0; i < 6; i++)
        {
            //Sets the key value pair
            int randoKeep = UnityEngine.Random.Range(0, ssl.locationList.Count);
            Location keeper = ssl.locationList[randoKeep];

            //test to see if unlocked, if not starts the process, if yes it snap back to the beggining to a new picture
            if(keeper.unlocked == 0)
            {
                keeper.unlocked = 1;
                PlayerPrefs.SetInt("LocationUnlocked"+ randoKeep, 1);
                PlayerPrefs.SetString("LocationDieSideText"+i, keeper.diceDisplayName);
                PlayerPrefs.SetString("ResultsDisplayLocationName"+i, keeper.itemName);
            }
            else
            {
                i--;
            }
        }
    }

    public void PositionSetup()
    {

        for(int i = 0; i < 6; i++)
        {
            //Sets the key value pair
            int randoKeep = UnityEngine.Random.Range(0, ssl.positionList.Count);
            Position keeper = ssl.positionList[randoKeep];

            //test to see if unlocked, if not starts the process, if yes it snap back to the beggining to a new picture
            if(keeper.unlocked == 0)
            {
                keeper.unlocked = 1;
                PlayerPrefs.SetInt("PositionUnlocked"+ randoKeep, 1);
                PlayerPrefs.SetString("PositionDieSideText"+i, keeper.diceDisplayName);
                PlayerPrefs.SetString("ResultsDisplayPositionName"+i, keeper.itemName);
            }
            else
            {
                i--;
            }
        }
        //Run the die text setup
        PlayerPrefs.SetInt("DieSetUp", 1);
        //Rebuild the store rows from the new unlocks, as a purchase does
        ssl.RefreshDisplay();
        d1.UpdateDie();
        d2.UpdateDie();
        DiceSetUpPanel.SetActive(false);
    }



}
