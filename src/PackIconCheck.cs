/*
 * Sets up one pack icon on the carousel. The GameObject name gives the pack number, the label
 * shows that pack's stars out of 36, and the lock is hidden once the pack's first level is open. A
 * pack that has enough stars is unlocked here by marking its first level open.
 */
using UnityEngine;

public class PackIconCheck : MonoBehaviour {
    private LevelsGalleryManager _levels;

    public LevelsGalleryManager Levels
    {
        get
        {
            if (_levels == null) _levels = FindObjectOfType(typeof(LevelsGalleryManager)) as LevelsGalleryManager;
            return _levels;
        }
    }

    public UILabel StarsLabel;
    public GameObject LockGO;
    private int _number;

	void Start ()
	{
        _number = int.Parse(gameObject.name);
	    CheckIcons();
	}

    private void CheckIcons()
    {
        if (StarsLabel != null) StarsLabel.text = "[323289]" + Managers.Progress.GetPackStars(_number) + "[-]" + "/" + 36;
        if (LockGO != null)
        {
            bool isOpen = false;
            if (Managers.Progress.Level(_number, 1).isOpened)
                isOpen = true;
            else if(Managers.Progress.EnoughStarsToOpenPack(_number))
            {
                isOpen = true;
                Managers.Progress.Level(_number, 1).isOpened = true;
            }
            LockGO.SetActive(!isOpen);
        }
    }


    void OnClick()
    {
        // Only the icon near world x = 0, the centred one, reacts to a click, so tapping a side
        // icon does not open it.
        if (Mathf.Abs(transform.position.x) < 0.5f)
            Levels.ShowLevels(gameObject);
    }
}
