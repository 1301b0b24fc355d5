/*
 * Keeps a daily roll count and score in PlayerPrefs and reports them once per calendar day. Start
 * asks DayChange whether the stored month or day differs from today. If it does, the totals are
 * sent as a custom event, reset to zero, and today is saved. Otherwise the counters are reloaded
 * from PlayerPrefs. Button handlers add one to both counters and save at once, or send fixed
 * sample monetization, gender and birth year data. All sends go through AnalyticsManager.Instance,
 * which must already exist.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;


public class AnalyticsTestScript : MonoBehaviour
{
    private int dailyRollCount;

    private int dailyTotalScore;

    public static string key_LastNotificationMonth = "LastNotifMonth";

    public static string key_LastNotificationDay = "LastNotifDay";




    // Use this for initialization
    void Start()
    {
        if (DayChange.CheckIfNeedToCreatNotification() == true)
        {
            // The totals are sent before today's date is saved, so a failure in between leaves the
            // day marked unsent.
            DailyCustomEvents();
            DayChange.SetLastNotificationSetToNow();
        }
        else
        {
            // this sets the score 
            dailyRollCount = PlayerPrefs.GetInt("DailyRollCount");
            // Writes back the value just read, which creates the key with 0 on a first run.
            PlayerPrefs.SetInt("DailyRollCount", dailyRollCount);
            dailyTotalScore = PlayerPrefs.GetInt("DailyTotalScore");
            PlayerPrefs.SetInt("DailyTotalScore", dailyTotalScore);
        }

    }

    public void DailyCustomEvents()
    {
        dailyRollCount = PlayerPrefs.GetInt("DailyRollCount");
        dailyTotalScore = PlayerPrefs.GetInt("DailyTotalScore");

        AnalyticsManager.Instance.SendCustomGameEvent("customTest", new Dictionary<string, object> {
                    { "dailyRollCount", dailyRollCount }, { "dailyTotalScore", dailyTotalScore}
        });

        // Zeroed after sending so the new day starts counting from 0.
        dailyRollCount = 0;
        PlayerPrefs.SetInt("DailyRollCount", dailyRollCount);
        dailyTotalScore = 0;
        PlayerPrefs.SetInt("DailyTotalScore", dailyTotalScore);
    }

    public void OnClickAddToDailyRoll()
    {

        // Both counters go up by one per click. Score therefore always equals the roll count.
        dailyRollCount = dailyRollCount + 1;
        PlayerPrefs.SetInt("DailyRollCount", dailyRollCount);

        dailyTotalScore = dailyTotalScore + 1;
        PlayerPrefs.SetInt("DailyTotalScore", dailyTotalScore);



        Debug.Log("Daily Roll = " + dailyRollCount);
    }


    public void OnClickMonetizationEvent()
    {
        AnalyticsManager.Instance.SendMonetizationEvent("12345abcde", 0.99m, "USD", null, null);
    }

    public void OnClickSendUserGender()
    {
        AnalyticsManager.Instance.SendUserGender(AnalyticsManager.UserGender.Male);
    }

    public void OnClickSendUserBirthYear()
    {
        AnalyticsManager.Instance.SendUserBirthYear(1990);
    }
}
