/*
 * Runs shop purchases on a simulated iOS platform, with the constructor rebuilding the managers
 * after the platform switch. The tests check product registration and the error path when no
 * product is known. They also cover failed and successful transactions, and check that bought
 * coins and car upgrades survive a restart.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// On iOS the Managers start the store; it answers unpaid, and only these tests report a product.
/// </summary>
public class PurchaseTests : GameTest
{
    public PurchaseTests()
    {
        // The platform is set between teardown and CreateManagers, so the rebuilt managers see
        // IPhonePlayer.
        Application.Quit();
        Application.platform = RuntimePlatform.IPhonePlayer;
        Scenes.CreateManagers();
        Load("Shop");
    }

    [Fact]
    public void StoreStartsWithEveryProductAndBuyingWithoutProductsShowsAnError()
    {
        Assert.Equal(16, InAppPurchaseManager.instance.productIds.Count);
        Assert.Contains(IOSNativeManager.Car4Multiplier, InAppPurchaseManager.instance.productIds);

        var coins = Find<GetCoinView>();
        string printed = Printed(() =>
        {
            coins.SendMessage("Buy", GameObject.Find("2"));
            Find<GadgetInfoView>().SendMessage("Buy");
        });
        Assert.Contains("Connection Error", printed);
        Assert.False(coins.lockScreen.activeSelf);
        Assert.False(Find<GadgetInfoView>().lockScreen.activeSelf);
    }

    [Fact]
    public void FailedTransactionUnlocksBothScreens()
    {
        // Registering a product lets Buy get past the no-products error to an actual transaction.
        var product = new ProductTemplate { id = IOSNativeManager.Moneytier2 };
        InAppPurchaseManager.instance.products.Add(product);
        try
        {
            var gadget = Find<GadgetInfoView>();
            Find<GetCoinView>().lockScreen.SetActive(true);
            gadget.SendMessage("Buy");
            Assert.False(gadget.lockScreen.activeSelf);
            Assert.False(Find<GetCoinView>().lockScreen.activeSelf);
            Assert.Equal(0, Managers.Progress.Coins);
        }
        finally
        {
            // The store instance outlives the test, so the added product is removed even if an
            // assertion throws.
            InAppPurchaseManager.instance.products.Remove(product);
        }
    }

    [Fact]
    public void BoughtProductsAddCoinsAndGadgetsAndAreSaved()
    {
        Find<GetCoinView>().LockScreen(true);
        InAppPurchaseManager.instance.dispatch("product_bought", new IOSStoreKitResponce { productIdentifier = IOSNativeManager.Moneytier2 });
        InAppPurchaseManager.instance.dispatch("product_bought", new IOSStoreKitResponce { productIdentifier = IOSNativeManager.Car3Magnet });
        InAppPurchaseManager.instance.dispatch("product_bought", new IOSStoreKitResponce { productIdentifier = IOSNativeManager.Car2Multiplier });
        Assert.False(Find<GetCoinView>().lockScreen.activeSelf);

        Restart();
        // The three purchases leave 3000 coins, and Car3Magnet sets the magnet but not double
        // turbo; checking after Restart shows they were saved.
        Assert.Equal(3000, Managers.Progress.Coins);
        Assert.True(Managers.Progress.Car(3).Magnet);
        Assert.False(Managers.Progress.Car(3).DoubleTurbo);
        Assert.True(Managers.Progress.Car(2).Multiplier);
    }
}
