using System;
using UnityEngine;

/// <summary>
/// In-app purchases through the store. A product id ends in what it holds: "&lt;n&gt;gold" or
/// "&lt;n&gt;diamond" bundles, the four packs of SystemPackController (in its order) or the pet.
/// Nothing is granted unless the store answers paid.
/// </summary>
public static class InappController
{
    static readonly string[] packs = { "starterpack", "sniperpack", "ninjapack", "warriorpack" };

    public static void Buy(string productId)
    {
        if (!Store.Purchase(productId))
            return;
        string item = productId.Substring(productId.LastIndexOf('.') + 1);
        int pack = Array.IndexOf(packs, item);
        if (item.EndsWith("gold"))
            GameManager.totalCoin += int.Parse(item.Substring(0, item.Length - "gold".Length));
        else if (item.EndsWith("diamond"))
            GameManager.totalGem += int.Parse(item.Substring(0, item.Length - "diamond".Length));
        else if (pack >= 0)
            GameManager.packUnlock[pack] = 1;
        else if (item == "pet")
            GameManager.levelPet[2] = 1;
    }
}
