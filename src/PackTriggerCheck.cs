/*
 * When a collider enters this trigger, its name is parsed as the focused pack number for
 * LevelsGalleryManager, so collider names must be numeric.
 */
using UnityEngine;

public class PackTriggerCheck : MonoBehaviour {

    private LevelsGalleryManager scrollManager;

	void Start ()
	{
	    scrollManager = FindObjectOfType(typeof(LevelsGalleryManager)) as LevelsGalleryManager;
	}

    void OnTriggerEnter(Collider collider)
    {
        scrollManager.NumberOfFocusedPack = int.Parse(collider.name);
    }
}
