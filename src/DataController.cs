using System;

/// <summary>
/// Balance tables of skins, weapons and guns, indexed [id][level - 1]. Values rise with level and
/// with id (later items are the dearer ones in the shop).
/// </summary>
public static class DataController
{
    // Skins: 8 skins x 10 levels.
    public static int[][] damageSkin = Table(8, 10, (s, l) => 20 + 20 * s + 20 * l);
    public static int[][] hpSkin = Table(8, 10, (s, l) => 200 + 200 * s + 200 * l);
    /// <summary>Percent of enemy hits dodged.</summary>
    public static int[][] dodgeSkin = Table(8, 10, (s, l) => 2 + s / 2 + l);
    /// <summary>
    /// Percent bonus: attack speed for skin 0 (the shop shows it as 0.1..0.5, so the same steps
    /// here), crit for skins 1 and 4, health for 2, 3 and 7, damage for 5 and 6.
    /// </summary>
    public static int[][] specialSkin = Table(8, 10, (s, l) => s == 0 ? 10 * Math.Max(1, (l + 1) / 2) : 5 * (l + 1));

    // Weapons: 6 weapons x 20 levels.
    public static int[][] damageWp = Table(6, 20, (w, l) => 20 + 20 * w + (10 + 5 * w) * l);
    public static int[][] critchanceWp = Table(6, 20, (w, l) => 5 + w + l / 2);
    /// <summary>Percent chance of the weapon's effect per hit; weapon 0 has none.</summary>
    public static int[][] EffChanceWp = Table(6, 20, (w, l) => w == 0 ? 0 : 5 + w + l);
    /// <summary>Attack speed in percent, 100 is normal.</summary>
    public static int[][] atkSpeedWp = Table(6, 20, (w, l) => 100 + 2 * l);
    /// <summary>The same as the shop shows it, 1.0 is normal.</summary>
    public static float[][] atkSpeedWpShop = Shop(atkSpeedWp);

    // Guns: 6 guns x 20 levels.
    public static int[][] damageGun = Table(6, 20, (g, l) => 30 + 25 * g + (10 + 5 * g) * l);
    public static int[][] critchanceGun = Table(6, 20, (g, l) => 5 + g + l / 2);
    /// <summary>The magazine: pistol 8, MP5 12, shotgun 5, sniper 3, then 6 and 4, one more every 4 levels.</summary>
    public static int[][] numberBulletGun = Table(6, 20, (g, l) => new int[] { 8, 12, 5, 3, 6, 4 }[g] + l / 4);
    public static int[][] atkSpeedGun = Table(6, 20, (g, l) => 100 + 2 * l);
    public static float[][] atkSpeedGunShop = Shop(atkSpeedGun);

    static int[][] Table(int ids, int levels, Func<int, int, int> value)
    {
        int[][] table = new int[ids][];
        for (int i = 0; i < ids; i++)
        {
            table[i] = new int[levels];
            for (int l = 0; l < levels; l++)
                table[i][l] = value(i, l);
        }
        return table;
    }

    static float[][] Shop(int[][] percent)
    {
        float[][] table = new float[percent.Length][];
        for (int i = 0; i < percent.Length; i++)
        {
            table[i] = new float[percent[i].Length];
            for (int l = 0; l < percent[i].Length; l++)
                table[i][l] = percent[i][l] / 100f;
        }
        return table;
    }
}
