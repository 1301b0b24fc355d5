using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Throws one die with a random sideways push and spin, but only when the dice manager reports that
/// all rolls are done.
/// </summary>
public class RollDie : MonoBehaviour
{
    //Gets the Dice Manager Scritps
    public DiceManager dm;
    public ScoreManager sm;

    //Holds the force variables
    public ForceMode forceModeUp;
    public ForceMode forceModeTourque;
    public Rigidbody die;
    public float xForce;
    public float zForce;
    public float forceAmount = 3f;
    public float torqueAmount = 2f;

    public void ApplyForceToDie()
    {
        //First move "sets" the die up 
        if(dm.rollsComplete)
        {
            StartCoroutine(RollWait());
        }
    }

    /// <summary>
    /// Waiting zero seconds puts the throw off by one frame before the die is pushed.
    /// </summary>
    private IEnumerator RollWait()
    {
        //this is used to set the die before going into the corroutine
        yield return new WaitForSeconds(0f);
        RollDice();
        FirstRollTrue();
    }

    public void FirstRollTrue()
    {
        dm.firstRoll = true;
    }
    /// <summary>
    /// Int Range excludes 3, so each axis gets a whole number from -3 to 2. The same values are
    /// used for both force and torque.
    /// </summary>
    public void RollDice()
    {
        // Dice Forces of movement
        xForce = UnityEngine.Random.Range(-3, 3);
        zForce = UnityEngine.Random.Range(-3, 3);
        die.AddForce(xForce, forceAmount, zForce, forceModeUp);
        die.AddTorque(xForce, torqueAmount, zForce, forceModeTourque);

        // Lets ScoreManager pay out once for this new roll.
        sm.hasAwarded = false;
    }

}
