// Stand-in for the KTInApp billing plug-in: no store is reached, so every purchase answers unpaid and a
// restore finds nothing, saying so.
using System;

public class KTInApp
{
    static readonly KTInApp shared = new KTInApp();

    public static KTInApp SharedController() => shared;

    public void Purchase(string productId, Action<bool> callback = null)
    {
        Console.WriteLine("[billing] " + productId + ": not paid");
        callback?.Invoke(false);
    }

    public void RestorePurchases() => Console.WriteLine("[billing] restore: no purchases");
}
