using UnityEngine;

/// <summary>
/// The race HUD.
/// </summary>
public class InterfaceContainer : MonoBehaviour
{
    public GameObject help;

    public void HideHelp()
    {
        help.SetActive(false);
    }
}
