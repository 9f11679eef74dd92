// Stand-in for the iOS native plug-in (StoreKit billing, alerts, local notifications): nothing is sold or sent.
using System;
using System.Collections.Generic;

public class CEvent {
    public string name;
    public object data;
    public CEvent(string name, object data) { this.name = name; this.data = data; }
}

public class ProductTemplate {
    public string id, localizedPrice;
}

public class IOSStoreKitResponce {
    public string productIdentifier, receipt;
}

public class IOSStoreKitVerificationResponce {
    public string orijinalJSON;
}

public class InAppPurchaseManager {
    public static InAppPurchaseManager instance { get; } = new();
    public List<ProductTemplate> products = new();
    public readonly List<string> productIds = new();
    readonly Dictionary<string, List<Action<CEvent>>> listeners = new();

    public void addProductId(string id) {
        if (!productIds.Contains(id)) productIds.Add(id);
    }

    public void addEventListener(string eventName, Action<CEvent> handler) {
        if (!listeners.TryGetValue(eventName, out var list)) listeners[eventName] = list = new();
        list.Add(handler);
    }

    public void loadStore() { }

    /// <summary>
    /// In this stub a purchase fails at once: transaction_failed reaches the listeners with the
    /// product id, before buyProduct returns, whereas a real StoreKit purchase completes later.
    /// </summary>
    public void buyProduct(string id) => dispatch("transaction_failed", id);

    public void dispatch(string eventName, object data) {
        if (!listeners.TryGetValue(eventName, out var list)) return;
        foreach (var handler in list.ToArray()) handler(new CEvent(eventName, data));
    }
}

public class IOSNative {
    public static IOSNative instance { get; } = new();
    public void Init() { }
    public static void showMessage(string title, string message) => Console.WriteLine(title + ": " + message);
}

public class IOSNotificationController {
    public record Notification(int seconds, string message, bool sound);
    public static IOSNotificationController instance { get; } = new();
    public readonly List<Notification> pending = new();
    public void ScheduleNotification(int seconds, string message, bool sound) => pending.Add(new Notification(seconds, message, sound));
    public void CancelNotifications() => pending.Clear();
}
