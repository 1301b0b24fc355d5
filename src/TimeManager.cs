/*
 * Counts the timer down each frame, stops it at zero and shows it as whole seconds. Start picks
 * 15–60 seconds; StartTimer picks a new value of 30–90 seconds after a one-second delay.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class TimeManager : MonoBehaviour {

	public Text timerText;
	public float timer;

	// Use this for initialization
	void Start () {

		timer = Random.Range(15f, 60f);
        

	}

	// Update is called once per frame
	void Update () {

		if (timer <= 0)
		{
			timer = 0;

			timerText.text = timer.ToString("f0");

		}
		else
		{
			timer -= Time.deltaTime;

			timerText.text = timer.ToString("f0");

		}

	}

	public void StartTimer()
	{
		StartCoroutine(TimerStart());
	}

	IEnumerator TimerStart()
	{
		
		yield return new WaitForSeconds(1);

        timer = Random.Range(30f, 90f);

    }

}
