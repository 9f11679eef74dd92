using UnityEngine;

/// <summary>
/// Sits on the "Managers" object, which lives across scenes, and points at the managers beside it.
/// </summary>
public class Managers : MonoBehaviour
{
    public static ProgressManager Progress;
    public static GameOps GameOps;
    public static LanguageManager Language;
    public static AudioManager Audio;
    public static NativeManager Native;
    public static GameManager Game;
    public static AchievementsManager Achievements;

    public static bool CHEAT = false;

    private static RaceManager _race;

    public static RaceManager Race
    {
        get
        {
            // Each race scene has its own RaceManager, so it is looked up again after a scene change.
            if (_race == null) _race = FindObjectOfType(typeof(RaceManager)) as RaceManager;
            return _race;
        }
    }

    public static bool iOS
    {
        get { return Application.platform == RuntimePlatform.IPhonePlayer; }
    }

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        Progress = GetComponent<ProgressManager>();
        GameOps = GetComponent<GameOps>();
        Language = GetComponent<LanguageManager>();
        Audio = GetComponent<AudioManager>();
        Native = GetComponent<NativeManager>();
        Game = GetComponent<GameManager>();
        Achievements = GetComponent<AchievementsManager>();
        if (iOS) IOSNativeManager.init();
    }
}
