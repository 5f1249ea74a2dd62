using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's state: static fields read and written by every screen. The component sits in the first
/// scene, survives scene loads, loads the saved values on Awake and saves them on quit or pause.
/// </summary>
public class GameManager : MonoBehaviour
{
    // Progress and wallet. key_stage is the newest open stage (0-based), stage the one being played
    // (0..59 normal, 60..65 bosses, 66 endless). levelPlayer runs 1..60.
    public static int key_stage, stage, levelPlayer = 1, Exp, totalCoin, totalGem, totalHP;
    /// <summary>Exp to reach the next level, read at levelPlayer - 1: level 1 needs 100, level 10 needs 10000.</summary>
    public static int[] ExpMaxlevelPlayer = BuildExpTable();
    /// <summary>Clears per stage 0..65; 0 until the first clear, which pays the first-clear bonus.</summary>
    public static int[] bonusStage = new int[66];

    // Equipment. A level of 0 is not owned; tables are read at level - 1. -1 is no skin / no pet.
    public static int idWp, idGun, idSkin = -1, idPet = -1;
    public static int[] levelWeapon = { 1, 0, 0, 0, 0, 0 }, levelGun = { 1, 0, 0, 0, 0, 0 };
    public static int[] levelSkin = new int[8], levelPet = new int[3];
    /// <summary>Icon of each weapon at each tier (level / 5, 0..4).</summary>
    public static string[][] nameSpriteWeapon = BuildWeaponSprites();

    // Missions: progress counters, tiers claimed (0..6) and the daily set, reset when the day changes.
    public static int[] progressMission = new int[10], receive = new int[10];
    public static int[] progressMissionDaily = new int[6], receiveDaily = new int[6];
    public static int saveDay, saveYear;

    // Settings and flow. key_sound / key_music: 1 is on. _languageSave: a SystemLanguage name.
    // Tutorial: 0 for a new player, 5 and above when done. isShowAds: 0 shows full-screen ads.
    public static int key_sound = 1, key_music = 1, Tutorial, rate, countAds, isShowAds, countPack;
    public static string _languageSave = "English";
    /// <summary>Number of packs on sale; packUnlock[i] is 1 once pack i is bought.</summary>
    public static int packCount = 4;
    public static int[] packUnlock = new int[4];
    /// <summary>The free gift rolled (0 coins, 1 potion, 2 gems; 3 while in a stage), for the ad reward.</summary>
    public static int BonusGift;

    // The running stage, not saved.
    public static List<GameObject> AllEnemy = new List<GameObject>();
    public static bool isStop, isDmg, isMSGamePlay;
    public static int coinDrop, gemDrop, countEnemy, TutorialNoSave;

    /// <summary>The waves of each normal stage 0..59: DataInstace[stage][wave] = enemy ids (0..16) to spawn.</summary>
    public static int[][][] DataInstace = BuildWaves();

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        Load();
    }

    void OnApplicationQuit()
    {
        Save();
    }

    void OnApplicationPause(bool paused)
    {
        if (paused)
            Save();
    }

    // More waves, larger waves and more kinds of enemy as stages rise (their stats rise with the
    // stage in EnemyController). Stage 0: 3 waves of 2-3 of ids 0..2; stage 59: 8 waves of 6-9 of ids 0..16.
    static int[][][] BuildWaves()
    {
        int[][][] table = new int[60][][];
        for (int s = 0; s < 60; s++)
        {
            int kinds = Mathf.Min(17, 3 + s / 3);
            table[s] = new int[3 + s / 10][];
            for (int w = 0; w < table[s].Length; w++)
            {
                table[s][w] = new int[2 + w / 2 + s / 12];
                for (int e = 0; e < table[s][w].Length; e++)
                    table[s][w][e] = (s + w * 2 + e) % kinds;
            }
        }
        return table;
    }

    static int[] BuildExpTable()
    {
        int[] exp = new int[60];
        for (int i = 0; i < exp.Length; i++)
            exp[i] = 100 * (i + 1) * (i + 1);
        return exp;
    }

    static string[][] BuildWeaponSprites()
    {
        string[][] names = new string[6][];
        for (int w = 0; w < 6; w++)
        {
            names[w] = new string[5];
            for (int t = 0; t < 5; t++)
                names[w][t] = "wp" + w + "_" + t;
        }
        return names;
    }

    /// <summary>Sets every saved value from PlayerPrefs, with the new-player default where a key is missing.</summary>
    public static void Load()
    {
        key_stage = PlayerPrefs.GetInt("key_stage", 0);
        stage = PlayerPrefs.GetInt("stage", 0);
        levelPlayer = PlayerPrefs.GetInt("levelPlayer", 1);
        Exp = PlayerPrefs.GetInt("Exp", 0);
        totalCoin = PlayerPrefs.GetInt("totalCoin", 0);
        totalGem = PlayerPrefs.GetInt("totalGem", 0);
        totalHP = PlayerPrefs.GetInt("totalHP", 0);
        bonusStage = GetArray("bonusStage", new int[66]);
        idWp = PlayerPrefs.GetInt("idWp", 0);
        idGun = PlayerPrefs.GetInt("idGun", 0);
        idSkin = PlayerPrefs.GetInt("idSkin", -1);
        idPet = PlayerPrefs.GetInt("idPet", -1);
        levelWeapon = GetArray("levelWeapon", new int[] { 1, 0, 0, 0, 0, 0 });
        levelGun = GetArray("levelGun", new int[] { 1, 0, 0, 0, 0, 0 });
        levelSkin = GetArray("levelSkin", new int[8]);
        levelPet = GetArray("levelPet", new int[3]);
        progressMission = GetArray("progressMission", new int[10]);
        receive = GetArray("receive", new int[10]);
        progressMissionDaily = GetArray("progressMissionDaily", new int[6]);
        receiveDaily = GetArray("receiveDaily", new int[6]);
        saveDay = PlayerPrefs.GetInt("saveDay", 0);
        saveYear = PlayerPrefs.GetInt("saveYear", 0);
        key_sound = PlayerPrefs.GetInt("key_sound", 1);
        key_music = PlayerPrefs.GetInt("key_music", 1);
        _languageSave = PlayerPrefs.GetString("_languageSave", "English");
        Tutorial = PlayerPrefs.GetInt("Tutorial", 0);
        rate = PlayerPrefs.GetInt("rate", 0);
        countAds = PlayerPrefs.GetInt("countAds", 0);
        isShowAds = PlayerPrefs.GetInt("isShowAds", 0);
        countPack = PlayerPrefs.GetInt("countPack", 0);
        packUnlock = GetArray("packUnlock", new int[4]);
    }

    /// <summary>Writes every saved value to PlayerPrefs and the PlayerPrefs file.</summary>
    public static void Save()
    {
        PlayerPrefs.SetInt("key_stage", key_stage);
        PlayerPrefs.SetInt("stage", stage);
        PlayerPrefs.SetInt("levelPlayer", levelPlayer);
        PlayerPrefs.SetInt("Exp", Exp);
        PlayerPrefs.SetInt("totalCoin", totalCoin);
        PlayerPrefs.SetInt("totalGem", totalGem);
        PlayerPrefs.SetInt("totalHP", totalHP);
        SetArray("bonusStage", bonusStage);
        PlayerPrefs.SetInt("idWp", idWp);
        PlayerPrefs.SetInt("idGun", idGun);
        PlayerPrefs.SetInt("idSkin", idSkin);
        PlayerPrefs.SetInt("idPet", idPet);
        SetArray("levelWeapon", levelWeapon);
        SetArray("levelGun", levelGun);
        SetArray("levelSkin", levelSkin);
        SetArray("levelPet", levelPet);
        SetArray("progressMission", progressMission);
        SetArray("receive", receive);
        SetArray("progressMissionDaily", progressMissionDaily);
        SetArray("receiveDaily", receiveDaily);
        PlayerPrefs.SetInt("saveDay", saveDay);
        PlayerPrefs.SetInt("saveYear", saveYear);
        PlayerPrefs.SetInt("key_sound", key_sound);
        PlayerPrefs.SetInt("key_music", key_music);
        PlayerPrefs.SetString("_languageSave", _languageSave);
        PlayerPrefs.SetInt("Tutorial", Tutorial);
        PlayerPrefs.SetInt("rate", rate);
        PlayerPrefs.SetInt("countAds", countAds);
        PlayerPrefs.SetInt("isShowAds", isShowAds);
        PlayerPrefs.SetInt("countPack", countPack);
        SetArray("packUnlock", packUnlock);
        PlayerPrefs.Save();
    }

    // An array is kept as one comma-joined string; missing or unreadable entries keep the default.
    static void SetArray(string key, int[] values)
    {
        PlayerPrefs.SetString(key, string.Join(",", values));
    }

    static int[] GetArray(string key, int[] defaults)
    {
        string saved = PlayerPrefs.GetString(key, "");
        if (saved == "")
            return defaults;
        string[] parts = saved.Split(',');
        for (int i = 0; i < defaults.Length && i < parts.Length; i++)
        {
            int value;
            if (int.TryParse(parts[i], out value))
                defaults[i] = value;
        }
        return defaults;
    }
}
