/*
 * Drives the results UI every frame from the settled flags of the two dice. Before firstRoll is
 * set, the results panel stays hidden. Once both dice rest, it enables the roll button and shows
 * the panel. It shows the banner and adds to the score once per resting period. While either die
 * moves, it hides the panel, disables the button and rearms that once-only flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class DiceManager : MonoBehaviour {

    public ScoreManager sm;
    public TimeManager tm;
    public AdManager am;
    public Die1 d1;
    public Die2 d2;
    public bool firstRoll;
    
    public bool rollsComplete;
    public GameObject resultsPanel;
    public bool panelIsOpen;
    private float displayTimer;
    public float alphaStart;
    public GameObject RollButton;
    private bool disabledButton;
    private bool bannerShown;
	// Use this for initialization
	void Start () {
        firstRoll = false;
        displayTimer = 3f;
        alphaStart = 0f;
        bannerShown = false;
	}
	
	// Update is called once per frame
	void Update () {
		  
        if (d1.rollComplete && d2.rollComplete)
        {
            rollsComplete = true;
        }
        else
        {
            rollsComplete = false;
        }

        if (!firstRoll)
        {
            resultsPanel.SetActive(false);
        }
        else
        {
            if (rollsComplete )
            {
                RollButton.GetComponent<Button>().interactable = true;
                resultsPanel.SetActive(true);

                if (bannerShown == false)
                {
                    am.ShowBanner();
                    bannerShown = true;
                    sm.AddToScore();
                }

            }
            if (!rollsComplete)
            {
                resultsPanel.SetActive(false);
                RollButton.GetComponent<Button>().interactable = false;
                bannerShown = false;
            }


        }

	}
}
