using UnityEngine;

public class LevelIconCheck : MonoBehaviour
{
    public GameObject LockGO;
    public GameObject[] Stars;

    public void CheckIcons()
    {
        // The icon's object name must be the level number, in the active pack.
        var level = Managers.Progress.Level(Managers.Progress.ActivePack, int.Parse(gameObject.name));
        LockGO.SetActive(!level.isOpened);
        for (int i = 0; i < Stars.Length; i++)
            Stars[i].SetActive(i < level.stars);
    }
}
