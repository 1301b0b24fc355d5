using System;
using UnityEngine;

public static class DayChange
{
    public static string key_LastNotificationMonth = "LastNotifMonth";
    public static string key_LastNotificationDay = "LastNotifDay";

    /// <summary>
    /// Compares only month and day, so the same date a year later reads as no change.
    /// </summary>
    public static Boolean CheckIfNeedToCreatNotification()
    {
        //if there is not data or any of the data is corrupt, need to create notification
        if ((PlayerPrefs.GetInt(key_LastNotificationDay) == -1) || (!PlayerPrefs.HasKey(key_LastNotificationDay)))
        {
            return true;
        }

        int lastMonth = PlayerPrefs.GetInt(key_LastNotificationMonth);
        int lastDay = PlayerPrefs.GetInt(key_LastNotificationDay);

        //if the last notification is not in the same month or the same day, need to create notification.
        if (lastMonth != DateTime.Now.Month)
        {
            return true;
        }
        if (lastDay != DateTime.Now.Day)
        {
            return true;
        }

        return false;
    }

    //and set lastest notification to today
    public static void SetLastNotificationSetToNow()
    {
        PlayerPrefs.SetInt(key_LastNotificationMonth, DateTime.Now.Month);
        PlayerPrefs.SetInt(key_LastNotificationDay, DateTime.Now.Day);
    }


}
