/*
 * Makes this sprite a press-and-release purchase button. Pressing shrinks it to 90%, and releasing
 * restores its scale and asks the IAP manager to buy the consumable that promoNumber selects.
 */
using UnityEngine;

public class BuyPromo : MonoBehaviour
{
    private Vector3 originalSize;
    public int promoNumber;

    private void Start()
    {
        originalSize = transform.localScale;
    }

    void PromoLogic()
    {
        // Only values 1 to 4 map to a product; any other promoNumber makes a release do nothing
        // beyond the scale reset.
        switch (promoNumber)
        {
            case 1:
                IAPManager.Instance.BuyConsumable("promo1_id");
                break;
            case 2:
                IAPManager.Instance.BuyConsumable("promo2_id");
                break;
            case 3:
                IAPManager.Instance.BuyConsumable("promo3_id");
                break;
            case 4:
                IAPManager.Instance.BuyConsumable("promo4_id");
                break;
        }
    }

    private void OnMouseDown()
    {
        transform.localScale *= 0.9f;
    }

    private void OnMouseUp()
    {
        transform.localScale = originalSize;
        PromoLogic();
    }
}
