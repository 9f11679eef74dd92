using System.IO;
using UnityEngine;

/// <summary>
/// Keeps the coins, the cars bought in the shop and the levels' stars, each in its own save file.
/// </summary>
public class ProgressManager : MonoBehaviour
{
    [System.Serializable]
    public class CarProgress
    {
        public int Sticker;
        public int Wheels;
        public int Color_;
        public bool Magnet;
        public bool DoubleTurbo;
        public bool Multiplier;
    }

    [System.Serializable]
    public class LevelProgress
    {
        public bool isOpened;
        public int stars;
    }

    public const int PacksCount = 4;
    public const int LevelsInPack = 12;

    public int ActiveCar = 1;
    public int ActivePack = 1;
    public bool FocusedOnPacks = true;

    private int _coins;
    private CarProgress[] _cars = new CarProgress[4];
    private LevelProgress[,] _levels = new LevelProgress[PacksCount, LevelsInPack];
    private char SEP = ' ';

    public string FileShopPath { get { return Utility.SavePath + "Shop.txt"; } }
    public string FileLevelsPath { get { return Utility.SavePath + "Levels.txt"; } }
    public string FileDailyPath { get { return Utility.SavePath + "Daily.txt"; } }
    public string FileAchiPath { get { return Utility.SavePath + "Achievements.txt"; } }

    /// <summary>
    /// Every new total is handed to the achievements, which count it for RichMan, FatCat and Tycoon.
    /// </summary>
    public int Coins
    {
        get { return _coins; }
        set
        {
            _coins = value;
            Managers.Achievements.AddCoin(_coins);
        }
    }

    public bool ShopUpgradeAvailable
    {
        get { return Coins >= Managers.GameOps.UpgradePrice; }
    }

    void Awake()
    {
        LoadShopProgress();
        LoadLevelsProgress();
    }

    public CarProgress Car()
    {
        return Car(ActiveCar);
    }

    public CarProgress Car(int number)
    {
        return _cars[number - 1];
    }

    public void SaveShopProgress()
    {
        var sw = new StreamWriter(FileShopPath);
        sw.WriteLine(_coins);
        sw.WriteLine(ActiveCar);
        foreach (var car in _cars)
            sw.WriteLine(string.Join(SEP, car.Sticker, car.Wheels, car.Color_, car.Magnet, car.DoubleTurbo, car.Multiplier));
        sw.Close();
    }

    private void LoadShopProgress()
    {
        for (int i = 0; i < _cars.Length; i++) _cars[i] = new CarProgress();
        if (!File.Exists(FileShopPath)) return;

        string[] lines = File.ReadAllLines(FileShopPath);
        // Read into the field, not through Coins, so loading counts no coin achievement.
        _coins = int.Parse(lines[0]);
        ActiveCar = int.Parse(lines[1]);
        for (int i = 0; i < _cars.Length; i++)
        {
            string[] s = lines[i + 2].Split(SEP);
            _cars[i].Sticker = int.Parse(s[0]);
            _cars[i].Wheels = int.Parse(s[1]);
            _cars[i].Color_ = int.Parse(s[2]);
            _cars[i].Magnet = bool.Parse(s[3]);
            _cars[i].DoubleTurbo = bool.Parse(s[4]);
            _cars[i].Multiplier = bool.Parse(s[5]);
        }
    }

    public LevelProgress Level(int pack, int level)
    {
        return _levels[pack - 1, level - 1];
    }

    /// <summary>
    /// One line a level, pack by pack: "True 3" is opened with three stars. With no file only the
    /// first level of the first pack is open.
    /// </summary>
    public void LoadLevelsProgress()
    {
        string[] lines = File.Exists(FileLevelsPath) ? File.ReadAllLines(FileLevelsPath) : new string[0];
        for (int i = 0; i < _levels.Length; i++)
        {
            var level = new LevelProgress();
            if (i < lines.Length)
            {
                string[] s = lines[i].Split(SEP);
                level.isOpened = bool.Parse(s[0]);
                level.stars = int.Parse(s[1]);
            }
            _levels[i / LevelsInPack, i % LevelsInPack] = level;
        }
        _levels[0, 0].isOpened = true;
    }

    public void SaveLevelsProgress()
    {
        var sw = new StreamWriter(FileLevelsPath);
        foreach (var level in _levels)
            sw.WriteLine(level.isOpened.ToString() + SEP + level.stars);
        sw.Close();
    }

    public int GetPackStars(int pack)
    {
        int stars = 0;
        for (int level = 1; level <= LevelsInPack; level++) stars += Level(pack, level).stars;
        return stars;
    }

    public int GetAllPackStars
    {
        get
        {
            int stars = 0;
            for (int pack = 1; pack <= PacksCount; pack++) stars += GetPackStars(pack);
            return stars;
        }
    }

    public bool EnoughStarsToOpenPack(int pack)
    {
        return GetAllPackStars >= Managers.GameOps.GetPackStars(pack);
    }

    public void OpenLevels()
    {
        foreach (var level in _levels) level.isOpened = true;
        SaveLevelsProgress();
    }

    /// <summary>
    /// Keeps the better of the old and new stars and opens the next level of the same pack.
    /// </summary>
    public void WinLevel(int pack, int level, int stars)
    {
        if (stars > Level(pack, level).stars) Level(pack, level).stars = stars;
        if (level < LevelsInPack) Level(pack, level + 1).isOpened = true;
        SaveLevelsProgress();
    }
}
