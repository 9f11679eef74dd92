using UnityEngine;

/// <summary>
/// The notice of an unlocked achievement. Its object lives beside the Managers.
/// </summary>
public class AchievementsPopup : MonoBehaviour
{
    public UILabel descriptionLabel;
    public UILabel titleLabel;
    public UISprite icon;
    public GameObject window;

    public void Show(string description, int index, string title)
    {
        descriptionLabel.text = description;
        titleLabel.text = title;
        icon.spriteName = "achievement_" + index;
        window.SetActive(true);
    }
}
