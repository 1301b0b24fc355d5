// Stand-in for Unity's analytics service (UnityEngine.Analytics). Not the service: each event is
// written to the log with its data and answered Ok.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok }

    public enum Gender { Male, Female, Unknown }

    public static class Analytics
    {
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData) =>
            Send("CustomEvent " + customEventName + " {" + string.Join(", ", eventData.Select(p => p.Key + ": " + p.Value)) + "}");

        /// <summary>
        /// This stub ignores the receipt and signature, unlike Unity, which sends them with the
        /// transaction for receipt checking.
        /// </summary>
        public static AnalyticsResult Transaction(string productId, decimal amount, string currency, string receiptPurchaseData, string signature) =>
            Send("Transaction " + productId + " " + amount + " " + currency);

        public static AnalyticsResult SetUserGender(Gender gender) => Send("SetUserGender " + gender);

        public static AnalyticsResult SetUserBirthYear(int birthYear) => Send("SetUserBirthYear " + birthYear);

        static AnalyticsResult Send(string line)
        {
            Debug.Log("Analytics." + line);
            return AnalyticsResult.Ok;
        }
    }
}
