// Stand-in for the Google Play billing plug-in: answers as a store would, but never takes a payment.
// Purchases fail and nothing is owned, unless a test's own call sets TestMakePurchasesSucceed.
using System;
using System.Collections.Generic;

namespace Billing
{
    public static class BillingStore
    {
        static List<string> owned = new List<string>();   // not readonly: a new run starts with nothing owned

        // Test-only: purchases succeed (and are then owned, so they can be restored).
        public static bool TestMakePurchasesSucceed;

        public static string GetPrice(string productId) { return "€ 2,99"; }

        public static void Purchase(string productId, Action<bool> onDone)
        {
            bool paid = TestMakePurchasesSucceed;
            if (paid && !owned.Contains(productId)) owned.Add(productId);
            onDone(paid);
        }

        public static void RestorePurchases(Action<string[]> onDone) { onDone(owned.ToArray()); }
    }
}
