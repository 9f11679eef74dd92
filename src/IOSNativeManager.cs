/*
 * Static bridge between the game and an in-app purchase plugin. init registers sixteen product
 * identifiers: four money packs, plus magnet, double turbo and multiplier for cars 1 to 4. It then
 * attaches the purchase listeners once, loads the store and starts the native layer. buyItem
 * starts a purchase unless no products have loaded, and the plugin's callbacks apply the reward
 * and unlock the coin and gadget screens. Scene objects are found by name on first use and cached.
 */
using UnityEngine;

public class IOSNativeManager  {

	/// <summary>
	/// These constants also serve as case labels in onProductBought, so a new product needs both an
	/// addProductId call and a matching case.
	/// </summary>
	public const string Moneytier1 = "com.lorvizo.desktop.moneytier_1";
	public const string Moneytier2 = "com.lorvizo.desktop.moneytier_2";
	public const string Moneytier3 = "com.lorvizo.desktop.moneytier_3";
	public const string Moneytier4 = "com.lorvizo.desktop.moneytier_4";
	
	public const string Car1Magnet = "com.lorvizo.desktop.car1_magnet";
	public const string Car2Magnet = "com.lorvizo.desktop.car2_magnet";
	public const string Car3Magnet = "com.lorvizo.desktop.car3_magnet";
	public const string Car4Magnet = "com.lorvizo.desktop.car4_magnet";
	
	public const string Car1Doubleturbo = "com.lorvizo.desktop.car1_doubleturbo";
	public const string Car2Doubleturbo = "com.lorvizo.desktop.car2_doubleturbo";
	public const string Car3Doubleturbo = "com.lorvizo.desktop.car3_doubleturbo";
	public const string Car4Doubleturbo = "com.lorvizo.desktop.car4_doubleturbo";
	
	public const string Car1Multiplier = "com.lorvizo.desktop.car1_multiplier";
	public const string Car2Multiplier = "com.lorvizo.desktop.car2_multiplier";
	public const string Car3Multiplier = "com.lorvizo.desktop.car3_multiplier";
	public const string Car4Multiplier = "com.lorvizo.desktop.car4_multiplier";
	
	
	/// <summary>
	/// Guards the listeners so that repeated init calls do not attach duplicate handlers; product
	/// ids are still added again on every call.
	/// </summary>
	private static bool _isInitEvent = false;
	
	private static  ShopManager _shopManager;
	private static  GetCoinView _getCoinView;
	private static GadgetInfoView _gadgetInfoView;
	
	//--------------------------------------
	// INITIALIZE
	//--------------------------------------
	

    private static bool _isInited = false;
	
	public static void init() {
		
		
	
		InAppPurchaseManager.instance.addProductId(Moneytier1);
		InAppPurchaseManager.instance.addProductId(Moneytier2);
		InAppPurchaseManager.instance.addProductId(Moneytier3);
		InAppPurchaseManager.instance.addProductId(Moneytier4);
		
		InAppPurchaseManager.instance.addProductId(Car1Magnet);
		InAppPurchaseManager.instance.addProductId(Car2Magnet);
		InAppPurchaseManager.instance.addProductId(Car3Magnet);
		InAppPurchaseManager.instance.addProductId(Car4Magnet);
		
		InAppPurchaseManager.instance.addProductId(Car1Doubleturbo);
		InAppPurchaseManager.instance.addProductId(Car2Doubleturbo);
		InAppPurchaseManager.instance.addProductId(Car3Doubleturbo);
		InAppPurchaseManager.instance.addProductId(Car4Doubleturbo);
		
		InAppPurchaseManager.instance.addProductId(Car1Multiplier);
		InAppPurchaseManager.instance.addProductId(Car2Multiplier);
		InAppPurchaseManager.instance.addProductId(Car3Multiplier);
		InAppPurchaseManager.instance.addProductId(Car4Multiplier);

		// The listeners are attached before loadStore, so they are in place when the store starts
		// responding.
		if(!_isInitEvent) {
			InAppPurchaseManager.instance.addEventListener ("product_bought", onProductBought);
			InAppPurchaseManager.instance.addEventListener ("transaction_failed", onTransactionFailed);
			InAppPurchaseManager.instance.addEventListener ("verification_responce", onVerificationResponce);
			_isInitEvent = true;
		}

		InAppPurchaseManager.instance.loadStore();

        IOSNative.instance.Init();

    }


	//--------------------------------------
	// PUBLIC METHODS:
	//--------------------------------------
	
	
	
	
	public static void buyItem(string productId) {
		// An empty product list is treated as a connection failure: a message is shown and no
		// purchase starts.
		if(ProductIsEmpty) {
			IOSNative.showMessage("Connection Error", "Cannot connect to payment servers. Check your internet connection");
			return;
		}
		InAppPurchaseManager.instance.buyProduct(productId);
	}
	
	public static string GetProductLocPrice(string id)
	{
		// Linear search by id; the "..." placeholder is returned when the id is not among the
		// loaded products, for example before the store has loaded.
		foreach(ProductTemplate product  in InAppPurchaseManager.instance.products) {
						if(id == product.id){
				return product.localizedPrice;
			}
		}
		
		return "...";
	}
	
	public static bool ProductIsEmpty {
		get {
			return InAppPurchaseManager.instance.products.Count == 0;
		}
	}
	
	
	public static ShopManager shopManager
	{
		get
		{
			// Each view is found by object name and cached. Because Unity compares destroyed
			// objects equal to null, the lookup runs again after the cached object is destroyed.
			if(_shopManager == null) {
				_shopManager = GameObject.Find("ShopManager").GetComponent<ShopManager>();
			}
			
			return _shopManager;
			
		}
	}
	
	
	public static GetCoinView getCoin
	{
		get
		{
			if(_getCoinView == null) {
				_getCoinView = GameObject.Find("GetCoins").GetComponent<GetCoinView>();
			}
			
			return _getCoinView;
			
		}
	}
	
	public static GadgetInfoView gadgetInfoView
	{
		get
		{
			if(_gadgetInfoView == null) {
				_gadgetInfoView = GameObject.Find("GadgetInfo").GetComponent<GadgetInfoView>();
			}
			
			return _gadgetInfoView;
		}
	}
	
	//--------------------------------------
	// EVENTS:
	//--------------------------------------
	
	
	
	
	private static void onProductBought(CEvent e) {
		// The 'as' cast yields null when the event data is not a store response.
		IOSStoreKitResponce response = e.data as IOSStoreKitResponce;
		Debug.Log("STORE KIT GOT BUY: " + response.productIdentifier);
		Debug.Log("RECIPT: " + response.receipt);
		
		// Money packs go to Managers.Native with tier 1 to 4, and gadgets go to shopManager with
		// car number 1 to 4. An id without a case skips straight to unlocking the screens.
		switch (response.productIdentifier) {
		case Moneytier1:
			Managers.Native.BuyMoneytierPack(1);
			break;
		case Moneytier2:
			Managers.Native.BuyMoneytierPack(2);
			break;
		case Moneytier3:
			Managers.Native.BuyMoneytierPack(3);
			break;
		case Moneytier4:
			Managers.Native.BuyMoneytierPack(4);
			break;
			
		case Car1Magnet:
			shopManager.ApplyMagnetToCar(1);
			break;
		case Car2Magnet:
			shopManager.ApplyMagnetToCar(2);
			break;
		case Car3Magnet:
			shopManager.ApplyMagnetToCar(3);
			break;
		case Car4Magnet:
			shopManager.ApplyMagnetToCar(4);
			break;
			
		case Car1Doubleturbo:
			shopManager.ApplyDoubleTurboToCar(1);
			break;
		case Car2Doubleturbo:
			shopManager.ApplyDoubleTurboToCar(2);
			break;
		case Car3Doubleturbo:
			shopManager.ApplyDoubleTurboToCar(3);
			break;
		case Car4Doubleturbo:
			shopManager.ApplyDoubleTurboToCar(4);
			break;
			
		case Car1Multiplier:
			shopManager.ApplyMultiplierToCar(1);
			break;
		case Car2Multiplier:
			shopManager.ApplyMultiplierToCar(2);
			break;
		case Car3Multiplier:
			shopManager.ApplyMultiplierToCar(3);
			break;
		case Car4Multiplier:
			shopManager.ApplyMultiplierToCar(4);
			break;		
		
		
		}
	
	
		// The same two unlocks run on success, failure and verification, so both screens are
		// released whatever the outcome.
		getCoin.LockScreen(false);
		gadgetInfoView.LockScreen(false);
	}
	
	private static void onTransactionFailed(CEvent e) {
		getCoin.LockScreen(false);
		gadgetInfoView.LockScreen(false);
	}
	
	private static void onVerificationResponce(CEvent e) {
		// Verification only releases the screens and logs the response JSON; it grants nothing.
		IOSStoreKitVerificationResponce response = e.data as IOSStoreKitVerificationResponce;
		getCoin.LockScreen(false);
		gadgetInfoView.LockScreen(false);
		Debug.Log("ORIJINAL JSON ON: " + response.orijinalJSON);
		
	}


}
