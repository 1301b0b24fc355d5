using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Keeps the score in memory and in PlayerPrefs, pays the per-roll points and bonuses, and counts
/// rolls toward ads and promos.
/// </summary>
public class ScoreManager : MonoBehaviour
{
    public AdManager am;
    public AudioPlay ap;
    public Die1 d1;
    public Die2 d2;
    public float Score;
    public Text ScoreText;
    public bool hasAwarded;

    public GameObject BonusPanel;
    public int bonusScore;
    public Text bonusScoretext;
    public int countDownScore;

    public GameObject PromoPanel;
    public int promoCount;

    public int everythingUnlocked;

    // Start is called before the first frame update
    void Start()
    {
        Score = 0;
        // A missing or zero saved score reads as 0, so it is stored again as 0.
        if(PlayerPrefs.GetFloat("Score") > 0)
        {
            Score = PlayerPrefs.GetFloat("Score");
        }
        else
        {
            Score = 0;
            PlayerPrefs.SetFloat("Score", Score);
        }
        ScoreText.text = Score.ToString("0");

        hasAwarded = false;
        BonusPanel.SetActive(false);

        promoCount = 0;
        PromoPanel.SetActive(false);

        // Reads the EverythingUnlocked key; when it is missing, 0 is written under it.
        if(PlayerPrefs.HasKey("EverythingUnlocked"))
        {
            everythingUnlocked = PlayerPrefs.GetInt("EverythingUnlocked");
        }
        else
        {
            everythingUnlocked = 0;
            PlayerPrefs.SetInt("EverythingUnlocked", everythingUnlocked);
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void AddToScore()
    {
        
        // When everything is unlocked, rolls give no points and do not advance the ad or promo
        // counters.
        if (everythingUnlocked == 1)
        {
            return;
        }

        //Check to see that the bonus has not already been awarded
        if (!hasAwarded)
        {
            
            // Checks for the dice in the middle
            if (d1.sideUp == 3 && d2.sideUp == 3)
            {
                BonusPanel.SetActive(true);
                bonusScore = 15;
                StartCoroutine(AwardBonus());
                d1.locationBonusSet = 0;
                d2.positionBonusSet = 0;
            }
            else if(d1.sideUp == 3)
            {
                BonusPanel.SetActive(true);
                bonusScore = 3;
                StartCoroutine(AwardBonus());
                d1.locationBonusSet = 0;
            }
            else if(d2.sideUp == 3)
            {
                BonusPanel.SetActive(true);
                bonusScore = 3;
                StartCoroutine(AwardBonus());
                d2.positionBonusSet = 0;
            }
            else
            {
            // Adds just points if no dice is there
                Score = Score + 1;
                ScoreText.text = Score.ToString("0");
                PlayerPrefs.SetFloat("Score", Score);
            }
            // Sets the bonus to true so that the code cannot be hacked to keep giving you the dice points
            
            am.adCount = am.adCount + 1;
            hasAwarded = true;
            RunAd();
            RunPromo();
        }
    }

    public void RunPromo()
    {
        // Counts from 0 to 9 before opening, so the promo shows on every tenth awarded roll.
        if(promoCount >= 9)
        {
            PromoPanelOpen();
            promoCount = 0;
        }
        else
        {
            promoCount = promoCount + 1;
        }
    }
    public void PromoPanelOpen()
    {
        PromoPanel.SetActive(true);
    }
    public void PromoPanelClose()
    {
        PromoPanel.SetActive(false);
    }

    public void RunAd()
    {
        if(am.adCount == 7)
        {
            am.ShowInterstitial();
        }
    }

    /// <summary>
    /// Adds the bonus one point at a time with a countdown. The loop is bounded by a copy because
    /// bonusScore itself goes down. Small bonuses tick every 0.7 s and large ones every 0.2 s: 15
    /// points take about 3 s, and 3 points take about 2.1 s.
    /// </summary>
    private IEnumerator AwardBonus()
    {
        //Set the CountDown Score
        countDownScore = bonusScore;

        float waitTime;

        if(bonusScore <= 3)
        {
            waitTime = 0.7f;
            ap.SmallBonusPlay();
        }
        else
        {
            waitTime = 0.2f;
            ap.BigBonusPlay();
        }

        //Adds the Dice score to the Prefs and to the user script
        for (int i = 0; i < countDownScore; i++)
        {
            bonusScoretext.text = bonusScore.ToString();
            yield return new WaitForSeconds(waitTime);
            bonusScore = bonusScore - 1;
            bonusScoretext.text = bonusScore.ToString();
            Score = Score + 1;
            ScoreText.text = Score.ToString("0");
            PlayerPrefs.SetFloat("Score", Score);
        }
        bonusScoretext.text =  bonusScore.ToString();

        yield return new WaitForSeconds(waitTime);

        CloseBonusPanel();
    }

    public void CloseBonusPanel()
    {
        BonusPanel.SetActive(false);
    }

    public void CrushScore()
    {
        // The score changes only in memory; it is not written to PlayerPrefs here.
        Score = Score + 2000;
        ScoreText.text = Score.ToString("0");
    }


}
