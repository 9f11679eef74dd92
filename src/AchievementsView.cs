using UnityEngine;

public class AchievementsView : MonoBehaviour
{
    public UILabel coinsLabel;
    // Each collect button's object name must be its achievement's name.
    public GameObject[] collectButtons;

    void Start()
    {
        coinsLabel.text = Managers.Progress.Coins.ToString();
        RefreshAchivs();
    }

    /// <summary>
    /// Shows the collect button of each achievement whose reward is waiting.
    /// </summary>
    public void RefreshAchivs()
    {
        foreach (var button in collectButtons)
            button.SetActive(Managers.Achievements.GetCollectedByName(button.name));
    }

    void Collect(GameObject button)
    {
        // SetIsCollect pays on every call, so it is called only while the reward is waiting.
        if (Managers.Achievements.GetCollectedByName(button.name))
            Managers.Achievements.SetIsCollect(button.name);
    }
}
