/*
 * Sends game data to Unity Analytics through one kept instance. Awake keeps the first instance and
 * destroys the GameObject of any later copy. Each send method forwards its arguments to the
 * matching Analytics call, and in the editor also logs the result that call returns. Custom events
 * get three editor-only checks: parameter count, combined key and value length, and "unity" in a
 * key. The checks only log errors; the event is sent either way.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Analytics;

public class AnalyticsManager : MonoBehaviour {

    private static AnalyticsManager instance;

    public static AnalyticsManager Instance { get { return instance; } }

    void Awake()
    {
        // Uses Unity's object-to-bool conversion, which is true while an earlier instance still
        // exists and has not been destroyed.
        if (instance)
        {
            DestroyImmediate(gameObject);
            return;
        }

        instance = this;
    }

    public enum UserGender
    {
        Male,
        Female,
        Unknown
    }

    public void SendCustomGameEvent(string eventName, IDictionary<string, object> eventData)
    {
        //Potential Validations

        if (Application.isEditor)
        { //Validations in Editor not Played on devices

            // More than 9 entries is flagged. Exactly 9 passes.
            if (eventData.Count > 9) //MAX 9 not includeing eventNamePayload
            {
                Debug.LogError("Too many parameters in custom event");
            }
            else if (IsEventDataAboveCharacterLimit(499, eventData)) //500 character max
            {
                // Any total of 499 characters or more is flagged, because the helper compares with
                // >=.
                Debug.LogError("Event data size limit reached");
            }
            else if (DoesEventKeysContainReservedKeyword(eventData)) //reserved Keyword Unity 
            {
                Debug.LogError("Custom EventData key contains reserved keyword");
            }
        }


        if (Application.isEditor)
        {
            Debug.Log(Analytics.CustomEvent(eventName, eventData));
        }
        else
        {
            Analytics.CustomEvent(eventName, eventData);
        }
    }

    public void SendMonetizationEvent(string prodId, decimal price, string currency, string receipt, string signature)
    {
        if (Application.isEditor)
        {

            Debug.Log(Analytics.Transaction(prodId, price, currency, receipt, signature));
        }
        else
        {
            Analytics.Transaction(prodId, price, currency, receipt, signature);
        }
    }

    /// <summary>
    /// Maps to Unity's Gender. Any value other than Male or Female becomes Unknown.
    /// </summary>
    public void SendUserGender(UserGender gen)
    {
        Debug.Log("test");
        Gender g;

        if (gen == UserGender.Male)
        {
            g = Gender.Male;
        }
        else if (gen == UserGender.Female)
        {
            g = Gender.Female;
        }
        else
        {
            g = Gender.Unknown;
        }

        if (Application.isEditor)
        {
            Debug.Log(Analytics.SetUserGender(g));
        }
        else
        {
            Analytics.SetUserGender(g);
        }
    }

    public void SendUserBirthYear(int year)
    {
        if (Application.isEditor)
        {
            Debug.Log(Analytics.SetUserBirthYear(year));
        }
        else
        {
            Analytics.SetUserBirthYear(year);
        }
    }

    //Standard validation for custom event
    private bool IsEventDataAboveCharacterLimit(int limit, IDictionary<string, object> eventData)
    {
        // Sums the key length and the value's ToString length for every entry. For example,
        // dailyRollCount=3 and dailyTotalScore=7 give 14+1+15+1 = 31.
        int count = 0;
        foreach (var item in eventData)
        {
            count += item.Key.Length;
            // Every value must be non-null, since ToString is called on it.
            count += item.Value.ToString().Length;
        }

        Debug.Log(count.ToString());
        if (count >= limit)
        {
            return true;
        }

        return false;

    }

    //Standard validation for custom event
    private bool DoesEventKeysContainReservedKeyword(IDictionary<string, object> eventData)
    {
        foreach (var item in eventData)
        {
            // The match is case-sensitive, so a key containing "Unity" passes this check.
            if (item.Key.Contains("unity"))
            {
                return true;
            }
        }

        return false;
    }

}
