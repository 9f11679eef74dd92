/*
 * Adds a tier's coins from GameOps through Coins, which reports achievements, then saves.
 */
using UnityEngine;

public class NativeManager : MonoBehaviour
{
    public void BuyMoneytierPack(int tier)
    {
        Managers.Progress.Coins += Managers.GameOps.GetMoneytierPack(tier);
        Managers.Progress.SaveShopProgress();
    }
}
