using System;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Buys consumable packs from the store; a paid pack adds its coins and jewels.
/// </summary>
public class IAPManager : MonoBehaviour, IStoreListener
{
    public static IAPManager Instance;

    /// <summary>
    /// The packs by product id, with the coins and jewels each one gives.
    /// </summary>
    public string[] productIds;
    public int[] coins;
    public int[] jewels;

    void Awake()
    {
        Instance = this;
    }

    public void BuyConsumable(string productId)
    {
        Store.InitiatePurchase(productId, this);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        int pack = Array.IndexOf(productIds, args.purchasedProduct.id);
        if (pack >= 0)
        {
            EncryptedPlayerPrefs.SetInt("coin_currency_ID", EncryptedPlayerPrefs.GetInt("coin_currency_ID") + coins[pack]);
            EncryptedPlayerPrefs.SetInt("jewel_currency_ID", EncryptedPlayerPrefs.GetInt("jewel_currency_ID") + jewels[pack]);
        }
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.Log("Purchase of " + product.id + " failed: " + failureReason);
    }
}
