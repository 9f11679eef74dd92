/*
 * Drives the level selection scene, which has two views: the pack carousel under packsCam and one
 * pack's level grid under levelsCam. Managers.Progress.FocusedOnPacks records which view is shown
 * and ActivePack records which pack, so Start reopens the same view and Escape steps back from
 * levels to packs and then to the menu. ShowLevels and Play take a GameObject whose name must
 * parse as a number. PackTriggerCheck updates NumberOfFocusedPack as the carousel scrolls, and the
 * shop and achievements buttons store it as the active pack before leaving.
 */
using UnityEngine;

public class LevelsGalleryManager : Singleton<LevelsGalleryManager>
{
    public UILabel officeLabel;
    public UILabel cafeteriaLabel;
    public UILabel parckLabel;
    public UILabel supermarketLabel;
    public UILabel beachLabel;
    public UILabel commingSoonLabel;
    public UILabel achievementsLabel;
    public UILabel shopLabel;

    public GameObject levelsCam;
    public GameObject packsCam;
    public GameObject dragPanel;

    public WindowLock windowLock;

    public UILabel starsLabel;
    public UILabel coinsLabel;
    public UILabel levelsLabel;
    public UISlicedSprite levelsCaption;

    public GameObject shopNewAvailable;
    public GameObject achiNewAvailable;

    public GameObject cheatButton;

    [SerializeField]
    private int _numberOfFocusedPack = 0;

    public GetCoinView _getCoinsView;

    public int NumberOfFocusedPack
    {
        get { return _numberOfFocusedPack; }
        set { _numberOfFocusedPack = value; }
    }

    public GetCoinView GetCoins
    {
        get
        {
            if (_getCoinsView == null) _getCoinsView = FindObjectOfType(typeof (GetCoinView)) as GetCoinView;
            return _getCoinsView;
        }
    }

    void Localize()
    {
        officeLabel.text = Managers.Language.GetTextValue("Levels.Office");
        cafeteriaLabel.text = Managers.Language.GetTextValue("Levels.Cafeteria");
        parckLabel.text = Managers.Language.GetTextValue("Levels.Park");
        supermarketLabel.text = Managers.Language.GetTextValue("Levels.Supermarket");
        beachLabel.text = Managers.Language.GetTextValue("Levels.Beach");
        commingSoonLabel.text = Managers.Language.GetTextValue("Levels.ComingSoon");
        achievementsLabel.text = Managers.Language.GetTextValue("Levels.Achievements");
        shopLabel.text = Managers.Language.GetTextValue("Levels.Shop");
    }

    void Awake()
    {
        // Loaded in Awake so the progress is ready before any Start in the scene reads it,
        // including PackIconCheck, which reads pack stars and lock state.
        Managers.Progress.LoadLevelsProgress();
        RefreshCoinLabels();
        // The cheat button is visible only when Managers.CHEAT is set.
        cheatButton.SetActive(Managers.CHEAT);
    }

    void Start()
    {
        Localize();
        if (Managers.Progress.FocusedOnPacks)
            ShowPacks(Managers.Progress.ActivePack);
        else
            ShowLevels(Managers.Progress.ActivePack);
        // Set after the view is chosen, so leaving for the shop or achievements keeps this pack
        // until a trigger reports another.
        NumberOfFocusedPack = Managers.Progress.ActivePack;
        RefreshNewAvailables();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
            BackButton();
    }

    public bool EnoughStarsToOpenPack(int packNumber)
    {
        return Managers.Progress.EnoughStarsToOpenPack(packNumber);
    }

    private void RefreshCoinLabels()
    {
        coinsLabel.text = Managers.Progress.Coins.ToString();
    }

    private void RefreshAllPacksStarsLabels()
    {
        int count = Managers.Progress.GetAllPackStars;
        // The [ffffff]…[-] markup colours only the count, and the total is shown against a fixed
        // 144, while a single pack is shown against 36.
        starsLabel.text = "[ffffff]" + count.ToString() + "[-]" + "/" + 144;
    }

    private void RefreshOnlyPacksStarsLabels(int i)
    {
        starsLabel.text = "[ffffff]" + Managers.Progress.GetPackStars(i) + "[-]" + "/" + 36;
    }

    private void BackButton()
    {
        if (Managers.Progress.FocusedOnPacks)
            Managers.Game.LoadLevel("Menu");
        else
        {
            ShowPacks(Managers.Progress.ActivePack);
        }
    }

    public void ShowLevels(GameObject go)
    {
        int pack = int.Parse(go.name);
        ShowLevels(pack);
    }

    private void ShowLevels(int p)
    {
        // Pack 0 is shown as pack 1, but the lock window below still receives the unadjusted p.
        int pack = p == 0 ? 1 : p;
        // A pack counts as open when its first level is open; otherwise the lock window shows the
        // stars that pack needs.
        if (Managers.Progress.Level(pack, 1).isOpened)
        {
            Managers.Progress.ActivePack = pack;
            packsCam.SetActive(false);
            levelsCam.SetActive(true);
            RefreshLevels();
            RefreshOnlyPacksStarsLabels(Managers.Progress.ActivePack);
            Managers.Audio.Play("click_levelpack");
            Managers.Progress.FocusedOnPacks = false;
        }
        else
        {
            windowLock.ShowPackLocked(Managers.GameOps.GetPackStars(p));
        }
    }

    private void RefreshLevels()
    {
        foreach (var levelIconCheck in levelsCam.GetComponentsInChildren<LevelIconCheck>())
            levelIconCheck.CheckIcons();

        switch (Managers.Progress.ActivePack)
        {
            case 1:
                levelsLabel.text = Managers.Language.GetTextValue("Levels.Office");
                levelsCaption.spriteName = "OFFICE";
                break;
            case 2:
                levelsLabel.text = Managers.Language.GetTextValue("Levels.Cafeteria");
                levelsCaption.spriteName = "CAFETERIA";
                break;
            case 3:
                levelsLabel.text = Managers.Language.GetTextValue("Levels.Park");
                levelsCaption.spriteName = "PARK";
                break;
            case 4:
                levelsLabel.text = Managers.Language.GetTextValue("Levels.Supermarket");
                levelsCaption.spriteName = "SUPERMARKET";
                break;
        }
    }

    private void ShowPacks(int pack)
    {
        if (levelsCam.activeSelf) levelsCam.SetActive(false);
        if (!packsCam.activeSelf) packsCam.SetActive(true);
        int step = 400;
        // The carousel target x is 740 - pack*400, so pack 1 gives 340 and pack 2 gives -60, and
        // SpringPanel glides dragPanel there at strength 8.
        Vector3 pos = new Vector3((740 - pack*step), 0, 0);
        SpringPanel.Begin(dragPanel, pos, 8f);
        RefreshAllPacksStarsLabels();
        Managers.Progress.FocusedOnPacks = true;
    }

    void Play(GameObject go)
    {
        int level = int.Parse(go.name);
        int pack = Managers.Progress.ActivePack;
        // Clicks on locked levels are ignored.
        if (!Managers.Progress.Level(pack, level).isOpened) return;
        Managers.Audio.Play("start_level");
        // Scene names pad the level to two digits: pack 2, level 7 loads "2_07", and level 12
        // loads "2_12".
        if (level < 10)
            Managers.Game.LoadLevel(pack + "_0" + level);
        else
            Managers.Game.LoadLevel(pack + "_" + level);
    }

    public void ShopButton()
    {
        Managers.Progress.ActivePack = NumberOfFocusedPack;
        Managers.Game.LoadLevel("Shop");
    }

    public void AchiButton()
    {
        Managers.Progress.ActivePack = NumberOfFocusedPack;
        Managers.Game.LoadLevel("Achievements");
    }

    private void RefreshNewAvailables()
    {
        // These lines only switch the badges on and never turn them off.
        if (Managers.Progress.ShopUpgradeAvailable) shopNewAvailable.SetActive(true);
        if (Managers.Achievements.HaveNeedToCollect()) achiNewAvailable.SetActive(true);
    }

    public void OpenLevels()
    {
        // After unlocking through Progress, the scene is reloaded so every icon is rebuilt.
        Managers.Progress.OpenLevels();
        Managers.Game.LoadLevel("Levels");
    }
}
