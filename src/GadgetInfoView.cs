/*
 * Sells one gadget of the active car: the Products table has a row per car, 1 to 4, and a column
 * per gadget, 0 to 2, and Buy locks the view before asking for the product.
 */
using UnityEngine;

/// <summary>
/// A gadget of the active car for sale: 0 magnet, 1 double turbo, 2 multiplier.
/// </summary>
public class GadgetInfoView : MonoBehaviour
{
    public GameObject lockScreen;
    public int gadget;

    private static readonly string[,] Products =
    {
        { IOSNativeManager.Car1Magnet, IOSNativeManager.Car1Doubleturbo, IOSNativeManager.Car1Multiplier },
        { IOSNativeManager.Car2Magnet, IOSNativeManager.Car2Doubleturbo, IOSNativeManager.Car2Multiplier },
        { IOSNativeManager.Car3Magnet, IOSNativeManager.Car3Doubleturbo, IOSNativeManager.Car3Multiplier },
        { IOSNativeManager.Car4Magnet, IOSNativeManager.Car4Doubleturbo, IOSNativeManager.Car4Multiplier }
    };

    public void LockScreen(bool locked)
    {
        lockScreen.SetActive(locked);
    }

    void Buy()
    {
        LockScreen(!IOSNativeManager.ProductIsEmpty);
        // ActiveCar 3 with gadget 2 picks Car3Multiplier; a car or gadget outside those ranges
        // throws IndexOutOfRangeException.
        IOSNativeManager.buyItem(Products[Managers.Progress.ActiveCar - 1, gadget]);
    }
}
