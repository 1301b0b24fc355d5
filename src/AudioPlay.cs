/*
 * One AudioSource plays every sound here: each method swaps in its clip and calls Play, so a new
 * sound cuts off whatever was playing. A roll sound plays only once both dice have finished
 * (dm.rollsComplete), and it clears both landed flags. Each landing method waits two seconds, then
 * plays the landing clip only if its die's flag is still false, and sets the flag. This gives at
 * most one landing sound per die per roll. Start sets both flags true, so landing calls made
 * before the first roll stay silent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AudioPlay : MonoBehaviour
{
    public DiceManager dm;

    public AudioSource rollButtonSound;
    public AudioClip rollButtonClip;
    public AudioClip dieStopsMoving;
    /// <summary>
    /// Stays false from a roll until die 1's landing sound has played, so repeated landing calls
    /// during one roll play only once.
    /// </summary>
    private bool d1Landed;
    private bool d2Landed;

    public AudioClip buttonClick;
    public AudioClip bigBonusClip;
    public AudioClip smallBonusClip;
    public AudioClip purchasedItemClip;

    // Start is called before the first frame update
    void Start()
    {
        d1Landed = true;
        d2Landed = true;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void RollButtonSound()
    {
        // Returns False if the dice are not landed
        if (!dm.rollsComplete)
        {
            // While the dice are still moving, no sound plays and the landed flags keep their
            // values.
            return;
        }

        //Picks the Clic clip and plays it
        rollButtonSound.clip = rollButtonClip;
        rollButtonSound.Play();
        
        // Clearing both flags arms each die's landing sound once for this roll.
        d1Landed = false;
        d2Landed = false;
 
    }

    public void dieStopsMovingSoundD1()
    {
        StartCoroutine(playD1Sound());

    }

    private IEnumerator playD1Sound()
    {
        // The flag is read two seconds after the call, so several calls made during a roll each
        // start a coroutine, but only the first to finish finds false and plays.
        yield return new WaitForSeconds(2f);

        if (d1Landed) 
        {
            // The die already landed, so this ends the coroutine with no sound.
            yield return new WaitForSeconds(0f);
        }
        else
        {
            rollButtonSound.clip = dieStopsMoving;
            rollButtonSound.Play();
            d1Landed = true;
        }
    }

    public void dieStopsMovingSoundD2()
    {
        StartCoroutine(playD2Sound());

    }

    private IEnumerator playD2Sound()
    {
        yield return new WaitForSeconds(2f);

        if (d2Landed) 
        {
            yield return new WaitForSeconds(0f);
        }
        else
        {
            rollButtonSound.clip = dieStopsMoving;
            rollButtonSound.Play();
            d2Landed = true;
        }
    }
    
    public void ButtonClick()
    {
        rollButtonSound.clip = buttonClick;
        rollButtonSound.Play();
    }

    public void BigBonusPlay()
    {
        rollButtonSound.clip = bigBonusClip;
        rollButtonSound.Play();
    }

    public void SmallBonusPlay()
    {
        rollButtonSound.clip = smallBonusClip;
        rollButtonSound.Play();
    }

    public void PurchasedItemPlay()
    {
        rollButtonSound.clip = purchasedItemClip;
        rollButtonSound.Play();
    }

}
