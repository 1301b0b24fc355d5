using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Text.RegularExpressions;
using System;

/// <summary>
/// One of the two dice: reads which face is up after a roll and shows that face's stored text and
/// picture; faces are refilled from the unlocked position list after each settle.
/// </summary>
public class Die2 : MonoBehaviour
{
    // Gets the Picture Array from the ShopScrollList Script
    // Gets the Dice Manager
    public ShopScrollList ssl;
    public DiceManager dm;
    public AudioPlay ap;

    // Allows this die to be thrown
    public bool rollComplete = false;

    // Selects which side is up 
    public int sideUp;

    //Text box that displays the side up
    public Text sideUpText;

    // Side Setting Text
    public GameObject PositionSide1;
    public GameObject PositionSide2;
    public GameObject PositionSide3;
    public GameObject PositionSide4;
    public GameObject PositionSide5;
    public GameObject PositionSide6;
    
    // Sets Text
    public string Side1Text;
    public string Side2Text;
    public string Side3Text;
    public string Side4Text;
    public string Side5Text;
    public string Side6Text;

    //bonus postion holds also used on setup
    public int positionBonusSet = 0;
    public Text bonusPostionText;

    // imageSides and the App
    private Sprite imageSide0;
    private Sprite imageSide1;
    private Sprite imageSide2;
    private Sprite imageSide3;
    private Sprite imageSide4;
    private Sprite imageSide5;
    public Image positionImage;
    float height;
    float width;
    float ratio;
    Vector3 imgScale;

    // For the image rotation
    public GameObject AnimationArea;
    private float animationHeightBase;
    private float animationWidthBase;
    private RectTransform rt;
    private RectTransform positionImageRect;

    //int layer to target the correct collider
    public LayerMask dieValueColliderLayer = -1;



    // Start is called before the first frame update
    void Start()
    {
        // Defaults the rollComplete
        rollComplete = true;
        // Sets up the side text and the imageSides
        UpdateDie();


        // Sets image inital size and starts
        imgScale = new Vector3(1f,1f,1f);

        //Start of meassure base, makes the base size of the area to impage
        RectTransform rt = (RectTransform)AnimationArea.transform;
        animationHeightBase = rt.rect.height;
        animationWidthBase = rt.rect.width;
        Debug.Log("BaseHeight = " + animationHeightBase);


    }

    // Update is called once per frame
    void Update()
    {
        // A sleeping rigidbody is the only signal that a roll has settled; any motion marks the
        // roll as still running.
        if(GetComponent<Rigidbody>().IsSleeping())
        {
            rollComplete = true;
        }
        else
        {
            rollComplete = false;
        }

         // Find out what side is up if roll is complete

        if (rollComplete)
        {
            // Sets the raycast variable
            RaycastHit hit;

            // Casts straight up from the die centre and only hits colliders on the chosen layer,
            // so the face marker above the die gives the value. On a miss the previous sideUp
            // stays.
            if (Physics.Raycast(transform.position, Vector3.up, out hit, Mathf.Infinity, dieValueColliderLayer.value))
            {
                // Gets the value of the side
                sideUp = hit.collider.GetComponent<DieValue>().value;
            }
            // After finding thwe value finds and sets the side text
            // once SetUpDie has given the sides their sprites
            if (imageSide0 != null)
            {
                WhichSideUp();
            }
        }
    }

    //Selects which side is up 
    void WhichSideUp()
    {
        // Face values are 1-based, while the stored keys and sprites are 0-based: value 6 reads
        // index 5, value 1 reads index 0.
        switch(sideUp)
        {
            case 6:
                sideUpText.text = Regex.Unescape(PlayerPrefs.GetString("PositionDieSideText5"));
                sideUpText.color = Color.black;
                height = imageSide5.bounds.size.y;
                width = imageSide5.bounds.size.x;
                positionImage.sprite = imageSide5;
                Resize();
            break;

            case 5:
                sideUpText.text = Regex.Unescape(PlayerPrefs.GetString("PositionDieSideText4"));
                sideUpText.color = Color.black;
                height = imageSide4.bounds.size.y;
                width = imageSide4.bounds.size.x;
                positionImage.sprite = imageSide4;
                Resize();
            break;

            case 4:
                sideUpText.text = Regex.Unescape(PlayerPrefs.GetString("PositionDieSideText3"));
                sideUpText.color = Color.black;
                height = imageSide3.bounds.size.y;
                width = imageSide3.bounds.size.x;
                positionImage.sprite = imageSide3;
                Resize();
            break;

            // Value 3 is the bonus face (index 2), shown in a pink colour so it stands out from
            // the black faces.
            case 3:
                sideUpText.text = Regex.Unescape(PlayerPrefs.GetString("PositionDieSideText2"));
                sideUpText.color = new Color(1f,0.04f,0.5f,1f);
                height = imageSide2.bounds.size.y;
                width = imageSide2.bounds.size.x;
                positionImage.sprite = imageSide2;
                Resize();
            break;

            case 2:
                sideUpText.text = Regex.Unescape(PlayerPrefs.GetString("PositionDieSideText1"));
                sideUpText.color = Color.black;
                height = imageSide1.bounds.size.y;
                width = imageSide1.bounds.size.x;
                positionImage.sprite = imageSide1;
                Resize();
            break;

            case 1:
                sideUpText.text = Regex.Unescape(PlayerPrefs.GetString("PositionDieSideText0"));
                sideUpText.color = Color.black;
                height = imageSide0.bounds.size.y;
                width = imageSide0.bounds.size.x;
                positionImage.sprite = imageSide0;
                Resize();
            break;

            // A value outside 1 to 6 leaves the picture as it was and only changes the text.
            default:
                Debug.Log("somethign happened");
                sideUpText.text = "nothing happened";
            break;
        }
        
    }

    
    // Sets up the die at the start of the app
    public void SetUpDie()
    {
        // Rebuilds the unlocked list each time, because picked items are removed from it below to
        // avoid repeats on one die.
        ssl.unlockedPositionList.Clear();
        ssl.MakeDiceList();
        
        // Sets the sprite and text for the Die Side
        for(int i = 0; i < 6; i++)
        {
            string checkLast = PlayerPrefs.GetString("ResultsDisplayPositionName5");
            // Random.Range with int bounds excludes the max, so this picks a valid index; an empty
            // list would fail here.
            int rando = UnityEngine.Random.Range(0, ssl.unlockedPositionList.Count);
            Position checkPosition = ssl.unlockedPositionList[rando];


            // Once positionBonusSet is above 0 the bonus face (index 2) keeps its old item, and
            // the loop stops at index 2, so only indices 0 and 1 are redrawn.
            if(positionBonusSet > 0)
            {
                // Returning here leaves the sprites for indices 2 to 5 as they were before this
                // call.
                if(i == 2)
                {
                    return;
                }
                else if (checkLast == checkPosition.itemName)
                {
                    // The pick is dropped and this index keeps its stored position, so the sprite
                    // set below is that position's
                    ssl.unlockedPositionList.Remove(checkPosition);
                    checkPosition = ssl.positionList.Find(p => p.itemName == PlayerPrefs.GetString("ResultsDisplayPositionName" + i));
                }
                else
                {
                    PlayerPrefs.SetString("PositionDieSideText"+i, checkPosition.diceDisplayName);
                    PlayerPrefs.SetString("ResultsDisplayPositionName"+i, checkPosition.itemName);
                    ssl.unlockedPositionList.Remove(checkPosition);
                }
            }
            else
            {
                PlayerPrefs.SetString("PositionDieSideText"+i, checkPosition.diceDisplayName);
                PlayerPrefs.SetString("ResultsDisplayPositionName"+i, checkPosition.itemName);
                ssl.unlockedPositionList.Remove(checkPosition);
                // Once index 2 is filled, the bonus face is held for later calls until a bonus
                // pays out and ScoreManager sets this back to 0.
                if(i == 2)
                {
                    positionBonusSet = 1;
                }
            }


            // Sprites are only kept in memory, not in PlayerPrefs, so they exist only after
            // SetUpDie has run this session.
            if (i == 0)
            {
                imageSide0 = checkPosition.positionSprite;
            }
            if (i == 1)
            {
                imageSide1 = checkPosition.positionSprite;
            }
            if (i == 2)
            {
                imageSide2 = checkPosition.positionSprite;
            }
            if (i == 3)
            {
                imageSide3 = checkPosition.positionSprite;
            }
            if (i == 4)
            {
                imageSide4 = checkPosition.positionSprite;
            }
            if (i == 5)
            {
                imageSide5 = checkPosition.positionSprite;
            }
        }
    }

    /// <summary>
    /// Copies the stored names and display texts onto the die's face labels. Regex.Unescape turns
    /// escape sequences stored in the text, such as a line break, into real characters.
    /// </summary>
    public void SetUpDieText()
    {
        // Sets the Ending text displays for the die
        Side1Text = PlayerPrefs.GetString("ResultsDisplayPositionName0");
        Side2Text = PlayerPrefs.GetString("ResultsDisplayPositionName1");
        Side3Text = PlayerPrefs.GetString("ResultsDisplayPositionName2");
        Side4Text = PlayerPrefs.GetString("ResultsDisplayPositionName3");
        Side5Text = PlayerPrefs.GetString("ResultsDisplayPositionName4");
        Side6Text = PlayerPrefs.GetString("ResultsDisplayPositionName5");

        PositionSide1.GetComponent<TextMesh>().text = Regex.Unescape(PlayerPrefs.GetString("PositionDieSideText0"));
        PositionSide2.GetComponent<TextMesh>().text = Regex.Unescape(PlayerPrefs.GetString("PositionDieSideText1"));
        PositionSide3.GetComponent<TextMesh>().text = Regex.Unescape(PlayerPrefs.GetString("PositionDieSideText2"));
        PositionSide4.GetComponent<TextMesh>().text = Regex.Unescape(PlayerPrefs.GetString("PositionDieSideText3"));
        PositionSide5.GetComponent<TextMesh>().text = Regex.Unescape(PlayerPrefs.GetString("PositionDieSideText4"));
        PositionSide6.GetComponent<TextMesh>().text = Regex.Unescape(PlayerPrefs.GetString("PositionDieSideText5"));
    }

    public void UpdateDie()
    {
        // Calls the delay which occures after the movement of the die
        StartCoroutine(UpdateDiceDelay());
    }
    
    /// <summary>
    /// The one-second wait only runs if the die was settled when it was called; if it was rolling,
    /// nothing is set up.
    /// </summary>
    private IEnumerator UpdateDiceDelay()
    {
        if(rollComplete)
        {
            yield return new WaitForSeconds(1f);
            SetUpDie();
            SetUpDieText();
            bonusPostionText.text = PlayerPrefs.GetString("ResultsDisplayPositionName2");
        }
    }

    /// <summary>
    /// Scales the picture by its aspect ratio. For example, 200 tall by 100 wide gives a scale of
    /// (0.375, 1); 100 tall by 200 wide gives (1, 0.75).
    /// </summary>
    private void Resize()
    {
        if (height > width)
        {
            float ratioW = width / height;
            float scaleY = 1.0f;
            float scaleX = ratioW * 0.75f;
            positionImage.transform.localScale = new Vector2(scaleX, scaleY);
        }
        else 
        {
            float ratioH = height / width;
            float scaleY = ratioH * 1.5f;
            float scaleX = 1.0f;
            positionImage.transform.localScale = new Vector2(scaleX, scaleY);
        }
    }
    
}
