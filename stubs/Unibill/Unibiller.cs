// Stand-in for the Unibill billing plug-in: there is no store here, so every purchase answers unpaid. Only a
// test's own call to PayNextPurchaseInTest makes the next purchase complete.
using System;
using Unibill.Impl;

namespace Unibill.Impl
{
    public enum UnibillState { SUCCESS, SUCCESS_WITH_ERRORS, CRITICAL_ERROR }
}

namespace Unibill
{
    public class PurchasableItem
    {
        public PurchasableItem(string id) { Id = id; }
        public string Id { get; }
    }

    public class PurchaseEvent
    {
        public PurchaseEvent(PurchasableItem item) { PurchasedItem = item; }
        public PurchasableItem PurchasedItem { get; }
    }

    public static class Unibiller
    {
        static bool paid;
        public static bool Initialised { get; private set; }
        public static event Action<UnibillState> onBillerReady;
        public static event Action<PurchasableItem> onPurchaseCancelled, onPurchaseFailed, onPurchaseDeferred;
        public static event Action<PurchaseEvent> onPurchaseCompleteEvent;
        public static PurchasableItem[] AllPurchasableItems { get; } = { new PurchasableItem("coins3000") };

        public static void Initialise()
        {
            Initialised = true;
            onBillerReady?.Invoke(UnibillState.SUCCESS);
        }

        public static void initiatePurchase(PurchasableItem item, string developerPayload)
        {
            if (!paid)
            {
                onPurchaseFailed?.Invoke(item);
                return;
            }
            paid = false;
            onPurchaseCompleteEvent?.Invoke(new PurchaseEvent(item));
        }

        /// <summary>For tests only: the next purchase completes as paid.</summary>
        public static void PayNextPurchaseInTest() => paid = true;
    }
}
