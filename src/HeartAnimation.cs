/*
 * Every frame, the score is compared with the stored "PriceBump" value to drive the Animator. A
 * score at or above that value fires "isBeating", and a lower one fires "isNotBeating".
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HeartAnimation : MonoBehaviour
{
    public ScoreManager sm;
    public ShopScrollList ssl;

    private Animator anim;
    
    private float heartPumpValue;

    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();
        heartPumpValue = PlayerPrefs.GetFloat("PriceBump");
        // A missing key reads as 0, so the first run stores 5 as the threshold.
        if(heartPumpValue == 0)
        {
            heartPumpValue = 5f;
            PlayerPrefs.SetFloat("PriceBump", heartPumpValue);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // The value is re-read each frame, so changes written by other code take effect at once.
        heartPumpValue = PlayerPrefs.GetFloat("PriceBump");
        if (sm.Score >= heartPumpValue)
        {
            anim.SetTrigger("isBeating");
        }
        else
        {
            anim.SetTrigger("isNotBeating");
        }

    }

    private IEnumerator isWalking()
    {
        yield return new WaitForSeconds(1f);
    }
}
