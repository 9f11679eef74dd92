using UnityEngine;

/// <summary>
/// The window that tells how many stars a locked pack needs. A click on it closes it.
/// </summary>
public class WindowLock : MonoBehaviour
{
    public UILabel starsLabel;

    public void ShowPackLocked(int stars)
    {
        starsLabel.text = stars.ToString();
        gameObject.SetActive(true);
    }

    void OnClick()
    {
        gameObject.SetActive(false);
    }
}
