// Stand-in for the app store's in-app billing (Google Play / App Store): a plain store that answers unpaid;
// only a test's own call (Store.PayNext) makes the next purchase pay.
using System.Collections.Generic;

public static class Store
{
    /// <summary>Set by a test: the next purchase is paid. Cleared by that purchase.</summary>
    public static bool PayNext;

    /// <summary>Every product asked for, in order.</summary>
    public static readonly List<string> Requests = new List<string>();

    /// <summary>Asks the store for a product; true when it was paid.</summary>
    public static bool Purchase(string productId)
    {
        Requests.Add(productId);
        bool paid = PayNext;
        PayNext = false;
        return paid;
    }
}
