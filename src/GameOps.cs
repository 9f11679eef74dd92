using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's settings, read at start from Resources/GameOps: one "key=value" a line.
/// </summary>
public class GameOps : MonoBehaviour
{
    [System.Serializable]
    public class AchiRewardsData
    {
        public int CarCollector;
        public int RookieStuntman;
        public int SemiProStuntman;
        public int StuntMaster;
        public int RichMan;
        public int FatCat;
        public int Tycoon;
        public int Persistent;
        public int Racer;
        public int Lightning;
        public int Champion;
        public int StarCollector;
        public int DoubleFlip;
        public int TripleFlip;
        public int QuadrupleFlip;
    }

    public bool isOn;
    public AchiRewardsData AchiRewards = new AchiRewardsData();
    public int UpgradePrice;

    private Dictionary<string, string> _values;

    void Awake()
    {
        _values = Utility.ReadValues("GameOps");
        if (_values == null) return;
        // Each reward's key is "achi." and the achievement's name.
        foreach (var field in typeof(AchiRewardsData).GetFields())
            field.SetValue(AchiRewards, GetValue("achi." + field.Name));
        UpgradePrice = GetValue("upgrade.price");
        isOn = true;
    }

    private int GetValue(string key)
    {
        return int.Parse(_values[key]);
    }

    /// <summary>
    /// car is like "car_2"; the key is "car_2.health".
    /// </summary>
    public int GetCarParam(string car, string param)
    {
        return GetValue(car + "." + param);
    }

    public int GetCarParam(string car, string param, string sub)
    {
        return GetValue(car + "." + param + "." + sub);
    }

    /// <summary>
    /// Minutes between two daily bonuses.
    /// </summary>
    public int GetDailyTime()
    {
        return GetValue("daily.time");
    }

    public int GetDailyReward(int day)
    {
        return GetValue("daily.reward." + day);
    }

    /// <summary>
    /// All the stars needed to open the pack.
    /// </summary>
    public int GetPackStars(int pack)
    {
        return GetValue("pack." + pack + ".stars");
    }

    public int GetMoneytierPack(int tier)
    {
        return GetValue("moneytier." + tier);
    }
}
