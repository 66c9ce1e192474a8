/*
 * Fills one shop row from its ShopItemScriptableObject and forwards a buy press, with that asset,
 * to the ShopPageController.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;





public class ShopItemPrefabManager : MonoBehaviour {

	public ShopPageController mShopPageController;
	public ShopItemScriptableObject ItemSO;
	public string Price;

	
	
	[SerializeField] TextMeshProUGUI ItemTitle_TMP;
	[SerializeField] TextMeshProUGUI ItemGemsValue_TMP;
	[SerializeField] TextMeshProUGUI ItemBuyButtonLabel_TMP;

	[SerializeField] Image GemsIcon;
	[SerializeField] Image ProductIconContainer;

	/// <summary>
	/// The caller must set ItemSO, Price and mShopPageController before calling this.
	/// </summary>
	public void InitMe(){

		ItemTitle_TMP.text=MyLocalizedStrings.current.GetLocalizedString(ItemSO.StringID);
		ItemBuyButtonLabel_TMP.text=Price;

		// The gem count and icon appear only for a positive GiveGems. Otherwise the label and icon
		// are both hidden.
		if(ItemSO.GiveGems>0){
			ItemGemsValue_TMP.text=ItemSO.GiveGems.ToString();
			GemsIcon.gameObject.SetActive(true);
		}else{
			ItemGemsValue_TMP.gameObject.SetActive(false);
			GemsIcon.gameObject.SetActive(false);
		}

		ProductIconContainer.GetComponent<Image>().sprite=ItemSO.Icon;
	}





	public void BuyProduct_BTN(){
		mShopPageController.BuyRequestBTN(ItemSO);


	}
}
