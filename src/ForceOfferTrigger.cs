/*
 * Any collider entering this trigger makes the purchase manager recommend the offer in
 * purchasableToRecommend.
 */
using UnityEngine;

public class ForceOfferTrigger : MonoBehaviour {
    public Vector2 purchasableToRecommend;
    void OnTriggerEnter(Collider other)
    {
      GlobalPurchaseManager.Instance.SetRecommendedOffer(purchasableToRecommend);
    }
}
