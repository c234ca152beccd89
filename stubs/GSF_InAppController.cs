// Stand-in for the GSF in-app billing controller, which is not reachable here: it always answers
// unpaid, prints that the purchase did not go through, and never sets RemoveAds.
using System;

public class GSF_InAppController
{
    public static GSF_InAppController Instance = new GSF_InAppController();

    public void BuyInAppProduct(int product)
    {
        Console.WriteLine("Billing: product " + product + " not bought, the purchase did not go through");
    }
}
