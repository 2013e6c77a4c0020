// Stand-in for the app store's billing: every purchase answers unpaid. Only a test's own call may
// set answerPaid.
using System;
using UnityEngine;

namespace Stores
{
    public static class Store
    {
        public static bool answerPaid;

        public static void Purchase(string productId, Action<bool> onResult)
        {
            Debug.Log("Store purchase " + productId + (answerPaid ? ": paid" : ": unpaid"));
            onResult(answerPaid);
        }
    }
}
