/*
 * Forwards a buy button press to the shop manager, passing this button's assigned item asset.
 */
using UnityEngine;

public class HyperShopButtonManager : MonoBehaviour {
	[SerializeField]
    private ShopItemScriptableObject ItemSO = null;

	public void BuyProduct_BTN() {
		HyperShopManager.current.BuyRequestBTN(ItemSO);
	}

}
