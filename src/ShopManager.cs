using UnityEngine;

/// <summary>
/// Sets a bought gadget on a car, numbered 1 to 4, and saves it.
/// </summary>
public class ShopManager : MonoBehaviour
{
    public void ApplyMagnetToCar(int car)
    {
        Managers.Progress.Car(car).Magnet = true;
        Managers.Progress.SaveShopProgress();
    }

    public void ApplyDoubleTurboToCar(int car)
    {
        Managers.Progress.Car(car).DoubleTurbo = true;
        Managers.Progress.SaveShopProgress();
    }

    public void ApplyMultiplierToCar(int car)
    {
        Managers.Progress.Car(car).Multiplier = true;
        Managers.Progress.SaveShopProgress();
    }
}
