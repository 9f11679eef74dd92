using UnityEngine;

/// <summary>
/// The coin packs for sale. The screen stays locked while a purchase is under way.
/// </summary>
public class GetCoinView : MonoBehaviour
{
    public GameObject lockScreen;

    private static readonly string[] Products =
    {
        IOSNativeManager.Moneytier1, IOSNativeManager.Moneytier2, IOSNativeManager.Moneytier3, IOSNativeManager.Moneytier4
    };

    public void LockScreen(bool locked)
    {
        lockScreen.SetActive(locked);
    }

    void Buy(GameObject button)
    {
        // The buy button's object name must be the tier, 1 to 4. With no products buyItem only
        // shows a message, so nothing is locked then.
        LockScreen(!IOSNativeManager.ProductIsEmpty);
        IOSNativeManager.buyItem(Products[int.Parse(button.name) - 1]);
    }
}
